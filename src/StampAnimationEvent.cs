/*
 * Exposes a public method that plays the new-stamp sound, callable from an animation event.
 */
using UnityEngine;

public class StampAnimationEvent : MonoBehaviour
{
    public void PlaySE()
    {
        SoundManager.Instance.PlaySE("se-new-stamp");
    }
}

/*
 * Plays a press clip when pressed and a release clip when let go, adding a legacy Animation
 * component at Awake if none exists.
 */
using UnityEngine;

public class UIButtonAnim : MonoBehaviour
{
    [SerializeField] private AnimationClip m_ClipPress;
    [SerializeField] private AnimationClip m_ClipRelease;
    
    private void Awake()
    {
        // Clips are added only when the Animation is created here; an existing Animation is used
        // as it is.
        if (animation == null)
        {
            gameObject.AddComponent<Animation>();
            animation.playAutomatically = false;
            animation.cullingType = AnimationCullingType.AlwaysAnimate;
            
            animation.AddClip(m_ClipPress, m_ClipPress.name);
            animation.AddClip(m_ClipRelease, m_ClipRelease.name);
        }
    }
    
    private void OnEnable()
    {
        transform.localScale = Vector3.one;
    }
    
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            animation.clip = m_ClipPress;
            animation.Play();
        }
        else
        {
            animation.clip = m_ClipRelease;
            animation.Play();
        }
    }
}

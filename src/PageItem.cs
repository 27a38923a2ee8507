/*
 * Forwards the NGUI press and drag messages this object receives to the onPress and onDrag
 * delegates, if set.
 */
using UnityEngine;

public class PageItem : MonoBehaviour {
  public delegate void OnDragDelegate(Vector2 delta);
  public delegate void OnPressDelegate(bool pressed);

  public OnPressDelegate onPress;
  public OnDragDelegate onDrag;

  void OnPress(bool pressed) {
    if (onPress != null) {
      onPress(pressed);
    }
  }

  void OnDrag(Vector2 delta) {
    if (onDrag != null) {
      onDrag(delta);
    }
  }
}

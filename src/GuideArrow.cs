/*
 * Attaches a guide arrow under a given parent and points it down or up, flipping the sprite 180°
 * around X for UP and playing the matching ArrowDown or ArrowUp clip. One overload takes an
 * explicit local position; the other places the arrow just past a target UIWidget's edge, starting
 * from the target's local position or the parent's origin.
 */
using UnityEngine;

public class GuideArrow : MonoBehaviour
{
    [SerializeField]
    private Animation anim;
    [SerializeField]
    private UISprite sprite;

    public void SetArrow(Transform parent, Vector3 pos, ArrowDirection direction = ArrowDirection.DOWN)
    {
        transform.parent = parent;
        transform.localScale = Vector3.one;
        transform.localPosition = pos;

        // A direction other than DOWN or UP leaves the sprite's rotation and the animation as they
        // were.
        switch (direction)
        {
            case ArrowDirection.DOWN:
                sprite.transform.localEulerAngles = Vector3.zero;
                anim.Play("ArrowDown");
                break;
            case ArrowDirection.UP:
                sprite.transform.localEulerAngles = new Vector3(180, 0, 0);
                anim.Play("ArrowUp");
                break;
        }

        sprite.ParentHasChanged();
    }

    public void SetArrow(Transform parent, GameObject go = null, 
        ArrowDirection direction = ArrowDirection.DOWN)
    {
        UIWidget widget = null;

        if (go != null)
        {
            widget = go.GetComponentInChildren<UIWidget>();
        }
        else
        {
            widget = parent.gameObject.GetComponentInChildren<UIWidget>();
        }

        transform.parent = parent;
        transform.localScale = Vector3.one;

        if (go != null)
        {
            transform.localPosition = go.transform.localPosition;
        }
        else
        {
            transform.localPosition = Vector3.zero;
        }

        // With no UIWidget found, the arrow stays at its base position and no rotation or clip is
        // set.
        if (widget != null)
        {
            switch (direction)
            {
                case ArrowDirection.DOWN:
                    sprite.transform.localEulerAngles = Vector3.zero;
                    // The shift is half the widget's height plus half the sprite's, e.g. heights
                    // 100 and 40 move it 70 up, so the arrow's edge meets the widget's top.
                    transform.localPosition += new Vector3(0, widget.height/2 + sprite.height / 2, 0);
                    anim.Play("ArrowDown");
                    break;
                case ArrowDirection.UP:
                    sprite.transform.localEulerAngles = new Vector3(180, 0, 0);
                    transform.localPosition += new Vector3(0, -(widget.height / 2 + sprite.height / 2), 0);
                    anim.Play("ArrowUp");
                    break;
            }
        }

        sprite.ParentHasChanged();
    }
}

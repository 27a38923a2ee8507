/*
 * Panel that on start notifies every child widget of a parent change, fixes its depth at 99, and
 * sets its final alpha to its own alpha alone; ExecuteInEditMode runs this in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]

public class UIIndiePanel : UIPanel
{
    protected override void OnStart()
    {
        base.OnStart();
        ChangeParent();
        SetMaxDepth();
    }

    private void ChangeParent()
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();

        foreach (UIWidget widget in widgets)
        {
            widget.ParentHasChanged();
        }
    }

    private void SetMaxDepth()
    {
        depth = 99;
    }

    public override float CalculateFinalAlpha(int frameID)
    {
        finalAlpha = alpha;
        return finalAlpha;
    }
}

/*
 * A test button that logs the result of LevelCarUp.
 */
using UnityEngine;

public class ShopGUITest : TestGUI
{
    protected override void OnButton1Click()
    {
        Debug.Log("Level: " + SelfShopLogic.LevelCarUp());
    }
}

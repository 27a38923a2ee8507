/*
 * Level-up popup for one of three neko types. It plays a sound, rebuilds the grid of requirement
 * rows for the type's current level, and sets the title sprite, the level-up text and the speed
 * label. The data is a PopUpData whose Data holds the type as an int. Every requirement row is
 * shown as already met. The Status button closes this popup and opens NekoStatus for the same
 * type.
 */
using System.Collections.Generic;
using UnityEngine;

public class NekoLevelUpController : SSController
{
#region Variables

    [SerializeField]
    private GameObject m_LevelUpItemPrefab;
    [SerializeField]
    private UISprite m_SpriteTitle;
    [SerializeField]
    private UILabel m_LabelLevelUp;
    [SerializeField]
    private UILabel m_LabelSpeed;
    [SerializeField]
    private UIGridCenter m_Grid;

    private NekoType m_NekoType;
    private List<NekoLevelUpItem> m_List = new List<NekoLevelUpItem>();

#endregion

#region Methods
#region Override(SSController)
    
    public override void Awake()
    {
        BgmType = Bgm.SAME;
        BgmName = string.Empty;
        IsCache = true;
    }

    public override void OnSet(object data)
    {
        SoundManager.Instance.PlaySE("se-level-up");

        // Rows from the previous popup are detached and destroyed so the cached popup starts
        // empty.
        foreach (NekoLevelUpItem item in m_List)
        {
            item.transform.parent = null;
            GameObject.Destroy(item.gameObject);
        }
        m_List.Clear();

        PopUpData popData = (PopUpData)data;
        // The payload is unboxed to int, so it must hold an int or an enum with int as its
        // underlying type.
        m_NekoType = (NekoType)((int)popData.Data);


        // For any other type, no rows are added and the labels keep their previous text.
        switch (m_NekoType)
        {
            case NekoType.KURO:
                SetKuro();
                break;
            case NekoType.MIRO:
                SetMiro();
                break;
            case NekoType.MIKE:
                SetMike();
                break;
        }

        m_Grid.Reposition();
    }

#endregion

#region UI Event

    private void OnOkTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        SceneManager.Instance.Close();
         
    }

    private void OnStatusTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        SceneManager.Instance.Close(true);
        // The type is handed on so the status popup shows the same neko.
        SceneManager.Instance.PopUp("NekoStatus", m_NekoType);
    }

#endregion

#region Private
    private void SetKuro()
    {
        // This reads the data for the current level, unlike the status screen, which reads the
        // next level.
        NekoMapData nekoMapData = SelfMapLogic.GetLevelNekoData();
        for (int i = 0, count = nekoMapData.RequireMatId.Count; i < count; i++)
        {
            string matId = nekoMapData.RequireMatId[i];
            int quantity = nekoMapData.RequireMatQuantity[i];
            // Current is set equal to the requirement, so a requirement of 3 reads "3/3" in black.
            long current = quantity;
            CreateItem(ItemType.MAT, matId, quantity, current);
        }

        m_SpriteTitle.spriteName = Global.NekoLevelUpSpriteNameByType(NekoType.KURO);
        m_SpriteTitle.MakePixelPerfect();
        m_LabelLevelUp.text = 
            Global.L("NEKO_LEVEL_UP", Global.L("kuro"));
        // The speed text is built from the "collect" localization, the speed word and the current
        // speed.
        m_LabelSpeed.text =
            Localization.instance.Get("collect") + Global.L("speed") + ": " + SelfMapLogic.CurrentNekoSpeed();
    }

    private void SetMiro()
    {
        // The shop neko's requirements are foods rather than materials.
        NekoShopData nekoShopData = SelfShopLogic.GetLevelNekoData();
        for (int i = 0, count = nekoShopData.RequireFoodId.Count; i < count; i++)
        {
            string foodId = nekoShopData.RequireFoodId[i];
            int quantity = nekoShopData.RequireFoodQuantity[i];
            long current = quantity;
            CreateItem(ItemType.FOOD, foodId, quantity, current);
        }

        m_SpriteTitle.spriteName = Global.NekoLevelUpSpriteNameByType(NekoType.MIRO);
        m_SpriteTitle.MakePixelPerfect();
        m_LabelLevelUp.text = 
            Global.L("NEKO_LEVEL_UP", Global.L("miro"));
        m_LabelSpeed.text =
            Localization.instance.Get("sell") + Global.L("speed") + ": " + SelfShopLogic.CurrentNekoSpeed();
    }

    private void SetMike()
    {
        // The processing neko also uses food requirements, but its speed label uses "make".
        NekoProcData nekoProcData = SelfProcLogic.GetLevelNekoData();
        for (int i = 0, count = nekoProcData.RequireFoodId.Count; i < count; i++)
        {
            string foodId = nekoProcData.RequireFoodId[i];
            int quantity = nekoProcData.RequireFoodQuantity[i];
            long current = quantity;
            CreateItem(ItemType.FOOD, foodId, quantity, current);
        }

        m_SpriteTitle.spriteName = Global.NekoLevelUpSpriteNameByType(NekoType.MIKE);
        m_SpriteTitle.MakePixelPerfect();
        m_LabelLevelUp.text = 
            Global.L("NEKO_LEVEL_UP", Global.L("mike"));
        m_LabelSpeed.text =
            Localization.instance.Get("make") + Global.L("speed") + ": " + SelfProcLogic.CurrentNekoSpeed();
    }

    /// <summary>
    /// Creates a row under the grid, resets its transform for the grid layout, and tracks it in
    /// m_List for later removal.
    /// </summary>
    private NekoLevelUpItem CreateItem(ItemType type, string itemId, int require, long current)
    {
        GameObject itemObj = (GameObject)Instantiate(m_LevelUpItemPrefab);
        NekoLevelUpItem item = itemObj.GetComponent<NekoLevelUpItem>();
        item.Set(type, itemId, require, current);
        itemObj.transform.parent = m_Grid.transform;
        itemObj.transform.localScale = Vector3.one;
        itemObj.transform.localPosition = Vector3.zero;
        m_List.Add(item);
        return item;
    }
#endregion
#endregion
}

/*
 * Status popup for one neko type that shows its next-level requirements against current progress,
 * and a max label when no next level exists. OnSet clears old rows, then casts the data straight
 * to an int for the type. The per-type setter builds the rows from next-level data and the truck's
 * neko progress counters, then fills the NekoStatus panel with the current speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class NekoStatusController : SSController
{
#region Variables

    [SerializeField]
    private GameObject m_StatusItemPrefab;
    [SerializeField]
    private UIGridCenter m_Grid;
    [SerializeField]
    private NekoStatus m_NekoStatus;
    [SerializeField]
    private UILabel m_LabelMax;

    private NekoType m_NekoType;
    private List<NekoStatusItem> m_List = new List<NekoStatusItem>();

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
        foreach (NekoStatusItem item in m_List)
        {
            item.transform.parent = null;
            GameObject.Destroy(item.gameObject);
        }
        m_List.Clear();

        // Unlike the level-up popup, this payload is a bare int rather than a PopUpData.
        m_NekoType = (NekoType)((int)data);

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

#endregion

#region Private
    private void SetKuro()
    {
        bool isLevelMax = SelfMapLogic.IsNekoMaxLevel();
        // The max label is turned off again whenever the neko is not at max level, because the
        // popup is cached.
        m_LabelMax.gameObject.SetActive(isLevelMax);
        // At max level, no requirement rows are built, so the grid stays empty.
        if (!isLevelMax)
        {
            NekoMapData nekoMapData = SelfMapLogic.GetNextLevelNekoData();
            for (int i = 0, count = nekoMapData.RequireMatId.Count; i < count; i++)
            {
                string matId = nekoMapData.RequireMatId[i];
                // Progress is the truck's count of each material found by the neko, not its
                // inventory.
                long current = SelfTruckLogic.Truck.ListMatFoundNeko.Quantity(matId);
                int require = nekoMapData.RequireMatQuantity[i];
                CreateItem(ItemType.MAT, matId, require, current);
            }
        }

        m_NekoStatus.Set(NekoType.KURO, SelfMapLogic.CurrentNekoSpeed(), isLevelMax);
    }

    private void SetMiro()
    {
        bool isLevelMax = SelfShopLogic.IsNekoMaxLevel();
        m_LabelMax.gameObject.SetActive(isLevelMax);
        if (!isLevelMax)
        {
            NekoShopData nekoShopData = SelfShopLogic.GetNextLevelNekoData();
            for (int i = 0, count = nekoShopData.RequireFoodId.Count; i < count; i++)
            {
                string foodId = nekoShopData.RequireFoodId[i];
                // Shop neko progress counts foods sold by the neko.
                long current = SelfTruckLogic.Truck.ListFoodSoldNeko.Quantity(foodId);
                int require = nekoShopData.RequireFoodQuantity[i];
                CreateItem(ItemType.FOOD, foodId, require, current);
            }
        }

        m_NekoStatus.Set(NekoType.MIRO, SelfShopLogic.CurrentNekoSpeed(), isLevelMax);
    }

    private void SetMike()
    {
        bool isLevelMax = SelfProcLogic.IsNekoMaxLevel();
        m_LabelMax.gameObject.SetActive(isLevelMax);
        if (!isLevelMax)
        {
            NekoProcData nekoProcData = SelfProcLogic.GetNextLevelNekoData();
            for (int i = 0, count = nekoProcData.RequireFoodId.Count; i < count; i++)
            {
                string foodId = nekoProcData.RequireFoodId[i];
                // Processing neko progress counts foods made by the neko.
                long current = SelfTruckLogic.Truck.ListFoodMadeNeko.Quantity(foodId);
                int require = nekoProcData.RequireFoodQuantity[i];
                CreateItem(ItemType.FOOD, foodId, require, current);
            }
        }

        m_NekoStatus.Set(NekoType.MIKE, SelfProcLogic.CurrentNekoSpeed(), isLevelMax);
    }

    /// <summary>
    /// This matches the level-up popup's builder but uses NekoStatusItem rows.
    /// </summary>
    private NekoStatusItem CreateItem(ItemType type, string itemId, int require, long current)
    {
        GameObject itemObj = (GameObject)Instantiate(m_StatusItemPrefab);
        NekoStatusItem item = itemObj.GetComponent<NekoStatusItem>();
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

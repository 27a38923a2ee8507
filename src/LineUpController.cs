/*
 * Popup that lists the truck's foods as tappable rows so the player can pick one to put on sale in
 * a shop slot. OnSet stores the slot id, clears the old rows and builds one row for each food with
 * a nonzero quantity. A tap tries to bring that food to the slot, tells the onSelectFood listener
 * if it succeeded, and then closes the popup either way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineUpController : SSController
{
#region Variables
    
    [SerializeField]
    protected GameObject m_FoodPrefab;
    [SerializeField]
    protected UIGrid m_Grid;

    private SelfTruck m_Data;
    /// <summary>
    /// These are the rows from the last OnSet; they are destroyed and rebuilt each time, because
    /// the cached popup is reused.
    /// </summary>
    private List<LineUpFood> m_Foods = new List<LineUpFood>();
    private string m_SlotId;

#endregion

#region Delegate

    public delegate void OnSelectFoodDelegate(SelfFood item);

#endregion

#region Event

    /// <summary>
    /// This is invoked with the shop's food entry for the slot, and only after BringToSell
    /// succeeds.
    /// </summary>
    public OnSelectFoodDelegate onSelectFood;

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
        m_SlotId = (string)data;
        m_Data = SelfTruckLogic.Truck;
        
        foreach (LineUpFood item in m_Foods)
        {
            // Rows are detached before Destroy because Destroy is deferred to the end of the
            // frame, and Reposition would otherwise still lay them out.
            item.transform.parent = null;
            GameObject.Destroy(item.gameObject);
        }
        m_Foods.Clear();

        foreach (KeyValuePair<string, long> entry in m_Data.ListFood)
        {
            CreateFood(entry.Key, entry.Value);
        }

        m_Grid.Reposition();
    }

    public override IEnumerator OnStartWithoutSceneManager()
    {
        // A standalone run uses slot "1".
        OnSet("1");
        yield return null;
    }

#endregion
    
#region Private

#region UI Event

    private void OnCloseTap()
    {
        SoundManager.Instance.PlaySE("se-btn-close");
        SceneManager.Instance.Close();
    }

    private void OnFoodTap(string id)
    {
        DataError error = SelfShopLogic.BringToSell(id, m_SlotId);
        if (error == DataError.NO_ERROR)
        {
            if (onSelectFood != null)
            {
                // The listener receives the shop's entry for the slot, not the truck's.
                onSelectFood(SelfShopLogic.Shop.ListFood[m_SlotId]);
            }
        }

        SceneManager.Instance.Close(true);
    }

    private void CreateFood(string id, long quantity)
    {
        // Foods whose quantity is zero get no row.
        if (quantity == 0)
        {
            return;
        }

        GameObject foodObj = (GameObject)Instantiate(m_FoodPrefab);
        foodObj.name = "LineUpFood" + id;
        LineUpFood lineupFood = foodObj.GetComponent<LineUpFood>();
        lineupFood.Set(id, quantity);
        lineupFood.onSelectFood += OnFoodTap;
        foodObj.transform.parent = m_Grid.transform;
        // Scale and position are reset after parenting so the grid alone decides placement.
        foodObj.transform.localScale = Vector3.one;
        foodObj.transform.localPosition = Vector3.zero;
        m_Foods.Add(lineupFood);
    }

#endregion

#endregion
#endregion
}

/*
 * Shows one treasure card: its name, a gem reward or a completed badge, and requirement slots
 * built from material ids and then food ids, padded with blanks. Owned counts and the claimed flag
 * come from PlayerPrefs, keyed by a Global.Key prefix plus an id. The claim collider is enabled
 * only when no found requirement has anything left to collect. Tapping it pays the gems once,
 * stores the claimed flag and switches the card to its completed look.
 */
using UnityEngine;
using System.Collections.Generic;

public class Otakara : MonoBehaviour {

    [SerializeField] private GameObject m_OtakaraMaterialPrefab;
    [SerializeField] private UIGrid m_Grid;
    [SerializeField] private Transform m_Container;
    [SerializeField] private UILabel lblName;
    [SerializeField] private UILabel lblReward;
    [SerializeField] private BoxCollider buttonCollider;
    [SerializeField] private UISprite sprButtonBackground;
    [SerializeField] private UISprite sprCoinBadge;
    [SerializeField] private GameObject completedBadge;

    /// <summary>
    /// Kept for OnGetRewardTap, which reads the id, name and gem reward passed to the last Set
    /// call.
    /// </summary>
    private CollectionOtakaraData _otakaraData;

    private List<OtakaraMaterial> m_List = new List<OtakaraMaterial>();
    
    public List<OtakaraMaterial> OtakaraMaterialList {get{return m_List;}}

    public void Set(CollectionOtakaraData otakaraData)
    {
        _otakaraData = otakaraData;
        
        //For safety, destroy and create a new item
        foreach (OtakaraMaterial item in m_List)
        {
            item.transform.parent = null;
            Destroy(item.gameObject);
        }

        m_List.Clear();
        
        //Set reward text
        var isComplete = PlayerPrefs.GetInt(Global.Key.COMPLETE_OTAKARA + otakaraData.Id, 0);
        if (isComplete == 0)
        {
            lblReward.text = otakaraData.GemGet.ToString();
        }
        else
        {
            lblReward.text = string.Empty;
        }
        sprCoinBadge.gameObject.SetActive(isComplete == 0);
        completedBadge.SetActive(isComplete != 0);

        //Set name
        lblName.text = otakaraData.Name;
        
        //Iterate through a collection of OtakaraMaterialIds
        var index = 0;
        var isCompleteOtakara = true;
        foreach (var materialId in otakaraData.MaterialIds)
        {
            var matData = Mat.GetById(materialId.ToString());

            if (matData != null)
            {
                // remain is required minus owned and can go negative: need 3 and own 5 gives -2,
                // which still counts as done.
                var remain = otakaraData.Quantities[index] - PlayerPrefs.GetInt(Global.Key.MATERIAL + matData.Id, 0);

                if (remain > 0)
                {
                    isCompleteOtakara = false;
                }

                CreateOtakaraMaterial(matData, otakaraData.Quantities[index], remain);
            }
            
            index++;
        }

        //Iterate through a collection of OtakaraFoodIds
        foreach (var foodId in otakaraData.FoodIds)
        {
            var foodData = Food.GetById(foodId.ToString());

            if (foodData != null)
            {
                var remain = otakaraData.Quantities[index] - PlayerPrefs.GetInt(Global.Key.FOOD + foodData.Id, 0);

                if (remain > 0)
                {
                    isCompleteOtakara = false;
                }
                
                CreateOtakaraMaterial(foodData, otakaraData.Quantities[index], remain);
            }

            index++;
        }
        
        //Fill the remaining slots with blank materials.
        for (; index <= 3; index++)
        {
            CreateOtakaraMaterialBlank();
        }

        // The button responds once everything is collected, even after the reward was claimed; the
        // tap handler itself checks the stored flag.
        buttonCollider.enabled = isCompleteOtakara;
        // Only the name's alpha differs, 1 when complete and 0.5 otherwise; the reward label and
        // coin badge stay opaque in both branches.
        if (isCompleteOtakara)
        {
            lblName.color = new Color(1, 1, 1, 1f);
            lblReward.color = new Color(1, 1, 1, 1f);
            sprCoinBadge.color = new Color(1, 1, 1, 1f);
        }
        else
        {
            lblName.color = new Color(1, 1, 1, 0.5f);
            lblReward.color = new Color(1, 1, 1, 1f);
            sprCoinBadge.color = new Color(1, 1, 1, 1f);
        }
        
        RepositionNow();
    }

    public void RepositionNow()
    {
        m_Grid.Reposition();
    }

    private OtakaraMaterial CreateOtakaraMaterial(FoodData foodData, int numberRequired, int remain)
    {
        GameObject go = Instantiate(m_OtakaraMaterialPrefab) as GameObject;
        go.name = "OtakaraMaterial" + foodData.Id;
        OtakaraMaterial item = go.GetComponent<OtakaraMaterial>();
        
        item.Set(foodData, numberRequired, remain);
        
        go.transform.parent = m_Container;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        
        m_List.Add(item);
        
        return item;
    }

    private OtakaraMaterial CreateOtakaraMaterial(MatData matData, int numberRequired, int remain)
    {
        GameObject go = Instantiate(m_OtakaraMaterialPrefab) as GameObject;
        go.name = "OtakaraMaterial" + matData.Id;
        OtakaraMaterial item = go.GetComponent<OtakaraMaterial>();

        item.Set(matData, numberRequired, remain);
        
        go.transform.parent = m_Container;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        
        m_List.Add(item);
        
        return item;
    }

    private OtakaraMaterial CreateOtakaraMaterialBlank()
    {
        GameObject go = Instantiate(m_OtakaraMaterialPrefab) as GameObject;
        go.name = "OtakaraMaterialBlank";
        OtakaraMaterial item = go.GetComponent<OtakaraMaterial>();

        item.SetBlank();
        
        go.transform.parent = m_Container;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        
        m_List.Add(item);
        
        return item;
    }

    private void OnGetRewardTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        
        // Re-reading the stored flag makes any tap after a claim do nothing.
        var isComplete = PlayerPrefs.GetInt(Global.Key.COMPLETE_OTAKARA + _otakaraData.Id, 0);
        if (isComplete == 0)
        {
            PopUp.Share(string.Format(Global.L("SHARE_OTAKARA", _otakaraData.Name)),
                        Global.OtakaraSpriteNameById(_otakaraData.Id.ToString()),
                        () => { PopUp.NotifyGetGem(Global.L("you got gems", _otakaraData.GemGet)); },
                        true, false, false, string.Empty);
            // The gem notification is handed to the share popup as its callback, while the gems
            // themselves are added here straight away.
            SelfCommonLogic.UpdateGem(_otakaraData.GemGet);

            isComplete = 1;
            // Saving right away keeps the claimed flag across a restart, so the check above blocks
            // a second payout.
            PlayerPrefs.SetInt(Global.Key.COMPLETE_OTAKARA + _otakaraData.Id, isComplete);
            PlayerPrefs.Save();
            
            //Change the reward label
            lblReward.text = string.Empty;
            sprCoinBadge.gameObject.SetActive(false);
            completedBadge.SetActive(true);
        }
    }
}

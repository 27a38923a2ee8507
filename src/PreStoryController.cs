/*
 * Lists one story entry for each car level the shop has reached, from 1 up to CarLevel, so the
 * player can replay it. Tapping an entry opens the Story popup with a story index range worked out
 * from that level. The controller listens for onFinishStory only while that popup is open, and
 * closes itself when the story finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreStoryController : SSController
{
    [SerializeField]
    private GameObject m_PreStoryItemPrefab;
    [SerializeField]
    private UIGrid m_GridContainer;

    private List<PreStoryItem> m_List = new List<PreStoryItem>();

    public override void Awake()
    {
        BgmType = Bgm.SAME;
        BgmName = string.Empty;

        IsCache = true;
    }

    public override void OnSet(object data)
    {
        foreach (var item in m_List)
        {
            item.transform.parent = null;
            Destroy(item.gameObject);
        }
        m_List.Clear();

        // Level numbers start at 1. With CarLevel 3 this creates entries "1", "2" and "3"; with
        // CarLevel 0 the list stays empty.
        for (var i = 1; i <= SelfShopLogic.Shop.CarLevel; i++)
        {
            CreateItem(i.ToString());
        }

        m_GridContainer.Reposition();
    }

    private void OnCloseTap()
    {
        SoundManager.Instance.PlaySE("se-btn-close");
        SceneManager.Instance.Close(true);
    }

    private void CreateItem(string storyId)
    {
        var id = int.Parse(storyId);

        var obj = Instantiate(m_PreStoryItemPrefab) as GameObject;
        // The number is zero-padded to two digits, so level 7 gets the suffix "07" and object
        // names compare in level order (07 before 10).
        obj.name += id.ToString("D2");

        var tr = obj.transform;
        tr.parent = m_GridContainer.transform;
        tr.localScale = Vector3.one;
        tr.localRotation = Quaternion.identity;
        tr.localPosition = Vector3.zero;

        var item = obj.GetComponent<PreStoryItem>();
        item.Set(storyId);
        // Each item reports taps back through this handler with its own story id.
        item.onMiruTap += OnMiruTap;

        m_List.Add(item);
    }

    private void OnMiruTap(string storyId)
    {
        SoundManager.Instance.PlaySE("seBtn");
        var id = int.Parse(storyId);
        // Both bounds of the StoryData come from the tapped level. The first callback hooks
        // onFinishStory on the popup's controller and the second unhooks it.
        SceneManager.Instance.PopUp("Story", new StoryData(SelfShopLogic.MaxStoryIndexPrev(id), SelfShopLogic.MaxStoryIndex(id)),
            (ctrl) =>
            {                
                ((StoryController)ctrl).onFinishStory += OnFinishStory;
            },
            (ctrl) =>
            {
                ((StoryController)ctrl).onFinishStory -= OnFinishStory;
            });
    }

    private void OnFinishStory()
    {
        SceneManager.Instance.Close(true);
    }
}

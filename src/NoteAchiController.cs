/*
 * Rebuilds a grid of achievement rows, one per achievement table entry, on each enable and after
 * each gem reward. Tapping a row asks SelfNoteLogic to pay out that row's tag. The gem event it
 * raises back shows a notification and rebuilds every row, so steps and amounts refresh. The
 * static SelfNoteLogic events stay subscribed only while this object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoteAchiController : MonoBehaviour 
{
	[SerializeField] private GameObject m_ItemPrefab;
	[SerializeField] private UIGrid m_Container;
	private List<NoteAchi> m_List = new List<NoteAchi>();

	private void OnEnable()
	{
        SelfNoteLogic.onTakeGemFromAchi += OnTakeGemFromAchi;
        SelfNoteLogic.onNotEnoughAchi += OnNotEnoughAchi;
        Set();
	}

    private void OnDisable()
    {
        SelfNoteLogic.onTakeGemFromAchi -= OnTakeGemFromAchi;
        SelfNoteLogic.onNotEnoughAchi -= OnNotEnoughAchi;
    }

	private void Set()
	{
		foreach (NoteAchi item in m_List)
		{
			// Destroy is deferred to the end of the frame, so detaching first keeps the old rows
			// out of the container's children when Reposition lays them out.
			item.transform.parent = null;
			Destroy(item.gameObject);
		}
		m_List.Clear();

        for (int i = 0; i < Achievement.Data.Count; i++)
		{
			CreateItem(i);
		}

		m_Container.Reposition();
	}
	
    private NoteAchi CreateItem(int id)
	{
		GameObject go = Instantiate(m_ItemPrefab) as GameObject;
        // The custom format pads the id to three digits after an underscore, so id 5 gives
        // Item_005.
        go.name = "Item" + id.ToString("_000");
		NoteAchi item = go.GetComponent<NoteAchi>();
		
        item.Set(id);
        item.onTap += OnAchiTap;

		go.transform.parent = m_Container.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		
		m_List.Add(item);
		
		return item;
	}

    private void OnAchiTap(NoteAchi achi)
    {
        SoundManager.Instance.PlaySE("seBtn");
        SelfNoteLogic.TakeBonus(achi.Tag);
    }

    private void OnTakeGemFromAchi(int gem)
    {
        PopUp.NotifyGetGem(Global.L("you got gems", gem));
        Set();
    }

    private void OnNotEnoughAchi()
    {
    }
}

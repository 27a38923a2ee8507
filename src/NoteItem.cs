/*
 * Displays one note entry either with its data or, when locked, as question marks over a
 * black-tinted sprite.
 */
using UnityEngine;

public class NoteItem : PageItem 
{
	[SerializeField]	protected UISprite m_Sprite;
	[SerializeField]	protected UILabel m_LabelName;
	[SerializeField]	protected UILabel m_LabelDescription;
    [SerializeField]    protected UILabel m_LabelId;

    public virtual void Set(BasicData data, bool isUnlock)
    {
        if (isUnlock)
        {
            m_LabelId.text = Global.L("id") + data.Id;
            m_LabelName.text = data.Name;
            m_LabelDescription.text = data.Description;
            m_Sprite.color = Color.white;
        }
        else
        {
            m_LabelId.text = "???";
            m_LabelName.text = "???";
            m_LabelDescription.text = "??????";
            m_Sprite.color = Color.black;
        }
       
        // The id label is filled in both branches but then hidden, so its text is not shown here.
        m_LabelId.gameObject.SetActive(false);
    }
}

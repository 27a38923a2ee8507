/*
 * Fills one achievement row from the achievement table entry at an index and reports taps to a
 * listener. The shown step is the stored step for the entry's tag plus one. When that equals the
 * number of required quantities, the bonus, description and gift sprite are hidden. Otherwise they
 * show that step's gem count and requirement, with the gift half-transparent until SelfNoteLogic
 * reports enough.
 */
using UnityEngine;

public class NoteAchi : MonoBehaviour
{
    public delegate void OnTapDelegate(NoteAchi achi);
    public OnTapDelegate onTap;

	[SerializeField] private UILabel m_LabelDescription;
	[SerializeField] private UILabel m_LabelMyQuantity;
	[SerializeField] private UILabel m_LabelGemBonus;
	[SerializeField] private UISprite m_SpriteGift;
	
	public string Tag {get; protected set;}
	
	public void Set(int id)
	{
		Tag = Achievement.Data[id].Tag;
		
		long quantity = SelfNoteLogic.GetQuantityByTag(Tag);
		
		AchievementData data = Achievement.Data[id];

		m_LabelMyQuantity.text = string.Format(data.Self, quantity.ToString());

		// Example: with three required quantities, stored step 1 gives step 2 and shows index 2,
		// while stored step 2 gives 3 and hides the reward parts.
		int step = SelfNoteLogic.Note.ListAchievement[Tag] + 1;
		if (step == data.RequireQuantity.Count)
		{
			m_LabelGemBonus.gameObject.SetActive(false);
			m_LabelDescription.gameObject.SetActive(false);
			m_SpriteGift.gameObject.SetActive(false);
		} 
		else
		{
			m_LabelGemBonus.text = data.Gem[step].ToString();
            m_LabelDescription.text = string.Format(data.Description, data.RequireQuantity[step]);		

			bool isEnough = SelfNoteLogic.IsEnoughAchi(Tag);
			m_SpriteGift.alpha = !isEnough ? 0.5f : 1.0f;
		}
	}

    private void OnTap()
    {
        if (onTap != null)
        {
            onTap(this);
        }
    }
	
}

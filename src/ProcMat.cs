/*
 * One material cell: shows the material sprite and the held quantity, is drawn black when isBlack
 * marks a material not held, and can show a requirement label.
 */
using UnityEngine;

public class ProcMat : MonoBehaviour {
	[SerializeField] private UISprite m_Sprite;
	[SerializeField] private UILabel m_LabelQuantity;
	
	[SerializeField] private UILabel m_LabelRequire;
	[SerializeField] private GameObject m_Require;
	
	private string m_MatId;
	private long m_Quantity;
	private bool m_IsBlack;
	
	public void Set(string matId, long quantity, bool isBlack) {
		m_MatId = matId;
		m_Quantity = quantity;
		m_IsBlack = isBlack;
		
		m_Sprite.spriteName = Global.MatSpriteNameById(m_MatId);
		m_LabelQuantity.text = m_Quantity.ToString();
		
		if(isBlack) {
			m_Sprite.color = Color.black;
		}
	}
	
	public string MatId { get { return m_MatId; } }
	public bool IsBlack { get { return m_IsBlack; } }
	
	/// <summary>
	/// The label turns red when more is needed than is held: with 3 held, a requirement of 5 shows
	/// "-5" in red, while a requirement of 3 shows in black.
	/// </summary>
	public void ShowRequire(int require) {
		m_LabelRequire.text = "-" + require;
		
		if(require <= m_Quantity) {
			m_LabelRequire.color = Color.black;
		} else {
			m_LabelRequire.color = Color.red;
		}
		
		m_Require.SetActive(true);
	}
	public void HideRequire() {
		m_Require.SetActive(false);
	}
}

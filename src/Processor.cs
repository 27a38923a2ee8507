/*
 * A processor button on a page: it stores its SelfProc, forwards taps through onProcessorTap, and
 * switches between a looping processing animation with its effect and an idle state.
 */
using UnityEngine;

public class Processor : PageItem {
	public delegate void OnProcessorTap(Processor proc);
	
	public OnProcessorTap onProcessorTap;

	[SerializeField] private Animation m_Anim;
	[SerializeField] private GameObject processingEffect;
	
	[SerializeField] private UISprite m_Sprite;
	[SerializeField] private float m_SpriteScale = 0.7f;
	
	private SelfProc m_Data;
	
	private void OnTap() {
		if(onProcessorTap != null) {
			onProcessorTap(this);
		}
	}
	
	public string Id { get { return m_Data.Id; } }
	
	public void Set(SelfProc data, bool isProcessing) {
		m_Data = data;

		m_Sprite.spriteName = Global.ProcSpriteNameById(data.Id);
		m_Sprite.MakePixelPerfect();
		// Shrinks the pixel-perfect size by m_SpriteScale.
		m_Sprite.transform.localScale *= m_SpriteScale;
		
		this.SetProcessingAnim(isProcessing);
	}
	
	public void SetProcessingAnim(bool isProcessing) {
		if(isProcessing) {
			m_Anim.Play("NunNun");
			
			processingEffect.SetActive(true);
		} else {
			// Animation.Stop leaves the last sampled pose in place, so the scale is put back to
			// one.
			m_Anim.Stop();
			m_Anim.transform.localScale = Vector3.one;
			
			processingEffect.SetActive(false);
		}
	}
	
	public void PlayPocPoc() {
		m_Anim.Play("PocPoc");
	}
}

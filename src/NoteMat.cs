/*
 * Shows a material entry using its sprite at native pixel size.
 */
using UnityEngine;

public class NoteMat : NoteItem {
	public override void Set (BasicData data, bool isUnlock){
		base.Set (data, isUnlock);
		m_Sprite.spriteName = Global.MatSpriteNameById (data.Id);
		m_Sprite.MakePixelPerfect () ;
	}
}

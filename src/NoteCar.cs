/*
 * Shows a store car entry in the note, with its sprite at native pixel size and unit scale.
 */
using UnityEngine;

public class NoteCar : NoteItem {
	public override void Set (BasicData data, bool isUnlock){
		base.Set (data, isUnlock);
		m_Sprite.spriteName = Global.StoreCarSpriteNameById (data.Id) ;
		m_Sprite.MakePixelPerfect ();
		m_Sprite.transform.localScale = Vector3.one ;
	}
}

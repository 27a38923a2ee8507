/*
 * Shows a food entry in the note using that food's sprite.
 */
using UnityEngine;

public class NoteFood : NoteItem {
	public override void Set (BasicData data, bool isUnlock){
		base.Set (data, isUnlock);
		m_Sprite.spriteName = Global.FoodSpriteNameById (data.Id);
	}
}

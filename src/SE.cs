/*
 * Sound effect clip names, used as constants wherever a sound is played. All of them are declared
 * in one const statement.
 */
using UnityEngine;

public class SE {
	public const string BUTTON = "seBtn", 
		BUTTON_CLOSE = "se-btn-close",
		BUTTON_START = "se-btn-start",
		COLLECT_MAT = "se-flick-material", 
		GOT_MAT = "se-get-material",
		COLLECT_FOOD = "se-flick-food", 
		GOT_FOOD = "se-get-food",
		COLLECT_COIN = "se-flick-chash", 
		GOT_COIN = "se-get-chash", 
		MAKE = "se-btn-make-on", 
		NOTE_PAGE_CHANGE = "se-btn-note-next",
		NEKO_TAP = "se-cat-tap",
		GEM_USE = "se-nyancoin-use",
		PHONE = "se-phone",
		REGISTER = "se-register",
		THROW = "se-throw",
		LEVEL_UP = "se-level-up",
		STORE_BUY = "se-store-buy",
		SHARE_POPUP = "se_share_popup",
		NEW_STAMP = "se-new-stamp";
}

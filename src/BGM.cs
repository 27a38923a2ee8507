/*
 * Background music clip names, one per screen or state. Some share a clip: TOP and STORY both use
 * "bgmOp", and MAP, MOVE and BACK all use "bgmMap".
 */
using UnityEngine;

public class BGM {
	public const string TOP = "bgmOp";
	public const string STORY = "bgmOp";
	public const string MAP = "bgmMap";
	public const string SHOP = "bgmShop";
	public const string PROC = "bgmProc";
	public const string NOTE = "bgmNote";
	public const string STORE = "bgmStore";
	public const string MOVE = "bgmMap";
	public const string BACK = "bgmMap";
	public const string FEVER = "bgmFever";
	public const string FEVER_SP = "bgmFeverSp";
	public const string SETTING = "bgmMenu";
}

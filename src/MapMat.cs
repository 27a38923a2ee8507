/*
 * Map mat view that stores a mat Id, shows the sprite that Global.MatSpriteNameById gives for it,
 * and reports taps to a listener.
 */
using UnityEngine;

/// <summary>
/// マット制御クラス。
/// </summary>
public class MapMat : MonoBehaviour {
	
	#region PROPERTIES
	public string MatId { get; protected set; }
    [SerializeField]
    private UISprite m_Sprite;

	public delegate void OnMatTapDelegate(MapMat mat);
	public OnMatTapDelegate onMatTap;
	#endregion
	
	#region SET
	/// <summary>
	/// マット情報を入れます。
	/// </summary>
	/// <param name="matId">マットのID</param>
	public void Set(string matId) {
		MatId = matId;

		SetSprite(Global.MatSpriteNameById(MatId));
	}

	private void SetSprite(string spriteName) {
		m_Sprite.spriteName = spriteName;
	}

	public void SetDepth(int depth) {
		m_Sprite.depth = depth;
	}
	#endregion

	#region CALLBACK
	/// <summary>
	/// Passes this mat to onMatTap, and does nothing when no listener is set.
	/// </summary>
	private void OnMatTap() {
		if (onMatTap != null) {
			onMatTap(this);
		}
	}
	#endregion
}

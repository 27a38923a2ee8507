/*
 * Map scene state objects that route tap events to the map scene's controller. MStateData builds a
 * state record that points at the Map scene and carries no payload. MState.Set resolves
 * MapSceneController from the host object, and every tap hook in MState does nothing, so a state
 * that should ignore input only needs to inherit. MStateNormal overrides each hook to play a sound
 * and then call the matching Map action, open the cat status popup or show a video ad.
 */
using UnityEngine;
using System;

public class MStateData : SSStateData
{
	public MStateData(Type type)
	{
		Type		= type;
		Scene		= "Map";
		Data		= null;
	}
}

public class MState : SSState
{
	#region Property

	public	MapSceneController	Map				{ get; protected set; }

	#endregion

	#region override

	/// <summary>
	/// Must run before any tap hook in a subclass, since Map stays null until then; the data
	/// argument is ignored.
	/// </summary>
	public override void		Set(GameObject host, object data = null)
	{
		Map							= host.GetComponent<MapSceneController>();
	}

	#endregion

	#region virtual

	public virtual void 		OnFeverTap_()
	{}

	// チェックイン
	public virtual void 		OnCheckInTap_()
	{}

	// 回収 
	public virtual void 		OnCollectTap_()
	{}

	// 解体
	public virtual void			OnCancelTap_()
	{}

	// 即売却
	public virtual void 		OnInstantTap_()
	{}

	// 素材
	public virtual void 		OnMatTap_(MapMat mat)
	{}

	// ギフト
	public virtual void 		OnGiftTap_()
	{}

	// クロ
	public virtual void 		OnKuroTap_()
	{}

	public virtual void 		OnGameFeatTap_()
	{}

	#endregion
}

public class MStateNormal : MState
{
	#region override

	public override void 		OnFeverTap_ ()
	{
		SoundManager.Instance.PlaySE ("seBtn");
		Map.StartFever ();
	}

	public override void 		OnCheckInTap_ ()
	{
		SoundManager.Instance.PlaySE ("seBtn");
		Map.CheckIn (false, false);
	}

	public override void 		OnCollectTap_ ()
	{
		SoundManager.Instance.PlaySE ("seBtn");
		Map.Collect ();
	}

	public override void		OnCancelTap_ ()
	{
		SoundManager.Instance.PlaySE ("se-btn-close");
		Map.Cancel ();
	}

	public override void 		OnInstantTap_ ()
	{
		SoundManager.Instance.PlaySE ("seBtn");
		Map.Instant ();
	}

	public override void 		OnMatTap_ (MapMat mat)
	{
		SoundManager.Instance.PlaySE ("se-flick-material");
		Map.TakeMat (mat);
	}

	public override void 		OnGiftTap_ ()
	{
		SoundManager.Instance.PlaySE ("seBtn");
		Map.TakeGift ();
	}

	public override void 		OnKuroTap_ ()
	{
		SoundManager.Instance.PlaySE ("se-cat-tap");
		SceneManager.Instance.PopUp ("NekoStatus", NekoType.KURO);
	}

	public override void 		OnGameFeatTap_()
	{
		SoundManager.Instance.PlaySE ("seBtn");
		// A non-empty string from ShowVideoAd is shown as an error notice; a null or empty result
		// shows nothing.
		string str = AdManager.ShowVideoAd ();
		if (!string.IsNullOrEmpty (str)) {
			PopUp.Notify(str,"img-error",null);
		}
	}

	#endregion
}

using UnityEngine;
using System.Collections;

/// <summary>
/// ランキング画面のアイテム制御
/// </summary>

public class RankItem : MonoBehaviour {

	/// <summary>アバターTexture</summary>
	private UITexture _avata;
	
	/// <summary>ユーザー名Label</summary>
	private UILabel _name;
	
	/// <summary>順位Label</summary>
	private UILabel _rankNum;
	
	/// <summary>スコアLabel</summary>
	private UILabel _scoreNum;

	/// <summary>
	/// 各コンポーネントを取得
	/// </summary>
	private void Awake() {
		// Child names must match exactly; if one is missing, FindChild returns null and the
		// GetComponent call on it throws.
		Transform trans = transform;
		_avata = trans.FindChild("Avatar").GetComponent<UITexture>();
		_name = trans.FindChild("Name").GetComponent<UILabel>();
		_rankNum = trans.FindChild("RankNum").GetComponent<UILabel>();
		_scoreNum = trans.FindChild("ScoreNum").GetComponent<UILabel>();
	}
	
	/// <summary>
	/// ランキング表示
	/// </summary>
	/// <param name="name">name</param>
	/// <param name="avata">avata</param>
	/// <param name="rankNum">RankNum</param>
	/// <param name="scoreNum">ScoreNum</param>
	public void SetRank(string name, Texture avata, string rankNum, string scoreNum) {
		_name.text = name;
		_avata.mainTexture = avata;
		_rankNum.text = rankNum;
		_scoreNum.text = scoreNum;
	}
	
	/// <summary>
	/// ランキング表示
	/// </summary>
	/// <param name="name">name</param>
	/// <param name="avataPath">avataPath</param>
	/// <param name="rankNum">RankNum</param>
	/// <param name="scoreNum">ScoreNum</param>
	public void SetRank(string name, string avataPath, string rankNum, string scoreNum) {
		_name.text = name;
		_rankNum.text = rankNum;
		_scoreNum.text = scoreNum;
		// With no path, the avatar keeps its current texture, so a reused row can still show the
		// previous player's picture.
		if (!string.IsNullOrEmpty(avataPath))
			StartCoroutine(GetAvata(avataPath));
	}
	
	/// <summary>
	/// アバター画像を取得
	/// </summary>
	/// <returns>IEnumerator</returns>
	IEnumerator GetAvata(string path) {
		// The labels are already set, so the row shows text first and the picture only once the
		// download finishes.
		WWW www = new WWW(path);
		yield return www;
		// On error or a null texture, the current texture stays in place.
		if(string.IsNullOrEmpty(www.error) && www.texture != null)
			_avata.mainTexture = www.texture;
		else {
			Debug.LogError("error : " + www.error);
		}
	}
}

/*
 * Shows a travel animation screen. Set picks one of three prefabs by AnimeType, creates it under
 * m_Container and passes the AnimeData payload to the instance's Fever component through Play. The
 * instance's onSet delegate is wired back to Set, so an animation can request the next one, and
 * each call destroys the previous instance first. OnShow restarts the map BGM for MOVING and BACK
 * and hides the menu. OnHide destroys every container child, shows the menu and notifies the map
 * controller if one exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//--------------------
// アニメデータ
//--------------------
public class AnimeData
{
	/// <summary>
	/// Data is the payload handed to the prefab's Play: Back casts it to string and Moving casts it
	/// to MovingData.
	/// </summary>
	public AnimeData(AnimeType animeType, object data = null){
		this.AnimeType = animeType;
		this.Data = data;
	}
		
	public AnimeType AnimeType { get; protected set; }
	public object Data { get; protected set; }
}

//--------------------
// アニメコントローラ
//--------------------
public class AnimeController : SSController
{
	[SerializeField]
	private GameObject m_PrefabMoving;
	[SerializeField]
	private GameObject m_PrefabFever;
	[SerializeField]
	private GameObject m_PrefabBack;
	[SerializeField]
	private Transform m_Container;
	
	private Fever m_Fever;  // fever.cs,  movingとfeverとbackの継承元
	private AnimeData m_AnimeData;

	public override void Awake ()
	{
		BgmType = Bgm.SAME;
		BgmName = string.Empty;
		IsCache = true;
	}
	
	public override void OnSet(object data)
	{
		Set((AnimeData)data);  
	}

	public override IEnumerator OnStartWithoutSceneManager()
	{
        Set(new AnimeData(AnimeType.FEVER));

		yield return 0;
	}
    
    private void Set(AnimeData data)
    {
		// Clearing the old instance first keeps m_Fever pointing at the only live animation.
		if (m_Fever != null) { Destroy(m_Fever.gameObject); m_Fever = null; }
		
		m_AnimeData = data;
		  
        GameObject prefab = null;
		switch (data.AnimeType)
		{
			case AnimeType.MOVING:
				SoundManager.Instance.PlayBGM("bgmMap");
				prefab = m_PrefabMoving; 
				break;
			case AnimeType.FEVER: 
				prefab = m_PrefabFever; 
				break;
            case AnimeType.BACK:
                if (SceneManager.Instance != null)
                {
                    SceneManager.Instance.ClearGlobalBgm();
                }
                SoundManager.Instance.PlayBGM("bgmMap");
                prefab = m_PrefabBack;
                break;
		}
		
        GameObject obj = (GameObject) Instantiate(prefab);
		
		Transform t = obj.transform;
        // Resetting the local transform after parenting places the prefab at the container origin
        // at unit scale, whatever transform the prefab was saved with.
        t.parent = m_Container;
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;
		 
		m_Fever = obj.GetComponent<Fever>();
		// Subscribing Set lets the running animation chain into another AnimeData without going
		// back through the scene manager.
		m_Fever.onSet += Set;
		m_Fever.Play(data.Data);
    }
    
    public override void OnShow()
	{
		if (m_AnimeData != null)
		{
			switch(m_AnimeData.AnimeType)
			{
				case AnimeType.MOVING:
					SoundManager.Instance.PlayBGM("bgmMap");
					break;
				case AnimeType.BACK:
					SceneManager.Instance.ClearGlobalBgm();
					SoundManager.Instance.PlayBGM("bgmMap");
					break;
			}
		}
		
		SceneManager.Instance.HideMenu();
    }
	  
	public override void OnHide()
	{
		List<GameObject> goList = new List<GameObject>();
		// Children are gathered into a list first, so the destroy loop never enumerates the
		// container while removing from it.
		foreach (Transform t in m_Container)
		{
			goList.Add(t.gameObject);
		}
		foreach (GameObject g in goList)
		{
			Destroy(g); 
		}
		
		SceneManager.Instance.ShowMenu();
        if (MapSceneController.Instance != null)
        {
            MapSceneController.Instance.AnimeSceneEnd();
        }
	}
}

/*
 * Base behaviour for the animation prefabs. Play resets the background offset and sets the car
 * sprite from the shop's car level. It also starts the car animation, enables Update and schedules
 * the switch to the Map screen after m_AnimeTime seconds. Update widens the background as the
 * offset grows. Stop halts the car and disables Update. Subclasses override Play, Update and
 * IEBackToMap, and the controller subscribes to onSet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fever : MonoBehaviour
{
    public delegate void OnSetDelegate(AnimeData data);
    public OnSetDelegate onSet = null;
     
	#region Fever
       
    [SerializeField]
    protected UISprite m_CarSprite;
    [SerializeField]
    protected Animation m_AnimCar;
	
    [SerializeField]
    protected UISprite m_BackSprite;  
    protected float m_CurOffsetXBack;
    [SerializeField]
    protected float m_BackSpeed= 0.25f;
	
	[SerializeField]
	protected float m_AnimeTime = 3.0f;
	
	#endregion Fever
        
	#region Virtual & Protected Method

    public virtual void Play(object obj = null)
    {
        m_CurOffsetXBack = 0f;

        m_CarSprite.spriteName = Global.AnimeCarSpriteNameById(SelfShopLogic.Shop.CarLevel.ToString());
        m_CarSprite.MakePixelPerfect();
        m_AnimCar.Play();

        enabled = true;

		BackToMap();
    }
    public virtual void Stop()
    {
        m_AnimCar.Stop();

        enabled = false;
    }
 
    protected virtual void Awake()
    {
    }
    protected virtual void Update()
    {
        m_CurOffsetXBack += m_BackSpeed * Time.deltaTime;
        // At speed 0.25 the width grows by 128 per second: 512 at start and 896 after 3 seconds.
        m_BackSprite.width = Mathf.RoundToInt(512 + 512 * m_CurOffsetXBack);
    }

    #endregion Virtual & Protected Method
    
	#region IEnumerator
	
	protected void BackToMap()
	{
		StartCoroutine(IEBackToMap(m_AnimeTime));
	}
	protected virtual IEnumerator IEBackToMap(float time = 3.0f)
    {
        yield return new WaitForSeconds(time);
        
        SceneManager.Instance.Screen("Map", null, (ctrl) =>
        {
        });
    }

	#endregion IEnumerator
}

/*
 * MovingData holds a fever bar's start and end fractions and the distance gained. Moving's Play
 * does not call base Play, so the offset is not reset and no return is scheduled there. It sets up
 * the car itself and then runs SetFeverBar. That method sets the bar from PercentFrom and tweens
 * it toward PercentTo at 33 pixels per second. Update turns the tween's current width into the
 * distance label. A bar that does not fill schedules the Map return at once. A full bar defers it
 * to OnBarMax.
 */
using UnityEngine;
using System;
using System.Collections;

//------------
// 時間を持つアニメのデータ
//------------
public class MovingData
{
    public MovingData(float f, float t, float km) { PercentFrom = f; PercentTo = t; Km = km; }

    public float PercentFrom { get; protected set; }
    public float PercentTo { get; protected set; }
    public float Km { get; protected set; }
}

public class Moving : Fever
{
    private const int FEVER_BAR_MIN = 2;
    private const int FEVER_BAR_MAX = 128;
    private const int FEVER_BAR_SPEED = 33;
    [SerializeField]
    private UISprite m_BarSprite;
    [SerializeField]
    private UILabel m_LabelDistance;
    [SerializeField]
    private UILabel m_LabelPlus;

    private MovingData m_Data;
    private TweenWidth m_Tween;

    private DateTime startSceneTime;

    public override void Play(object obj)
    {
        m_CarSprite.spriteName = Global.AnimeCarSpriteNameById(SelfShopLogic.Shop.CarLevel.ToString());
        m_CarSprite.MakePixelPerfect();
        m_AnimCar.Play();

        enabled = true;

        m_Data = (MovingData) obj;
        SetFeverBar();
    }

    private void SetFeverBar()
    {
        // yieldによる時間の経過を考慮
        startSceneTime = DateTime.Now;
        
        m_BarSprite.width = (int)(m_Data.PercentFrom * FEVER_BAR_MAX);
      

        if (m_Data.PercentFrom >= m_Data.PercentTo)
        {
            // フィーバー時間が溜まらなかった場合
            BackToMap();
        }
        else
        {
            int targetWidth = (int)(m_Data.PercentTo * FEVER_BAR_MAX);
            // The target is at least 2 pixels wide, so a very small gain still shows.
            if (targetWidth < FEVER_BAR_MIN) { targetWidth = FEVER_BAR_MIN; }
            // Going from 0.5 to 1.0 moves the width from 64 to 128, which takes 64 / 33 ≈ 1.94
            // seconds.
            float duration = (targetWidth - m_BarSprite.width) / (float)FEVER_BAR_SPEED;
            m_Tween = TweenWidth.Begin(m_BarSprite, duration, targetWidth);
            if (targetWidth == FEVER_BAR_MAX)
            {
                m_Tween.eventReceiver = gameObject;
                m_Tween.callWhenFinished = "OnBarMax";
            }
            else
            {
                BackToMap();
            }
        }

        m_LabelPlus.text = "+" + m_Data.Km.ToString("0.0") + "km";
    }

    protected override void Update()
    {
        base.Update();
        if (m_Tween != null)
        {
            // A tween width of 64 out of 128 shows half of DEFAULT_MAX_FEVER.
            float km = m_Tween.value / (float)FEVER_BAR_MAX * Default.DEFAULT_MAX_FEVER;
            m_LabelDistance.text = km.ToString("0.0") + "km / " + Default.DEFAULT_MAX_FEVER + "km";
        }
    }

    private void OnBarMax(TweenWidth tween)
    {
        TimeSpan elapsed = DateTime.Now - startSceneTime;
        // With m_AnimeTime 3 and a bar that fills after 1.94 seconds, the remaining 1.06 seconds
        // is waited. If the full time has already passed, the Map screen opens at once.
        if (elapsed.TotalSeconds >= m_AnimeTime)
        {
            SceneManager.Instance.Screen("Map", null, null);
        }
        else
        {
            StartCoroutine(IEBackToMap(m_AnimeTime - (float)elapsed.TotalSeconds));
        }
    }

    protected override IEnumerator IEBackToMap(float time = 3.0f)
    {
        yield return new WaitForSeconds(time);

        SceneManager.Instance.Screen("Map", null, null);
    }
}

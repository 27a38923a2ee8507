/*
 * Back is a Fever variant that keeps Play's string payload as a fever type, shrinks the background
 * sprite instead of widening it, and scrolls a wrapping wave. On returning to Map, the fever types
 * "Fever" and "FeverSpecial" make the map controller restore the previous map.
 */
using UnityEngine;
using System.Collections;

public class Back : Fever
{
    private const int WAVE_SPEED = 160;
    
    [SerializeField]
    private Transform m_Wave;

    private string m_FeverType;

    public override void Play(object obj)
    {
        m_FeverType = (string)obj;
        base.Play(obj);
    }

    protected override void Update()
    {
        m_CurOffsetXBack += m_BackSpeed * Time.deltaTime;
        // At speed 0.25 the width starts at 1000 and is 872 after one second.
        m_BackSprite.width = Mathf.RoundToInt(1000 - 512 * m_CurOffsetXBack);

        // 海のアニメ
        Vector3 lp = m_Wave.localPosition;
        lp.x += WAVE_SPEED * Time.deltaTime;
        // At 160 units per second the wave reaches 640 and wraps to 0 about every 4 seconds.
        if (lp.x >= 640) { lp.x = 0; }
        m_Wave.localPosition = lp;
    }
    
    protected override IEnumerator IEBackToMap(float time = 3.0f)
    {
        yield return new WaitForSeconds(time);

        SceneManager.Instance.Screen("Map", null, (ctrl) =>
        {
            var mapCtrl = (MapSceneController)ctrl;
            if (m_FeverType == "Fever") { mapCtrl.SetPreviousMap(); }
            else if (m_FeverType == "FeverSpecial") { mapCtrl.SetPreviousMap(); }
        });
    }
}

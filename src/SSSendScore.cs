/*
 * Batches score reports: the lazily created singleton, kept across scene loads, holds only the
 * highest score seen and, on the first rise while idle, starts a coroutine that waits m_WaitTime
 * seconds and then sends whatever the highest is at that moment. With a 10 s wait, scores 5 at 0
 * s, 8 at 3 s and 6 at 4 s produce one send of 8 at 10 s.
 */
using UnityEngine;

/// <summary>
/// 积分发送类,会延迟发送积分,防止玩家快速刷屏导致网络请求过多
/// </summary>
public class SSSendScore : MonoBehaviour
{
    private static SSSendScore m_Instance;

    public static SSSendScore Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("SendScore");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<SSSendScore>();
            }

            return m_Instance;
        }
    }

    [SerializeField]
    private float m_WaitTime = 10;

    protected long m_CurrentScore;
    protected bool m_IsWaiting;

    public void UpdateScore(long score)
    {
        // Scores at or below the current best, which starts at 0, are ignored.
        if (score > m_CurrentScore)
        {
            m_CurrentScore = score;

            if (!m_IsWaiting)
            {
                Run();
            }
        }
    }

    protected virtual void SendScore(long score)
    {
        Debug.Log("[Virtual] Send Score: " + score);
    }

    protected void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    protected void Run()
    {
        StartCoroutine(IERun());
    }

    private System.Collections.IEnumerator IERun()
    {
        m_IsWaiting = true;

        yield return new WaitForSeconds(m_WaitTime);

        SendScore(m_CurrentScore);

        m_IsWaiting = false;
    }
}

/*
 * Base class for components that fire at a fixed interval of real time, including time that passed
 * while the app was closed. The last processed time is stored per concrete type in PlayerPrefs.
 * Start loads it, Update and resume call CheckTime, which reports whole intervals through the two
 * OnTime hooks, and OnDestroy saves it. Subclasses set the interval by overriding DeltaTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    /// <summary>
    /// Managers are added in Start and removed in OnDestroy, so the list holds only started
    /// managers that are not yet destroyed.
    /// </summary>
    public static List<TimeManager> ListManager =  new List<TimeManager>();
    protected DateTime m_LastTime;
    private bool m_SkipedFirstUpdate = false;

    protected virtual void Awake()
    {
        if (GameManager.Instance != null)
        {
            transform.parent = GameManager.Instance.transform;
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
        }
    }

    protected virtual void Start()
    {
        ListManager.Add(this);
        GetLastTime();
    }

    void OnDestroy()
    {
        ListManager.Remove(this);
        SaveLastTime();
        PlayerPrefs.Save();
    }

    private string GetLastTimeKey()
    {
        // The key is the runtime type's full name plus "_last_time", so each subclass keeps its
        // own time.
        return GetType() + "_last_time";
    }

    private void GetLastTime()
    {
        // With nothing stored the default is now, so the first run has no backlog; the invariant
        // culture keeps the save and load formats the same.
        string savedTime = PlayerPrefs.GetString(GetLastTimeKey(), TimeNow().ToString(System.Globalization.CultureInfo.InvariantCulture));
        m_LastTime = Convert.ToDateTime(savedTime, System.Globalization.CultureInfo.InvariantCulture);
    }

    public void SaveLastTime()
    {
        PlayerPrefs.SetString(GetLastTimeKey(), m_LastTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public void ResetToTimeNow()
    {
        m_LastTime = TimeNow();
    }

    protected virtual void Update()
    {
        if (!m_SkipedFirstUpdate)
        {
            // The first Update only sets this flag; checking starts on the second frame.
            m_SkipedFirstUpdate = true;
            return;
        }
        CheckTime();
    }

    protected virtual void CheckTime()
    {
        TimeSpan timeSpan = TimeNow() - m_LastTime;
        double seconds = (float)timeSpan.TotalSeconds;
        if (seconds > int.MaxValue) seconds = int.MaxValue;
        if (seconds >= DeltaTime())
        {
            // Only whole intervals count: DeltaTime 60 with 150 seconds elapsed gives count 2,
            // moves m_LastTime on by 120 seconds and carries the other 30 to the next check.
            var count = (int)(seconds / DeltaTime());
            if (seconds / DeltaTime() > int.MaxValue)
                count = int.MaxValue;
            var deltaSeconds = count * (long)DeltaTime();

            DateTime lastInput = m_LastTime;
            DateTime currentInput = AddSeconds(m_LastTime, deltaSeconds);
            OnTime(lastInput, currentInput);
            OnTime(count);
            m_LastTime = currentInput;
        }
    }

    public DateTime AddSeconds(DateTime date, long secondsToAdd)
    {
        System.DateTime baseDate = new DateTime(1970, 1, 1);
        // The 1970 base cancels out, so the result is date plus secondsToAdd times 10,000,000
        // ticks, one second being 10,000,000 ticks.
        long lastTime = date.Ticks - baseDate.Ticks;
        lastTime += secondsToAdd * 10000000;
        System.DateTime newDate = new DateTime(baseDate.Ticks + lastTime);
        return newDate;
    }

    protected virtual float DeltaTime()
    {
        return 1f;
    }

    protected virtual void OnTime(DateTime last, DateTime cur)
    {
    }

    protected virtual void OnTime(int count)
    {
    }

    public static DateTime TimeNow()
    {
        // Uses the game's clock when GameManager exists, and local system time otherwise.
        if (GameManager.Instance != null)
            return GameManager.Instance.TimeNow();
        return DateTime.Now;
    }

    protected virtual void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {
            // Reloads the stored time, replacing the in-memory one, before checking.
            GetLastTime();
            CheckTime();
        }
    }
}

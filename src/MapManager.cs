/// <summary>
/// Single-instance time driver for the map: Awake keeps the first MapManager in m_Instance and
/// destroys the GameObject of any later one. It reports a fixed one-second interval through
/// DeltaTime and passes each OnTime pair of previous and current times straight to
/// SelfMapLogic.NextSeconds.
/// </summary>
public class MapManager : TimeManager {
    #region CONST
    const float UPDATE_TIME = 1f;
    #endregion

    #region PROPERTIES
    protected static MapManager m_Instance;

    /// <summary> 
    /// Public access.
    /// </summary>
    public static MapManager Instance {
        get {
            return m_Instance;
        }
    }
    #endregion
    
    #region UNITY
    protected override void Awake () {
        if (m_Instance != null) {
            Destroy(gameObject);
            return;
        }
        
        m_Instance = this;
    }
    #endregion

    #region TIME
    protected override float DeltaTime() {
        return UPDATE_TIME;
    }

    protected override void OnTime(System.DateTime last, System.DateTime cur) {
        NextSeconds(last, cur);
    }
    #endregion

    #region MY
    // 時間更新。
    private void NextSeconds(System.DateTime last, System.DateTime cur) {
		SelfMapLogic.NextSeconds(last, cur);
    }
    #endregion
}

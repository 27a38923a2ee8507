/*
 * Wraps a map view as a scene singleton: Awake records the instance and renames its GameObject,
 * InitMap creates a shared square RGB24 texture, and the private callbacks, each taking one
 * string, forward results to the public delegates only when one is assigned. The extern entry
 * points resolve against "__Internal", symbols linked into the app itself, while the managed
 * methods shown do nothing, log, or return fixed values.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class SSMapView : MonoBehaviour
{
    /// <summary>
    /// Static, so every SSMapView shares one texture; it stays null until InitMap runs.
    /// </summary>
    private static Texture2D m_Texture;
    private static SSMapView m_Instance;
    /// <summary>
    /// Starts at DateTime.MinValue, so the first location-info callback always passes the
    /// three-second check.
    /// </summary>
    private static DateTime m_LastTimeSuccess;
    private bool m_Inited;

    public static SSMapView Instance
    {
        get { return m_Instance; }
    }

    public static Texture2D CurrentTexture
    {
        get { return m_Texture; }
    }

    public delegate void OnLoadMapSuccessDelegate(Texture2D texture);
    public delegate void OnLoadMapFailDelegate(string error);
    public delegate void OnGetLocationSuccessDelegate(double latitude, double longitude);
    public delegate void OnGetLocationFailDelegate(string error);
    public delegate void OnGetLocationInfoSuccessDelegate(string json);
    public delegate void OnGetLocationInfoFailDelegate(string error);

    public OnLoadMapSuccessDelegate onLoadMapSuccess;
    public OnLoadMapFailDelegate onLoadMapFail;
    public OnGetLocationSuccessDelegate onGetLocationSuccess;
    public OnGetLocationFailDelegate onGetLocationFail;
    public OnGetLocationInfoSuccessDelegate onGetLocationInfoSuccess;
    public OnGetLocationInfoFailDelegate onGetLocationInfoFail;

    public void InitMap()
    {
        // The guard is per instance while the texture is static, so each new instance that runs
        // InitMap replaces the shared texture.
        if (!this.m_Inited)
        {
            this.m_Inited = true;
            Init();
            int size = GetSize();
            // GetSize returns 320, giving a 320×320 texture without mipmaps; Apply uploads the
            // blank pixels to the GPU.
            m_Texture = new Texture2D(size, size, TextureFormat.RGB24, false);
            m_Texture.Apply();
        }
    }

    [DllImport("__Internal", EntryPoint = "MapViewInit")]
    private static extern void MapViewInit();

    [DllImport("__Internal", EntryPoint = "MapViewGetSize")]
    private static extern int MapViewGetSize();

    [DllImport("__Internal", EntryPoint = "MapViewSetSpan")]
    private static extern void MapViewSetSpan(double latitudeDelta, double longitudeDelta);

    [DllImport("__Internal", EntryPoint = "MapViewUpdateLocation")]
    private static extern void MapViewUpdateLocation();

    [DllImport("__Internal", EntryPoint = "MapViewJumpToLocation")]
    private static extern void MapViewJumpToLocation(double latitude, double longitude);

    [DllImport("__Internal", EntryPoint = "MapViewApplyMapToTexture")]
    private static extern void MapViewApplyMapToTexture(int texId);

    [DllImport("__Internal", EntryPoint = "SaveImageToFile")]
    private static extern void SaveImageToFile();

    [DllImport("__Internal", EntryPoint = "MapViewSaveImage")]
    private static extern void MapViewSaveImage(string path);

    [DllImport("__Internal", EntryPoint = "MapViewDelta")]
    private static extern float MapViewDelta();


    public void SetSpan(double latitudeDelta, double longitudeDelta)
    {
    }

    private static void Init()
    {
    }

    private static int GetSize()
    {
        return 320;
    }

    private static void ApplyMapToTexture(int texId)
    {
    }

    private static void ApplyMapToTexture(Texture2D texture)
    {
        Debug.Log("Unity: map image path: " + Application.persistentDataPath + "/map_image.png");
    }

    public void UpdateLocation()
    {
        Debug.Log("UpdateLocation");
    }

    public void JumpToLocation(double latitude, double longitude)
    {
        Debug.Log("JumpToLocation: " + latitude + "," + longitude);
    }

    public void SaveImage(string path)
    {
        Debug.Log("SaveImage: " + path);
    }

    public float Delta()
    {
        return 0.0016f;
    }

    private void Awake()
    {
        // Gives the object the fixed name SSMapView whatever it was created as; the last SSMapView
        // to wake becomes Instance.
        name = "SSMapView";
        m_Instance = this;
    }

    #region Callback

    private void OnLoadMapSuccess(string message)
    {
        // This overload only logs the expected image path; the texture is then passed on as is,
        // and is null if InitMap has not run.
        ApplyMapToTexture(m_Texture);

        if (onLoadMapSuccess != null)
        {
            onLoadMapSuccess(m_Texture);
        }
    }

    private void OnLoadMapFail(string error)
    {
        if (onLoadMapFail != null)
        {
            onLoadMapFail(error);
        }
    }

    private void OnGetLocationInfoSuccess(string json)
    {
        // Throttle example: a call accepted at 0 s, one at 2 s is dropped, one at 4 s is accepted;
        // dropped calls do not move the timestamp, so the window counts from the last accepted
        // call.
        TimeSpan timeSpan = DateTime.Now - m_LastTimeSuccess;

        if (timeSpan.TotalSeconds <= 3)
        {
            // 间隔时间太短,丢弃！
            return;
        }

        m_LastTimeSuccess = DateTime.Now;

        if (onGetLocationInfoSuccess != null)
        {
            onGetLocationInfoSuccess(json);
        }
    }

    private void OnGetLocationInfoFail(string error)
    {
        if (onGetLocationInfoFail != null)
        {
            onGetLocationInfoFail(error);
        }
    }

    private void OnGetLocationSuccess(string location)
    {
        if (onGetLocationSuccess != null)
        {
            // Expects "latitude,longitude" with dot decimals, whatever the device's culture. Fewer
            // than two parts throws IndexOutOfRangeException, and a non-numeric part throws
            // FormatException. Nothing is parsed when no listener is set.
            string[] content = location.Split(',');
            double latitude = double.Parse(content[0], System.Globalization.CultureInfo.InvariantCulture);
            double longitude = double.Parse(content[1], System.Globalization.CultureInfo.InvariantCulture);
            onGetLocationSuccess(latitude, longitude);
        }
    }

    private void OnGetLocationFail(string error)
    {
        if (onGetLocationFail != null)
        {
            onGetLocationFail(error);
        }
    }

    #endregion
}

/*
 * Subscribes to the map view singleton's load and location callbacks, shows each loaded map image
 * on this object's material, and logs every other result. OnGUI draws two buttons: one asks for
 * the device's current location and the other jumps to fixed coordinates. Only callbacks raised
 * after Start has subscribed reach this object.
 */
using UnityEngine;

public class MapViewDemo : MonoBehaviour
{
    private void Start()
    {
        // Subscribing in Start means that any result the map view raises before this object starts
        // is not received here.
        SSMapView.Instance.onLoadMapSuccess += new SSMapView.OnLoadMapSuccessDelegate(OnLoadMapSuccess);
        SSMapView.Instance.onLoadMapFail += new SSMapView.OnLoadMapFailDelegate(OnLoadMapFail);
        SSMapView.Instance.onGetLocationSuccess += new SSMapView.OnGetLocationSuccessDelegate(OnGetLocationSuccess);
        SSMapView.Instance.onGetLocationFail += new SSMapView.OnGetLocationFailDelegate(OnGetLocationFail);
        SSMapView.Instance.onGetLocationInfoSuccess += new SSMapView.OnGetLocationInfoSuccessDelegate(OnGetLocationInfoSuccess);
        SSMapView.Instance.onGetLocationInfoFail += new SSMapView.OnGetLocationInfoFailDelegate(OnGetLocationInfoFail);

        // Sets the span before any location request, so later map loads use this span.
        SSMapView.Instance.SetSpan(1300, 1300);
    }

    private void OnLoadMapSuccess(Texture2D texture)
    {
        // Assigning to sharedMaterial changes the material asset itself, so every renderer that
        // shares this material shows the new map texture.
        renderer.sharedMaterial.mainTexture = texture;
    }

    private void OnLoadMapFail(string error)
    {
        Debug.Log("Unity Log: " + error);
    }

    private void OnGetLocationInfoSuccess(string json)
    {
        Debug.Log("Unity Log: " + json);
    }

    private void OnGetLocationInfoFail(string error)
    {
        Debug.Log("Unity Log: " + error);
    }

    private void OnGetLocationSuccess(double latitudeDelta, double longitudeDelta)
    {
        Debug.Log("Unity Log: " + latitudeDelta + "," + longitudeDelta);
    }

    private void OnGetLocationFail(string error)
    {
        Debug.Log("Unity Log: " + error);
    }

    private void OnGUI()
    {
        GUILayout.BeginHorizontal();

        if (GUILayout.Button("\nMy location\n"))
        {
            // The result comes back through OnGetLocationSuccess or OnGetLocationFail.
            SSMapView.Instance.UpdateLocation();
        }
        if (GUILayout.Button("\nGoto Egypt\n"))
        {
            SSMapView.Instance.JumpToLocation(29.979156494140625, 31.134008407592773);
        }

        GUILayout.EndHorizontal();
    }
}

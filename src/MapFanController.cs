/*
 * Looks up the device position, turns it into a place name through a reverse-geocoding web
 * request, and downloads a map image for the current location. GetLocation starts a coroutine that
 * waits for location services, or picks a random point in debug mode. IELoadAddress then fetches
 * the address, splits it into city and detail, and reports both to MapSceneController. GetMap
 * resets the shared error flags, picks a map style, waits for the access key to finish loading,
 * downloads the tile and saves it to disk. The static flags hasShownErrorPopup and noError on
 * MapSceneController are shared by these coroutines so that repeated failures do not each raise a
 * time-out popup.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using LitJson;
using System.Collections.Generic;
using System.IO;

public class MapFanController : MonoBehaviour
{
	/// <summary>
	/// {0} is the access key and {1} the position, written as longitude then latitude with a comma
	/// between them.
	/// </summary>
	public const string map_addname_link = "http://api-srch.mapfan.com/v1/addrname?key={0}&lonlat={1}";
	/// <summary>
	/// Placeholders in order are key, width, height, lon,lat position, scale, image format, map
	/// style, logo switch and language; GetMapTileTexture fills them.
	/// </summary>
	public const string map_texture_link = "http://api-map.mapfan.com/v1/mapimage?key={0}&size={1},{2}&lonlat={3}&scale={4}&format={5}&mapstyle={6}&logo={7}&lang={8}";

	/// <summary>
	/// Label that receives the city part of the resolved address; GetLocation sets it, and later
	/// address loads reuse it.
	/// </summary>
	private UILabel _lblCityName;
    /// <summary>
    /// Full address from the last successful lookup; CheckSouvenir returns at once while this is
    /// null or empty.
    /// </summary>
    private string recentLoadAddress = null;
	/// <summary>
	/// Fully transparent filler tile, created by the first MergeMap call at that call's tile size
	/// and reused afterwards.
	/// </summary>
	private Texture2D transparent = null;
	private Color[] transColor = null;

    public void GetLocation(UILabel lblCityName, bool checkByDebug = false)
	{
		Debug.LogWarning("GetLocation");
		_lblCityName = lblCityName;
		StartCoroutine(GetLocationThenLoadMap(checkByDebug));
	}

    IEnumerator GetLocationThenLoadMap(bool checkByDebug = false)
	{ 
		if (string.IsNullOrEmpty(MapSceneController.Key))
		{
			Debug.LogError("Map access key is empty or null");
			if (!MapSceneController.hasShownErrorPopup)
			{
				MapSceneController.hasShownErrorPopup = true;
				PopUp.Notify(Global.L("TIME_OUT"), "img-error");
			}
			yield break;
		}
		if (!checkByDebug)
		{
			MapSceneController.Instance.SetTimeOutForLoad(7.0f);

			if (!Input.location.isEnabledByUser)
			{	
				yield break;
			}
			Input.location.Start();

			// Polls every 0.2 seconds while the service initializes, giving up after about 35
			// polls (7 seconds).
			float maxWait = 7;
			while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
			{
				yield return new WaitForSeconds(0.2f);
				maxWait -= 0.2f;
			}

			if (maxWait <= 0)
			{
				if (!MapSceneController.hasShownErrorPopup)
				{
					PopUp.Notify(Global.L("TIME_OUT"), "img-error");
					MapSceneController.hasShownErrorPopup = true;
				}
				Input.location.Stop();
				yield break;
			}

			if (Input.location.status == LocationServiceStatus.Failed)
			{
				if (!MapSceneController.hasShownErrorPopup)
				{
					PopUp.Notify(Global.L("TIME_OUT"), "img-error");
					MapSceneController.hasShownErrorPopup = true;
				}
				Input.location.Stop();
				yield break;
			}
		}

		bool doProcessing = false;
		if (checkByDebug)
		{
			doProcessing = true;
		}
		else if (Input.location.status == LocationServiceStatus.Failed)
		{
			doProcessing = false;
		}
		else
		{
			doProcessing = true;
		}

		if (doProcessing)
		{
			float lat;
			float lon;
			// Debug mode picks a random point inside a small fixed latitude/longitude box, so the
			// address lookup can run without location hardware.
			if (checkByDebug)
			{
				lat = UnityEngine.Random.Range(35.64f, 35.71f);
				lon = UnityEngine.Random.Range(139.73f, 139.8f);
			}

			else
			{
				lat = Input.location.lastData.latitude;
				 lon = Input.location.lastData.longitude;
			}

			// The address request runs as its own coroutine, so location services are stopped
			// below without waiting for it.
			StartCoroutine(IELoadAddress(lat, lon));
		}

		Input.location.Stop();
	}

	public void LoadAddressAtCurrentLoc()
	{
		// Reads CurrentLoc.X as latitude and Y as longitude. It passes fireEvent false, so only
		// the label and recentLoadAddress change and no scene callbacks fire.
		StartCoroutine(IELoadAddress(MapSceneController.Instance.CurrentLoc.X, MapSceneController.Instance.CurrentLoc.Y, false));
	}
    IEnumerator IELoadAddress(float lat, float lon, bool fireEvent = true)
    {
    	// Invariant culture keeps a dot as the decimal separator; e.g. lat 35.68 and lon 139.76
    	// become the query value "139.76,35.68".
    	string longitude = lon.ToString(System.Globalization.CultureInfo.InvariantCulture);
		string latitude = lat.ToString(System.Globalization.CultureInfo.InvariantCulture);
    	var www = new WWW(string.Format(map_addname_link, MapSceneController.Key, longitude + "," + latitude));
    	yield return www;
		var result = www.text;
		
		string pattern = "\\\\u[0-9a-fA-F]{4}?";
		Regex rgx = new Regex(pattern);
		var matches = rgx.Matches(result);
		if (matches.Count > 0)
		{
			foreach (Match match in matches)
			{
				result = result.Replace(match.Value, this.ConvertUtf16FromCode(match.Value));
			}
		}
		Debug.Log("Text after convert from Utf16: " + result.Trim());
		// The body is read as a flat JSON object whose values are all strings, with status and
		// address keys.
		var jsonList = JsonMapper.ToObject<Dictionary<string,string>> (result.Trim());
		if (jsonList == null)
		{
			Debug.LogError("Could not transfer into json");
			yield break;
		}
		if (jsonList["status"].ToString() != "success" || string.IsNullOrEmpty(jsonList["address"].ToString()))
		{
			Debug.LogError("Status is failed or data is empty.");
			yield break;
		}
		var address = jsonList["address"].ToString();
		this.recentLoadAddress = address;
		string city = string.Empty;
		string detailAddress = string.Empty;
		// The city is the text up to and including the first 区; e.g. "A区B 1" gives city "A区" and
		// detail "B 1". A 区 at index 0 does not count as a split point.
		int indexOfKu = address.IndexOf("区");
		if (indexOfKu > 0)
		{
			city = address.Substring(0, indexOfKu+1).Trim();
			detailAddress = address.Substring(indexOfKu+1).Trim();
		}
		else
		{
			// Without a 区, the first two space-separated words form the city; e.g. "Tokyo Shibuya
			// 1-2" gives city "Tokyo Shibuya" and detail "1-2".
			var addressParts = address.Split(new char[] {' '});
			if (addressParts.Length > 1)
			{
				city = addressParts[0].Trim() + " " + addressParts[1].Trim();
			}
			else
			{
				city = addressParts[0].Trim();
			}
			
			detailAddress = address.Substring(city.Length).Trim();
		}
		if (_lblCityName != null) {
			_lblCityName.text = city;
		}

		// The position callback is raised before the address callback, and both fire only for
		// lookups started from GetLocation.
		if (fireEvent)
		{
			MapSceneController.Instance.OnGetLocationSuccess(lat, lon);
			MapSceneController.Instance.OnGetLocationInfoSuccess(city, detailAddress);
		}
    }

	private string ConvertUtf16FromCode(string code)
	{
		code = code.Replace("\\u", string.Empty);
		int codePoint = int.Parse(code,System.Globalization.NumberStyles.AllowHexSpecifier);
		return System.Char.ConvertFromUtf32(codePoint).ToString();
	}

    /// <summary>
    /// Awards collection items whose Name appears in the last loaded address. Each item's count is
    /// kept in PlayerPrefs under COLLECTION_NEKO plus its Id. The first hit shows a share popup,
    /// and every hit increments the count. The item named "complete" is awarded once, and only when
    /// every other item has a nonzero count after this pass.
    /// </summary>
    public void CheckSouvenir()
    {
        if (string.IsNullOrEmpty(this.recentLoadAddress))
        {
            return;
        }
        var listCollections = CollectionNeko.GetAll();
        if (listCollections.Count == 0)
        {
            return;
        }
        // Cleared by any ordinary item whose count is still zero; the "complete" item itself never
        // clears it.
        bool canCheckComplete = true;
        CollectionNekoData existData = null;
        foreach (var itemData in listCollections)
        {
            var complete = PlayerPrefs.GetInt(Global.Key.COLLECTION_NEKO + itemData.Id.ToString(), 0);
            if (itemData.Name == "complete")
            {
                existData = itemData;
            }
            else if (recentLoadAddress.Contains(itemData.Name))
            {
                if (complete == 0)
                {
                    PopUp.Share(itemData.ShareText, Global.SouvenirNekoSpriteNameById(itemData.Id));
                }
                
                complete++; //Add each if get
				PlayerPrefs.SetInt(Global.Key.COLLECTION_NEKO + itemData.Id.ToString(), complete);
                PlayerPrefs.Save();
				if (complete == 0)
				{
					canCheckComplete = false;
				}
            }
            else if (complete == 0)
            {
                canCheckComplete = false;
            }
        }
        //Check complete
        if (canCheckComplete && existData != null)
        {
            // The completion popup is gated on its own stored count, so it shows only once across
            // repeated calls.
            var complete = PlayerPrefs.GetInt(Global.Key.COLLECTION_NEKO + existData.Id.ToString(), 0);
            if (complete == 0)
            {
                PopUp.Share(existData.ShareText, Global.SouvenirNekoSpriteNameById(existData.Id));
				complete++;
				PlayerPrefs.SetInt(Global.Key.COLLECTION_NEKO + existData.Id.ToString(), complete);
                PlayerPrefs.Save();
            }
        }
    }

	public void GetMap()
	{
        StartCoroutine(LoadMap());
	}

	private IEnumerator LoadMap()
	{
		// The error flags are reset first so that each map load can report its own failure.
		MapSceneController.hasShownErrorPopup = false;
		MapSceneController.Instance.SetMapTransparent();
		if (string.IsNullOrEmpty(MapSceneController.Key))
		{
			Debug.LogError("Map access key is empty or null");
			MapSceneController.hasShownErrorPopup = true;
			PopUp.Notify(Global.L("TIME_OUT"), "img-error");
			yield break;
		}
		// Fever state chooses the map style; the logo is switched off in both cases.
		bool isFever = SelfMoveLogic.IsFeverNow();

		if (isFever) {
			MapSceneController.mapStyle = "rpg_pc";
			MapSceneController.brandLogo = "off";
		} else {
			MapSceneController.mapStyle = "antique_sp";
			MapSceneController.brandLogo = "off";
		}

		// Waits one frame at a time until the key loader finishes, so the tile request is built
		// with the final key.
		while (MapFanManager.StillLoadKey)
		{
			yield return 0;
		}
		// GetMapTileTexture clears noError on failure; the flag is read after the tile has been
		// loaded and saved.
		MapSceneController.noError = true;
		yield return StartCoroutine(GetMapTileTexture(MapSceneController.Instance.mapTileNear));
        SavePreviousMap(MapSceneController.Instance.mapTileNear, "MapMerge");
		MapSceneController.Instance.CheckMapLoadComplete();
		if (!MapSceneController.noError && !MapSceneController.hasShownErrorPopup)
		{
			MapSceneController.hasShownErrorPopup = true;
			PopUp.Notify(Global.L("TIME_OUT"), "img-error");
		}
	}

	/// <summary>
	/// Requests a 600x800 PNG at scale 17 centred on CurrentLoc, with Y as longitude and X as
	/// latitude, and assigns it to texture. Failures set MapSceneController.noError to false
	/// instead of throwing.
	/// </summary>
	public IEnumerator GetMapTileTexture (UITexture texture)
	{
		if (string.IsNullOrEmpty(MapSceneController.Key))
		{
			Debug.LogError("ERROR:key is empty");
			MapSceneController.noError = false;
			yield break;
		}
        string urlTexture = string.Format(map_texture_link, MapSceneController.Key, 600, 800, MapSceneController.Instance.CurrentLoc.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + MapSceneController.Instance.CurrentLoc.X.ToString(System.Globalization.CultureInfo.InvariantCulture), 17, "image/png", MapSceneController.mapStyle, MapSceneController.brandLogo, "ja");
        urlTexture = System.Uri.EscapeUriString(urlTexture);
        Debug.Log("Load Map Fan: " + urlTexture.Replace(MapSceneController.Key, "***"));
        if (string.IsNullOrEmpty(urlTexture))
		{
			MapSceneController.noError = false;
			yield break;
		}
		var wwwTexture = new WWW (urlTexture);
        yield return wwwTexture;
        // An error whose body is JSON with status "success" still falls through and uses the
        // downloaded texture; any other error result clears noError.
        if (!string.IsNullOrEmpty(wwwTexture.error))
        {
			if (!string.IsNullOrEmpty(wwwTexture.text)) {
				var jsonList = MiniJSON.Json.Deserialize(wwwTexture.text) as Dictionary<string, object>;
				if (jsonList == null) {
					MapSceneController.noError = false;
					yield break;
				}
				string status = (string)jsonList ["status"];
				if (status != "success") {
					MapSceneController.noError = false;
					yield break;
				}
			} else {
				MapSceneController.noError = false;
				yield break;
			}
        }
        if (texture != null) {
            texture.mainTexture = wwwTexture.texture;
        }
	}

    #region MAP
    /// <summary>
    /// Builds a 3x2 grid with SetPixels, whose origin is bottom-left. The bottom row is
    /// transparent, botMid, transparent, and the top row is topLeft, topMid, topRight. Offsets come
    /// from botMid's and the cached transparent tile's sizes; with 600x800 tiles the result is
    /// 1800x1600.
    /// </summary>
    private void MergeMap(Texture2D topLeft, Texture2D topMid, Texture2D topRight, Texture2D botMid, UITexture target, string fileName)
    {
        Texture2D merge = new Texture2D((botMid.width * 3), (botMid.height * 2), TextureFormat.ARGB32, false);

		if (transparent == null) {
			transparent = new Texture2D(botMid.width, botMid.height, TextureFormat.ARGB32, false);
            transColor = transparent.GetPixels();
			for (int i = 0; i < transColor.Length; i++) {
				transColor[i] = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			}
			transparent.SetPixels (transColor);
		}
			
        merge.SetPixels (0,0,transparent.width,transparent.height, transparent.GetPixels ());
        merge.SetPixels(transparent.width, 0, botMid.width, botMid.height, botMid.GetPixels());
		merge.SetPixels(transparent.width + botMid.width,0,transparent.width,transparent.height, transparent.GetPixels ());

        merge.SetPixels(0, transparent.height, topLeft.width, topLeft.height, topLeft.GetPixels());
		merge.SetPixels(transparent.width, transparent.height, topMid.width, topMid.height, topMid.GetPixels());
		merge.SetPixels(transparent.width + botMid.width, transparent.height, topRight.width, topRight.height, topRight.GetPixels());

		merge.anisoLevel = 1;
		merge.filterMode = FilterMode.Bilinear;
        merge.wrapMode = TextureWrapMode.Clamp;
        merge.Apply();

        if (target != null) {
            target.mainTexture = merge;
        }

        // Outside fever time, the merged image is written as a PNG under persistentDataPath with
        // the given file name, replacing any earlier file.
        if (!SelfMoveLogic.IsFeverNow ())
        {
			byte[] png = merge.EncodeToPNG();
			File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, png);
		}
    }
		
	/// <summary>
	/// Applies MergeMap's save rule to the texture already on target; LoadMap uses it to store the
	/// near tile as "MapMerge".
	/// </summary>
	private void SavePreviousMap(UITexture target, string fileName)

    {
		if (target == null || string.IsNullOrEmpty (fileName)) {
			return;
		}
        if (!SelfMoveLogic.IsFeverNow ())
        {
			byte[] png = ((Texture2D)target.mainTexture).EncodeToPNG();
			File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, png);
		}
	}
    #endregion
}

/*
 * Creates the shared mercator projection and starts fetching the map access key, with a
 * three-second timer racing the fetch. StillLoadKey is true while the fetch is running and becomes
 * false when either the fetch ends or the timer expires, whichever comes first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using incrementp.MapFan.Utilities;


public class MapFanManager : MonoBehaviour
{
	/*****************************************************/
	// Properties
	/*****************************************************/
	static private bool stillLoadKey = false;

	public static bool StillLoadKey
	{
		get{
			return stillLoadKey;
		}
	}

	/*****************************************************/
	// Unity methods
	/*****************************************************/
	void Awake()
	{
		// init GlobalMercator
		MapSceneController.globalMercator = new GlobalMercator();
		// timeout 3 seconds
		StartCoroutine(SetTimeOut(3.0f));
		// GetMapKey sets the flag during this call, before its first yield.
		StartCoroutine(GetMapKey());
	}
	
	
	IEnumerator GetMapKey()
	{
		stillLoadKey = true;
		yield return StartCoroutine(MapSceneController.GetAccessKey());
		if(stillLoadKey) stillLoadKey = false;
	}

	
	IEnumerator SetTimeOut(float time)
	{
		yield return new WaitForSeconds(time);
		// Clears the flag after three seconds even if the key request is still running.
		stillLoadKey = false;
	}
	
	void Update()
	{
	}

}

/*
 * Exposes one shared SelfSetting that is loaded from PlayerPrefs JSON when the class is first used
 * and written back by Save. An empty stored string keeps the defaults.
 */
using System;
using UnityEngine;

public class SelfSettingLogic
{
	private const string KEY_SETTING_DATA = "setting_data";

	private static SelfSetting m_Setting = new SelfSetting();

	public static SelfSetting Setting
	{
		get
		{
			return SelfSettingLogic.m_Setting;
		}
	}

	static SelfSettingLogic()
	{
		string json = PlayerPrefs.GetString(KEY_SETTING_DATA);
		if (!string.IsNullOrEmpty(json))
		{
			SelfSettingLogic.m_Setting.FromDict(MiniJsonExtension.dictionaryFromJson(json));
		}
	}

	public static bool IsPush()
	{
		return SelfSettingLogic.m_Setting.IsPush;
	}

	/// <summary>
	/// The argument means off, so SetPush(true) sets IsPush to false.
	/// </summary>
	public static void SetPush(bool isOff)
	{
		SelfSettingLogic.m_Setting.IsPush = !isOff;
	}

	public static bool IsGotBonus(string id)
	{
		return SelfSettingLogic.m_Setting.GotBonuses.Contains(id);
	}

	/// <summary>
	/// Each id pays only once. The gem amount from Recommend is granted, the id is recorded, and
	/// then the game is saved; a repeated id returns GOT_RECOMMEND_BONUS_ALREADY and changes
	/// nothing.
	/// </summary>
	public static DataError GetBonus(string id)
	{
		if (SelfSettingLogic.m_Setting.GotBonuses.Contains(id))
		{
			return DataError.GOT_RECOMMEND_BONUS_ALREADY;
		}
		SelfCommonLogic.UpdateGem(Recommend.GetDataById(id).Gem);
		SelfSettingLogic.m_Setting.GotBonuses.Add(id);
		GameManager.Instance.Save();
		return DataError.NO_ERROR;
	}

	public static void Save()
	{
		PlayerPrefs.SetString(KEY_SETTING_DATA, MiniJSON.Json.Serialize(SelfSettingLogic.m_Setting.ToDict()));
	}
}

/*
 * Keeps one persistent sound object that plays sound effects and background music through
 * SoundTools. Each clip is loaded from Resources by name on first use and cached in audioDict.
 * Muting has two layers: BGM and SE flags stored in PlayerPrefs, plus a static device mute flag.
 * currentBGM keeps the requested track even while muted, so unmuting can start it again, and
 * onSoundMute reports changes to the BGM mute.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	private const string KEY_SOUND_MUTE_BGM = "sound_mute_bgm";
	private const string KEY_SOUND_MUTE_SE = "sound_mute_se";

	Dictionary<string, AudioClip> audioDict;
	static bool isMuteDevice = false;
	static string currentBGM;

	static SoundManager m_Instance = null;

	/// <summary>
	/// If no instance exists, creates one on a persistent GameObject; AddComponent runs Awake at
	/// once, which registers the new component.
	/// </summary>
	public static SoundManager Instance {
		get {
			if(m_Instance == null) {
				m_Instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
				
				if(m_Instance == null) {
					GameObject ga = new GameObject("SoundManager");
					DontDestroyOnLoad(ga);
					m_Instance = ga.AddComponent<SoundManager>();
				}
			}
			return m_Instance;
		}
	}

	public delegate void onSoundMuteDelegate (bool isMute);
	public onSoundMuteDelegate onSoundMute;

	/// <summary>
	/// The first instance sets up pitch, sample rate, a listener and the cache; any later one
	/// destroys its own GameObject.
	/// </summary>
	void Awake() {
		if (m_Instance == null)
		{
			m_Instance = this;
			SoundTools.Pitch = 1.0f;
			DontDestroyOnLoad(gameObject);

			AudioSettings.outputSampleRate = 44100;
			gameObject.AddComponent<AudioListener>();
			
			audioDict = new Dictionary<string, AudioClip>();

			Init ();
		} else {
			Destroy(this.gameObject);
		}
	}

	void OnEnable() {
		if (m_Instance == null)
		{
			m_Instance = this;
		}
	}
	
	void OnDestroy() {
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// Muted sound effects return before loading. A missing resource is cached as null, so it is
	/// not looked up again.
	/// </summary>
	public void PlaySE(string name, float volume = 1.0f) {
		if (isMuteDevice || IsMuteSE()) return;

		if (!audioDict.ContainsKey(name)) {
			audioDict.Add(name, Resources.Load(name) as AudioClip);
		}
		SoundTools.PlaySound(audioDict[name], volume);
	}

	public void PlayBGM(string name, bool isLoop=true) {
		// String.Compare treats two nulls as equal, and null as different from any name, so the
		// first call plays. Asking again for the current name returns early, even after a mute,
		// which is why unmute paths clear currentBGM first. The name is recorded before the mute
		// check, so a muted request is remembered.
		if (String.Compare(currentBGM, name) == 0) return;
		currentBGM = name;
		if (isMuteDevice || IsMuteBGM()) return ;

		if (!audioDict.ContainsKey(name)) {
			audioDict.Add(name, Resources.Load(name) as AudioClip);
		}
		SoundTools.PlayBGM(audioDict[name], isLoop);
	}

	/// <summary>
	/// Unlike PlayBGM there is no same-name check: the song restarts every time and does not loop.
	/// </summary>
	public void PlaySong(string name) {
		currentBGM = name;
		if (isMuteDevice || IsMuteBGM()) return ;
		
		if (!audioDict.ContainsKey(name)) {
			audioDict.Add(name, Resources.Load(name) as AudioClip);
		}
		SoundTools.PlayBGM(audioDict[name], false);
	}

	/// <summary>
	/// Expects currentBGM to name a clip that PlayBGM or PlaySong has already cached; StopBGM
	/// leaves it null.
	/// </summary>
	public void PlayCurrentBGM(bool isLoop=true) {
		if (isMuteDevice || IsMuteBGM()) return ;
		
		SoundTools.PlayBGM(audioDict[currentBGM], isLoop);
	}

	/// <summary>
	/// The three getters share the lazy cache and read the clip's length in seconds, its sample
	/// count and its frequency.
	/// </summary>
	public float GetLength(string name) {
		if (!audioDict.ContainsKey(name)) {
			AudioClip clip = Resources.Load(name) as AudioClip; 
			audioDict.Add(name, clip);
		}

		return audioDict[name].length;
	}

	public int GetLengthSample(string name) {
		if (!audioDict.ContainsKey(name)) {
			AudioClip clip = Resources.Load(name) as AudioClip; 
			audioDict.Add(name, clip);
		}

		return audioDict[name].samples;
	}

	public int GetRate(string name) {
		if (!audioDict.ContainsKey(name)) {
			AudioClip clip = Resources.Load(name) as AudioClip; 
			audioDict.Add(name, clip);
		}

		return audioDict[name].frequency;
	}

	/// <summary>
	/// Clearing the name stops unmute from restarting it and lets the same name be played again.
	/// </summary>
	public void StopBGM() {
		currentBGM = null;
		SoundTools.StopBGM();
	}

	public void Pause() {
		SoundTools.PauseBGM ();
	}
	
	public void Resume() {
		SoundTools.ResumeBGM ();
	}

	protected void OnMute() {
		if (isMuteDevice) return;

		isMuteDevice = true;
		// Stops the source only: currentBGM stays set, so unmuting can start it again.
		SoundTools.StopBGM();
	}

	protected void OnUnmute() {
		if (!isMuteDevice) return;

		isMuteDevice = false;
		if (!string.IsNullOrEmpty (currentBGM)) {
			// Cleared first, as in SetUnmuteBGM, or PlayBGM's same-name check would not play it.
			string bgm = currentBGM;
			currentBGM = null;
			PlayBGM (bgm, true);
		}
	}

	/// <summary>
	/// Saves the flag at once and pauses rather than stops the source; unmuting restarts the track
	/// from the beginning through PlayBGM.
	/// </summary>
	public void SetMuteBGM() {
		if (IsMuteBGM()) return;
		
		PlayerPrefs.SetInt(KEY_SOUND_MUTE_BGM, 1);
		PlayerPrefs.Save();

		SoundTools.PauseBGM ();
		OnSoundMute (true);
	}
	
	public void SetUnmuteBGM() {
		if (!IsMuteBGM()) return;

		PlayerPrefs.SetInt(KEY_SOUND_MUTE_BGM, 0);
		PlayerPrefs.Save();

		if (!string.IsNullOrEmpty (currentBGM)) {
			string bgm = currentBGM;
			currentBGM = null;
			PlayBGM (bgm, true);
		}
		OnSoundMute (false);
	}

	/// <summary>
	/// Only saved here; PlaySE reads the flag on every call.
	/// </summary>
	public void SetMuteSE() {
		PlayerPrefs.SetInt (KEY_SOUND_MUTE_SE, 1);
		PlayerPrefs.Save ();
	}

	public void SetUnmuteSE() {
		PlayerPrefs.SetInt (KEY_SOUND_MUTE_SE, 0);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// A missing key reads as 0, so sound is on by default, and any non-zero value counts as muted.
	/// </summary>
	bool IsMute(string key) {
		int mute = PlayerPrefs.GetInt (key, 0);
		return (mute == 0 ? false : true);
	}

	public bool IsMuteBGM () {
		return IsMute (KEY_SOUND_MUTE_BGM);
	}

	public bool IsMuteSE () {
		return IsMute (KEY_SOUND_MUTE_SE);
	}

	public AudioSource Source {
		get {
			return SoundTools.Source;
		}
	}

	/// <summary>
	/// Reports a BGM mute saved from an earlier session to onSoundMute.
	/// </summary>
	void Init () {
		if (IsMuteBGM ()) {
			OnSoundMute (true);
		}
	}

	void OnSoundMute (bool isMute) {
		if (onSoundMute != null) onSoundMute (isMute);
	}
}

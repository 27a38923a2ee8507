using UnityEngine;

/// <summary>
/// SoundManager's outlet. One hidden AudioSource holds the BGM (clip, loop, pitch, playing);
/// effects are one-shot and leave nothing behind.
/// </summary>
public static class SoundTools
{
	private static AudioSource m_Source;
	private static float m_Pitch = 1.0f;

	public static AudioSource Source
	{
		get
		{
			if (m_Source == null)
			{
				GameObject go = new GameObject("SoundTools");
				Object.DontDestroyOnLoad(go);
				m_Source = go.AddComponent<AudioSource>();
				m_Source.pitch = m_Pitch;
			}
			return m_Source;
		}
	}

	public static float Pitch
	{
		get { return m_Pitch; }
		set
		{
			m_Pitch = value;
			Source.pitch = value;
		}
	}

	public static void PlaySound(AudioClip clip, float volume)
	{
	}

	public static void PlayBGM(AudioClip clip, bool isLoop)
	{
		AudioSource source = Source;
		source.Stop();
		source.clip = clip;
		source.loop = isLoop;
		source.Play();
	}

	public static void StopBGM()
	{
		Source.Stop();
	}

	public static void PauseBGM()
	{
		Source.Pause();
	}

	/// <summary>
	/// Play continues a paused clip from where it stopped.
	/// </summary>
	public static void ResumeBGM()
	{
		Source.Play();
	}
}

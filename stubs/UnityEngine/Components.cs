// Stand-in for the Unity engine (UnityEngine): built-in components (Animation, Animator, audio, Camera, colliders, Renderer). They hold their state and play or draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

	public sealed class AnimationState
	{
		public string name { get; internal set; }
		public float time { get; set; }
	}

	public sealed class Animation : Behaviour
	{
		Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public AnimationCullingType cullingType { get; set; }
		public string playing { get; private set; }

		public AnimationState this[string name]
		{
			get
			{
				if (!m_States.TryGetValue(name ?? "", out var s)) m_States[name ?? ""] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool Play() => Play(clip != null ? clip.name : "");
		/// <summary>
		/// Always returns true, even for a name with no clip, where Unity returns false; the named
		/// state is created on demand.
		/// </summary>
		public bool Play(string animation) { playing = animation; this[animation].time = 0; return true; }
		public void Stop() => playing = null;
		public void AddClip(AnimationClip clip, string newName) => _ = this[newName];
	}

	public sealed class Animator : Behaviour
	{
		public float speed { get; set; } = 1;
		public string state { get; private set; }
		public string trigger { get; private set; }
		public void Play(string stateName) => state = stateName;
		public void SetTrigger(string name) => trigger = name;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;
	}

	public static class AudioSettings
	{
		public static int outputSampleRate { get; set; } = 44100;
	}

	public sealed class Camera : Behaviour
	{
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		/// <summary>
		/// Returns the position unchanged, with no projection through the camera as in Unity.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
	}

	public class Collider : Behaviour { }

	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Renderer : Behaviour
	{
		public Material sharedMaterial { get; set; } = new Material();
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}
}

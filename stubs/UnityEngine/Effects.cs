// Stand-in for the Unity engine: audio and particles as plain state (flags and settings; nothing plays or emits).
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, even for a non-looping clip, while in Unity it turns
		/// false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		/// <summary>
		/// The delay is ignored here; Unity starts playback after delay seconds.
		/// </summary>
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float gravityModifier { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { Each(withChildren, true); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Each(withChildren, false); }

		void Each(bool withChildren, bool playing)
		{
			if (!withChildren) { isPlaying = playing; return; }
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps.isPlaying = playing;
		}
	}

	public class ParticleSystemRenderer : Renderer { }

	// Legacy particles.
	public class ParticleEmitter : Component
	{
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public Vector3 worldVelocity { get; set; }
		public Vector3 localVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }
	}

	public class ParticleAnimator : Component
	{
		public Vector3 force { get; set; }
		public Vector3 rndForce { get; set; }
	}
}

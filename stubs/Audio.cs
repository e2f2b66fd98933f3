// Stand-in for the engine's audio (AudioClip, AudioSource, AudioRolloffMode): state kept, plays recorded as "sound" lines.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Length here is a plain field, 1 second unless given, not the clip's real duration as in
		/// Unity.
		/// </summary>
		public float length = 1f;
		public AudioClip() { }
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		bool playing;
		float endsAt;

		public bool isPlaying
		{
			get
			{
				if (playing && ((!loop && Time.realtimeSinceStartup >= endsAt) || !isActiveAndEnabled)) playing = false;
				return playing;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			endsAt = Time.realtimeSinceStartup + clip.length;
			Record("play", clip);
		}

		public void Stop()
		{
			if (isPlaying) Record("stop", clip);
			playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) Record("oneshot", clip);
		}

		void Record(string op, AudioClip c)
		{
			Engine.Emit("sound", "op", op, "clip", c != null ? c.name : "", "obj", gameObject != null ? gameObject.name : "", "vol", volume, "loop", op == "play" && loop ? 1 : 0);
		}
	}
}

// Stand-in for Unity's UnityEngine AudioClip and AudioSource: no sound output; every play prints "[audio] CLIPNAME".
namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; private set; }

		internal AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		float _volume = 1f;
		public float volume {
			get { return _volume; }
			set { _volume = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}

		// Seconds played up to startedAt, and whether the clock runs from startedAt (Play until Stop/Pause).
		float position;
		float startedAt;
		bool playing;

		float elapsed {
			get { return position + (playing ? Time.time - startedAt : 0f); }
		}

		public float time {
			get {
				float len = clip != null ? clip.length : 0f;
				float t = elapsed;
				if (loop && len > 0f) return t % len;
				return t < len ? t : 0f;
			}
			set {
				position = value;
				startedAt = Time.time;
			}
		}

		public bool isPlaying {
			get { return playing && enabled && gameObject.activeInHierarchy && clip != null && (loop || elapsed < clip.length); }
		}

		// Restarts a playing (or finished) clip; resumes a paused one; a stopped one starts at time.
		public void Play() {
			if (playing) position = 0f;
			playing = true;
			startedAt = Time.time;
			announce(clip);
		}

		public void Stop() {
			playing = false;
			position = 0f;
		}

		public void Pause() {
			position = time;
			playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
			announce(clip);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) {
			announce(clip);
		}

		static void announce(AudioClip clip) {
			if (clip != null) Engine.Print("[audio] " + clip.name);
		}
	}
}

/*
 * Singleton sound player with two channels. The first plays one priority-ranked sequence of clips
 * on two alternating AudioSources. The second handles eReduceVolume overlay clips, each on its own
 * child AudioSource. playSound starts a sequence only when none is playing or the new one has
 * strictly higher priority. Update then advances clip by clip as each clip's length plus its gap
 * runs out. Static helpers load clips by code and pass them to playSound.
 */
using UnityEngine;
using System.Collections.Generic;

public class UtilSound : MonoBehaviour {
	
	/// <summary>
	/// Seconds left before Update moves to the next clip of the sequence.
	/// </summary>
	private float _timeNextSound = 0;
	private int _numCurrentClip = 0;
	private GameSound _soundPlaying = null;
	private AudioSource aSource;
	private List<GameObject> reduceVolumeSounds;

	public class GameSound {
		public SoundPriority prioridad;
		public AudioClip[] clips;
		/// <summary>
		/// Gaps in seconds after each clip except the last, so this array has one fewer entry than
		/// clips.
		/// </summary>
		public float[] soundOffset;
		public float volume;

		public GameSound(AudioClip clip, SoundPriority prioridad, float volume = 1) {
			this.clips = new AudioClip[]{clip};
			this.prioridad = prioridad;
			// With a single clip this is an empty array.
			this.soundOffset = new float[clips.Length - 1];
			this.volume = volume;
		}

		public GameSound(AudioClip[] clips, SoundPriority prioridad, float volume = 1) {
			this.clips = clips;
			this.prioridad = prioridad;
			this.soundOffset = new float[clips.Length - 1];
			this.volume = volume;
		}

		public GameSound(AudioClip[] clips, SoundPriority prioridad, float[] soundOffset, float volume = 1) {
			this.clips = clips;
			this.prioridad = prioridad;
			this.soundOffset = soundOffset;
			this.volume = volume;
		}

		/// <summary>
		/// Total duration of clips plus gaps; clips of 2 s and 3 s with a 0.5 s gap give 5.5 s.
		/// </summary>
		public float length {
			get {
				float sum = 0;
				for (int i = 0; i < clips.Length; i++)
					sum += clips[i].length;
				for (int i = 0; i < soundOffset.Length; i++)
					sum += soundOffset[i];
				return sum;
			}
		}
	}


	public static UtilSound instance { get; set; }

	AudioSource audio2;
	AudioSource currentAudio {
		get {
			// Even clip indices play on the component's audio source and odd ones on audio2, so
			// consecutive clips alternate sources.
			return _numCurrentClip % 2 == 0 ? audio : audio2;
		}
	}
	
	void Awake() {
		if (instance == null) {
			instance = this;
			_soundPlaying = null;
			audio2 = GetComponentInChildren<AudioSource>();
			reduceVolumeSounds = new List<GameObject>();
		}
		else
			Destroy(this);
	}


	void Update() {
		if (_soundPlaying == null)
			return;

		_timeNextSound -= Time.deltaTime;
		if (_timeNextSound > 0)
			return;

		++_numCurrentClip;
		// Advances only when the next slot exists and holds a clip, adding the gap except after
		// the last clip. Reaching the end or a missing clip stops both sources and frees the
		// channel.
		if (_soundPlaying.clips.Length > _numCurrentClip && _soundPlaying.clips[_numCurrentClip]) {
			currentAudio.clip = _soundPlaying.clips[_numCurrentClip];
			_timeNextSound = currentAudio.clip.length + (_soundPlaying.clips.Length == _numCurrentClip + 1 ? 0 : _soundPlaying.soundOffset[_numCurrentClip]);
			currentAudio.Play();
		}
		else {
			audio.Stop();
			audio2.Stop();
			_soundPlaying = null;
		}
	}

	public void stopSound() {
		if (audio2 == null)
			return;
		audio2.Stop();
	}

	public void playInmediateSound(AudioClip clip) {
		AudioSource.PlayClipAtPoint(clip, new Vector3(0,0,0));
	}

	public bool playSound(AudioClip clip, SoundPriority prioridad) {
		return this.playSound(new GameSound(new AudioClip[]{clip}, prioridad, 1.0f));
	}

	public bool playSound(AudioClip clip, int prioridad) {
		if(clip == null)
		{
			return false;
		}
		return this.playSound(new GameSound(new AudioClip[]{clip}, (SoundPriority) prioridad, 1.0f));
	}

	public bool playSound(GameSound gameSound) {
		// Overlay clips skip the priority check. Each gets a new child object with its own
		// AudioSource, plays at 0.4 times its volume if a sequence is running, and the call
		// returns true.
		if (gameSound.prioridad == SoundPriority.eReduceVolume) {
			GameObject aux = new GameObject();
			aux.transform.parent = transform;
			this.aSource = aux.AddComponent<AudioSource>();
			aSource.clip = gameSound.clips[0];
			aSource.volume = gameSound.volume;
			aSource.Play();
			this.reduceVolumeSounds.Add(aux);
			if(_soundPlaying != null)
				aSource.volume = gameSound.volume * 0.4f;
			return true;
		}
		// When no sequence is playing, finished overlays are destroyed and still-playing ones are
		// multiplied by 0.4 in volume. The list then keeps only those still playing.
		if (_soundPlaying == null) {
			foreach (var soundObject in this.reduceVolumeSounds) {
				if (!soundObject.audio.isPlaying)
					Destroy(soundObject);
				else
					soundObject.audio.volume *= 0.4f;
			}
			this.reduceVolumeSounds = reduceVolumeSounds.FindAll(x => x.audio.isPlaying);
		}

		// Equal priority never interrupts; only a strictly higher priority replaces the current
		// sequence.
		if (_soundPlaying != null && _soundPlaying.prioridad >= gameSound.prioridad)
			return false;
		
		_soundPlaying = gameSound;
		_numCurrentClip = 0;
		currentAudio.clip = gameSound.clips[_numCurrentClip];
		if (!currentAudio.clip)
			return false;

		_timeNextSound = currentAudio.clip.length;

		if (gameSound.clips.Length > 1)
			_timeNextSound += gameSound.soundOffset[0];

		// Only the first clip's source gets the sequence volume; later clips play at whatever
		// volume their source already has.
		currentAudio.volume = _soundPlaying.volume;
		currentAudio.Play();
		return true;
	}

	void OnDestroy(){
		if (instance == this)
			instance = null;
	}



	/// <summary>
	/// The loaded clip is returned even if playSound rejected it for priority, so the return value
	/// does not show whether it played.
	/// </summary>
	public static AudioClip PlayVoice(string voiceCode,int priority = 0){
		if(voiceCode == null){
			Debug.LogWarning("Voice code is null");
			return null;
		}
		AudioClip clip = Voices.loadVoice(voiceCode);
		UtilSound.instance.playSound(clip,priority);
		return clip;
	}
	public static AudioClip PlaySound(string soundCode){
		if(soundCode == null){
			Debug.LogWarning("Sound Code is null");
			return null;
		}
		AudioClip clip = Resources.Load<AudioClip>(soundCode);
		// Sound effects always go to the overlay channel, so they never block or replace a voice
		// sequence.
		UtilSound.instance.playSound(clip,SoundPriority.eReduceVolume);
		return clip;
	}
	public static float PlayVoiceLenght(string voiceCode,int priority){
		if(voiceCode == null){
			Debug.LogWarning("Voice Code is null");
			return 0f;
		}
		AudioClip clip = Voices.loadVoice(voiceCode);
		UtilSound.instance.playSound(clip, priority);
		// Returns the clip's length whether or not it played, or 0 when loading gave no clip.
		return clip ? clip.length : 0f;
	}
	public static float PlaySoundLenght(string soundCode){
		if(soundCode == null){
			Debug.LogWarning("Sound Code is null");
			return 0f;
		}
		AudioClip clip = Resources.Load<AudioClip>(soundCode);
		UtilSound.instance.playSound(clip,SoundPriority.eReduceVolume);
		return clip ? clip.length : 0f;
	}
}

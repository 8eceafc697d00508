/*
 * Plays clips loaded by resource path. It lowers this object's source to 0.4 volume while the
 * UtilSound instance's source is playing.
 */
using UnityEngine;

public class SoundEvent : MonoBehaviour {
	Animator animator;
	int stateHash;

	void Awake() {
		animator = GetComponent<Animator>();
		// The play methods use the audio property, so Awake adds an AudioSource only when none
		// exists.
		if(GetComponent<AudioSource>() != null) {
			return;
		}
		gameObject.AddComponent<AudioSource>();
	}

	void playSoundString(string clipPath) {
		if(UtilSound.instance) {
			UtilSound.instance.playSound(Util.loadClip(clipPath), SoundPriority.eReduceVolume);
			
		} else {
			audio.PlayOneShot(Util.loadClip(clipPath));
		}
	}

	void playSoundStringInAnimation(string clipPath){
		audio.clip = Util.loadClip(clipPath);
		audio.time = 0;
		audio.Play();

		// Stores the current layer-0 state so Update can pause this clip once the animator moves
		// to another state.
		stateHash = animator.GetCurrentAnimatorStateInfo(0).nameHash;

		if(UtilSound.instance && UtilSound.instance.audio.isPlaying) {
			audio.volume = 0.4f;
		} else {
			audio.volume = 1.0f;
		}
	}

	void Update() {
		// Zero means no clip is tied to an animator state.
		if(stateHash == 0) {
			return;
		}
		if(stateHash == animator.GetCurrentAnimatorStateInfo(0).nameHash) {
			return;
		}
		if(!audio.isPlaying) {
			return;
		}
		if(UtilSound.instance) {
			audio.volume = (UtilSound.instance.audio.isPlaying) ? 0.4f : 1.0f;
		}
		audio.Pause();
		stateHash = 0;
	}

	void OnDisable() {
		audio.Pause();
	}
}

/*
 * Runs the title screen. Awake loads the music setting, and a fixed timer makes the logo shake
 * every 0.2 seconds. Every tenth shake drops a random element sprite at a random point between p1
 * and p2. Back quits the app. playButton plays a sound and starts a transition whose callback
 * loads the Menu scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IntroController : MonoBehaviour {

	private const float TIME_AUTOMATIC_SHAKE = 0.2f;

	public Oscillate logoOscillate;
	public Transform p1;
	public Transform p2;

	public Text textForParents;

	private float _nextAutomaticShake;
	private int _numShakes;

	void Awake() {
		_nextAutomaticShake = Time.time + TIME_AUTOMATIC_SHAKE;
		// GetInt returns 0 for a missing key, so music starts enabled unless "MUSIC_DISABLED" is
		// nonzero.
		Conf.MUSIC_ENABLED = PlayerPrefs.GetInt("MUSIC_DISABLED") == 0;
	}

	void Start () {
		Physics2D.gravity = new Vector2(0f, -9.8f);
		languageChanged();
	}

	void Update() {
		if(Common.clickBackButton()) {
			Application.Quit();
			return;
		}

		if(Time.time > _nextAutomaticShake) {
			shake();
			// Advancing by the step keeps a steady cadence. Only one shake runs per frame, even
			// after a long frame.
			_nextAutomaticShake += TIME_AUTOMATIC_SHAKE;
		}
	}
	 
	private void playButton() {
		AudioClip clip = Resources.Load<AudioClip>("General/IN");
		AudioSource.PlayClipAtPoint(clip, Vector3.zero);
		TransitionScreen.instance.appearTransition(loadMenuScene, true);
		Flurry.logEvent("ClickPlay");
	}

	private void loadMenuScene() {
		Application.LoadLevel("Menu");
	}

	private void shake() {
		float sign = logoOscillate.getVelocity() > 0? 1f : -1f;
		// Pushes the logo in the direction it is already moving, and only while it is inside its
		// angle limit.
		if(Mathf.Abs(logoOscillate.angle) < Mathf.Abs(logoOscillate.maxAngle)) {
			logoOscillate.force(sign * 12f);
		}
		_numShakes++;
		// With a 0.2 s interval, a new element falls about every 2 seconds.
		if(_numShakes % 10 == 0) {
			createElement();
		}
	}

	private void createElement() {
		GameObject go = Resources.Load<GameObject>("ShakeIt/Intro/ShakeItDropObject");
		go = (GameObject)Instantiate(go);

		go.GetComponent<SpriteRenderer>().sprite = ShakeItElements.instance.getRandomElementSprite();

		float percentage = UnityEngine.Random.Range(0f, 1f);
		// Linear interpolation along the p1–p2 segment: a percentage of 0.5 gives the midpoint.
		// The prefab's own z is kept.
		float xPos = p1.transform.position.x + (p2.transform.position.x - p1.transform.position.x) * percentage;
		float yPos = p1.transform.position.y + (p2.transform.position.y - p1.transform.position.y) * percentage;
		go.transform.position = new Vector3(xPos, yPos, go.transform.position.z);
	}

	private void languageChanged() {
	   textForParents.text = Lang.getText("forParents");
	}
}

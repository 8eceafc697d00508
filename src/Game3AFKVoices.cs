/*
 * Plays reminder voices while the player is idle. While counting, Update adds frame time and
 * resets it whenever the mouse is held. When the time passes the current state's delay, the voice
 * plays, the state advances and counting restarts after the clip. The state is shared through
 * static fields and the single instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game3AFKVoices : MonoBehaviour {
	private enum StateAFK{
		one = 1, two = 2, three = 3, four = 4, five = 5, six = 6
	}

	private static	bool			interacted = false;
	
	private static	Game3AFKVoices	instance = null;

	private StateAFK				currentAFK = StateAFK.one;
	public	static bool				counting = false;
	private static float			currentTime = 0;
	/// <summary>
	/// Idle seconds allowed in each state before its voice plays. For example, 3 seconds without a
	/// press in state one plays the first reminder.
	/// </summary>
	private Dictionary<StateAFK, float>	delay = new Dictionary<StateAFK, float> () {
		{StateAFK.one, 3},
		{StateAFK.two, 8},
		{StateAFK.three, 10},
		{StateAFK.four, 6},
		{StateAFK.five, 8},
		{StateAFK.six, 8},
		};

	void Awake () {
		instance = this;
	}
	
	public void Update () {
		if (!counting) {
				return;
		}
		countTime ();
		checkTimeAFK ();
		checkEvents ();
	}

	public static void startCounting () {
		resetCounter();
		resetInteracted();
		counting = true;
	}

	public static void stopCounting () {
		counting = false;
		// The round ends: a reminder's pending restart is dropped and the next round starts at one.
		instance.StopAllCoroutines ();
		instance.currentAFK = StateAFK.one;
	}

	private static void resetCounter(){
		currentTime = 0;
	}

	private void countTime(){
		currentTime += Time.deltaTime;
	}

	private void checkTimeAFK(){
		float time;
		delay.TryGetValue (currentAFK, out time);
		if (currentTime <= time) {
			return;
		}
		runAFK();
	}
	
	private void runAFK(){
		// Counting stops during playback so the reminder does not fire again. startCounting then
		// clears the timer and the interacted flag after length seconds.
		counting = false;
		float length = playAFK ();
		nextAFK ();
		StartCoroutine (Common.functionWithDelay (startCounting, length));
	}

	private float playAFK(){
		// A length of 10 is used when a case gives none, as in state two, whose call returns
		// nothing.
		float length = 10;
		switch(currentAFK){
		case StateAFK.one:
			length = UtilSound.PlayVoice ("71").length;
			break;
		case StateAFK.two:
			Game3Voices.animalVoiceWrapper();
			break;
		case StateAFK.three:
			length = Util.PlayGenderVoice(Game3Voices.instance.gender, "69b", "69").length;
			break;
		case StateAFK.four:
			length = UtilSound.PlayVoice("72").length;
			break;
		case StateAFK.five:
			length = Util.PlayGenderVoice(Game3Voices.instance.gender, "73b", "73").length;
			break;
		case StateAFK.six:
			length = Game3Voices.onlyOneLeft().length;
			break;
		}
		return length;
	}

	private void nextAFK(){
		// Before any interaction the states cycle one, two, three. After it, four and five
		// alternate, and five moves to six when one fruit is left. Six has no case here, so it
		// repeats.
		switch(currentAFK){
		case StateAFK.one:
			currentAFK = StateAFK.two;
			break;
		case StateAFK.two:
			currentAFK = StateAFK.three;
			break;
		case StateAFK.three:
			currentAFK = StateAFK.one;
			break;
		case StateAFK.four:
			currentAFK = StateAFK.five;
			break;
		case StateAFK.five:
			if(Game3Controller.instance.numFruits == 1){
				currentAFK = StateAFK.six;
			}
			else{
				currentAFK = StateAFK.four;
			}
			break;
		}
	}

	public static void resetInteracted(){
		interacted = false;
	}

	public static void checkInteracted(){
		// The first press in a counting period switches to the post-interaction cycle. Because
		// startCounting clears interacted, this happens again after each reminder.
		if (!interacted && counting) {
			instance.currentAFK = StateAFK.four;
			interacted = true;
		}
	}

	private void checkEvents(){
		if (Input.GetMouseButton (0)){
			checkInteracted ();
			resetCounter();
		}
	}

	void OnDestroy(){
		instance = null;
	}
}

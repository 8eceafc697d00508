/*
 * Plays spoken prompts when the player stays idle during a round. While counting is on, Update
 * adds frame time to a timer and compares it with the delay for the current prompt step. Holding
 * the mouse button or a touch resets the timer. When the timer passes the delay, counting stops,
 * the step's clip plays, and the step moves on in the cycle one, two, three, one. Counting starts
 * again once the clip has finished. The static methods act on the single instance set in Awake, so
 * they need a live component in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game2AFKVoices : MonoBehaviour 
{
	private enum StateAFK
	{
		one = 1,
		two = 2,
		three = 3,
		four = 4
	}
	private static Game2AFKVoices instance;

	private StateAFK currentAFK = StateAFK.one;
	public bool counting = false;
	private float currentTime;

	/// <summary>
	/// Idle limits in seconds for each step. Only three steps have an entry. For a step without
	/// one, TryGetValue leaves maxTime at 0.
	/// </summary>
	Dictionary<StateAFK, float> delay = new Dictionary<StateAFK, float>{
		{StateAFK.one,6f},
		{StateAFK.two,8f},
		{StateAFK.three,10f},
	};

	private void Awake() 
	{
		instance = this;	
	}

	public void Update()
	{
		if(counting)
		{
			countTime();
			checkTimeAFK();
			// This runs after the time check, so a press made in the same frame as the limit is
			// reached does not stop that prompt.
			checkEvents();
		}

	}

	public static void startCounting()
	{
		instance.resetCounter();
		instance.counting = true;
	}

	public static void stopCounting()
	{
		instance.counting = false;
	}

	private void resetCounter()
	{
		currentTime = 0;
	}

	private void countTime()
	{
		currentTime += Time.deltaTime;
	}

	private void checkTimeAFK()
	{
		float maxTime;
		delay.TryGetValue(currentAFK, out maxTime);

		// Example: in step one the prompt fires on the first frame where the idle time exceeds 6
		// s. Step two then needs more than 8 s of idle time.
		if(currentTime > maxTime) runAFK();
	}

	private void runAFK()
	{
		stopCounting();

		AudioClip clip = playAFK();
		nextAFK();

		// The counter restarts only after the prompt clip's full length, and startCounting resets
		// the timer to zero.
		StartCoroutine(Common.functionWithDelay(startCounting, clip.length));
	}


	private AudioClip playAFK()
	{
		AudioClip clip = null;
		switch(currentAFK)
		{
			case StateAFK.one:  clip = UtilSound.PlayVoice("35");
				break;
			case StateAFK.two:  clip = Game2Voices.instance.animalVoice();
				break;
			case StateAFK.three:  clip = UtilSound.PlayVoice("38");
				break;
		}

		return clip;
	}

	private void nextAFK()
	{
		switch(currentAFK)
		{
			case StateAFK.one:  currentAFK = StateAFK.two;
				break;
			case StateAFK.two:  currentAFK = StateAFK.three;
				break;
			case StateAFK.three:  currentAFK = StateAFK.one;
				break;
		}
	}

	public static void UpdateState()
	{
		// Sends the cycle back to the first prompt without touching the timer or the counting
		// flag.
		instance.currentAFK = StateAFK.one;
	}

	private void checkEvents()
	{
		if(Input.GetMouseButton(0)) resetCounter();
	}

	private void OnDestroy() 
	{
		instance = null;
	}
}

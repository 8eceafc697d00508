/*
 * Plays idle-reminder voices while the player does nothing. startCounting zeroes a timer that
 * Update advances. When the timer passes the current stage's delay of 6, 8, 10 or 12 seconds,
 * counting stops, the stage clip plays, the stage moves on cyclically, and counting restarts when
 * the clip ends. Any mouse press or hold resets both the timer and the stage. The static methods
 * go through the instance set in Awake, so they need a live component.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game4AFKVoices : MonoBehaviour 
{
		private static Game4AFKVoices instance;
		private enum StateAFK{one = 1,two = 2,three = 3,four = 4}
		private StateAFK currentAFK = StateAFK.one;
		public bool counting ;

		private float currentTime;
		private Dictionary<StateAFK,float> delay = new Dictionary <StateAFK,float> {{StateAFK.one,6},{StateAFK.two,8},{StateAFK.three,10},{StateAFK.four,12}};

		private void Awake()
		{
				instance = this;
		}

		public void Update ()
		{
				if (counting) 
				{
						countTime ();
						checkTimeAFK ();
						checkEvents ();
				}
		}
	
		public static void startCounting()
		{
				instance.resetCounter ();
				instance.counting = true;
		}

		public static void stopCount()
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
				float delayTime;
				// Every stage has a delay entry; a missing one would leave delayTime at 0 and fire
				// at once.
				delay.TryGetValue (currentAFK, out delayTime);
				if(currentTime > delayTime)
				{
						runAFK ();
				}
		}

		private void runAFK ()
		{
				stopCount ();
				AudioClip clip =playAFK();
				nextAFK();
				// If no clip comes back, counting resumes after 1 second instead of the clip
				// length.
				float clipDuration = clip ? clip.length : 1f;
				StartCoroutine(Common.functionWithDelay(new SimpleFunction(startCounting), clipDuration));
		}

		private AudioClip playAFK()
		{
				AudioClip clip = null ;
				switch (currentAFK) 
				{
					case StateAFK.one:
							clip = Game4Voices.Animals(0);
							break;
					case StateAFK.two:
							clip = UtilSound.PlayVoice("10", 0 );
							break;
					case StateAFK.three:
							// Stage three names the side where the correct parent stands.
							clip = UtilSound.PlayVoice(Game4Controller.instance.correctIsRight ? "11" : "12", 0 );
							break;
					case StateAFK.four:
							clip = Game4Voices.PlayVoiceAnimal(0);
							break;
				}
				return clip;
		}

		private void nextAFK()
		{
				switch (currentAFK) 
				{
					case StateAFK.one:
							currentAFK = StateAFK.two;
							break;
					case StateAFK.two:
							currentAFK = StateAFK.three;
							break;
					case StateAFK.three:
							currentAFK = StateAFK.four;
							break;
					case StateAFK.four:
							currentAFK = StateAFK.one;
							break;
				}
		}

		public static void ResetAFK()
		{
				instance.currentAFK = StateAFK.one;
		}

		private void checkEvents()
		{
				// GetMouseButton already covers the press frame. Holding the button keeps
				// resetting the timer, so no reminder fires while the player touches the screen.
				if(Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
				{
						resetCounter ();
						ResetAFK ();
				}
		}

		private void OnDestroy()
		{
			instance = null;
		}
}

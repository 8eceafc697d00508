/*
 * Runs one session of the instrument-choosing game. A state table maps `playing` and `wait` to
 * methods that `Update` calls each frame. Each round places the correct instrument and a decoy on
 * random sides. A correct take in `tryTakeInstrument` switches to `wait` for `TIME_CHANGE_STATE`
 * seconds, and `waitState` then sets up the next round. After five correct takes, `finish` grants
 * a reward and returns to the menu. `Game1Voices`, `Game1AFKVoices` and `Game1Instrument` read
 * this object's public state through the static `instance`.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Game1Controller : MonoBehaviour
{
	public const float TIME_CHANGE_STATE = 3f;
	public const float TIME_EXIT = 7f;
	
	public static Game1Controller instance;

	public enum EState
	{
		playing,
		wait,
	}
	public EState state { get; set; }
	public delegate void Funcion();

	public Sprite[] instrumentsSprites;

	public Game1Instrument leftInstrument;
	public Game1Instrument rightInstrument;

	public GeneralMarker marker;

	public bool correctIsRight { get; set; }
	public int[] instrumentOrder { get; set; }
	public int currentInstrument { get; set; }
	public Transform scroll;

	/// <summary>
	/// Infinity keeps `waitState` idle until a correct take sets a real deadline.
	/// </summary>
	private float _timeFinishWait = Mathf.Infinity;

	Funcion _stateFunction;
	Dictionary<EState, Funcion> _stateFunc;

	public Boat boat;

	public StarEffectController starEffectController;
	
	public EAnimals currentAnimal;
	public EGame1Instrument instrument;
	public EGender gender;

	public GameObject backButttonGameObject;

	public bool incorrectPlayed = false;

	public int timesWrong = 0;
	public int timesRight = 0;

	private bool isIntroFinished = false;

	private float _startTime;

	private Dictionary<EAnimals, EGender> animalGenderMap = new Dictionary<EAnimals, EGender>
            {
               { EAnimals.cowy, EGender.girl },
               { EAnimals.lisa, EGender.girl },
               { EAnimals.billy, EGender.boy },
            };

	void Awake ()
	{
        // The animal is picked at random. `Random.Range` with ints excludes 3, so the value is 0,
        // 1 or 2. `TryGetValue` leaves `gender` at its default if the animal has no entry.
        Util.currentController = gameObject;

		instance = this;

		_stateFunc = new Dictionary<EState, Funcion> ()
		{
			{EState.playing,playingState},
			{EState.wait,waitState}
		};

		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;

		currentAnimal = (EAnimals)UnityEngine.Random.Range(0, 3);
		animalGenderMap.TryGetValue(currentAnimal, out gender);

	}
	void Start ()
	{
		_startTime = Time.time;

		currentInstrument = 0;

		// Passes "startGame", the name of the private method below, as a string.
		ShakeTablet.createShakeTabletEffect (ElementsGroup.instruments, gameObject, "startGame");

		// The same order array goes to the marker and drives the sequence of correct instruments,
		// indexed by `currentInstrument`.
		instrumentOrder = marker.generateRandomElementOrder ();
		marker.updateMarker (0, instrumentOrder);

		instrument = (EGame1Instrument)instrumentOrder [currentInstrument];

		// The session starts in `wait` with an infinite deadline, so nothing advances until the
		// intro sets the state to `playing`.
		state = EState.wait;
		_timeFinishWait = Mathf.Infinity;
	}

	private void startGame()
	{
		boat.animalBoat.show ();

		updateInstruments ();

		// The intro voice plays only if no round has been won yet.
		if (timesRight == 0)
		{
			Game1Voices.instance.introVoice(finishIntroVoice);
		}

		
		// Both the intro voice's callback and this pass-intro path lead to `finishIntroVoice`,
		// which runs its body only once.
		PassGameIntro passGameIntro = gameObject.AddComponent<PassGameIntro>();
		passGameIntro.init(passGameIntroFunction);
	}

	private void passGameIntroFunction()
	{
		Animator animator = boat.animalBoat.standbyAnimal.GetComponentInChildren<Animator>();
		if (animator != null)
		{
			animator.SetTrigger("idle");
		}
		finishShowAnimation();
		finishIntroVoice();
	}

	private void finishIntroVoice()
	{
		// The guard ensures the first instrument request is voiced only once, whichever path
		// arrives first.
		if(isIntroFinished)
		{
			return;
		}
		
		isIntroFinished = true;
		
		Debug.Log("finishIntroVOice");

		Game1Voices.instance.wantInstrumentVoiceWrapper();
	}

	public void finishShowAnimation()
	{
		state = EState.playing;
	}
	
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			backButton();
		}
		else
		{
			// Escape takes priority. On a frame where it is pressed, the state method does not
			// run.
			_stateFunc [state]();
		}
	}

	void playingState()
	{
		
	}

	private void waitState()
	{
		if (Time.time < _timeFinishWait)
		{
			return;
		}
		// `currentInstrument` reaches 5 after five correct takes, since each successful
		// `takeInstrument` increments it.
		if(currentInstrument == 5)
		{
			finish();
			// The deadline is reset to Infinity so `finish` runs only once while the state stays
			// `wait`.
			_timeFinishWait = Mathf.Infinity;
			return;
		}

		state = EState.playing;
		updateInstruments ();
		// The request for the new instrument is voiced 1 second after the instruments start
		// sliding in.
		StartCoroutine(Common.functionWithDelay(Game1Voices.instance.wantInstrumentVoiceWrapper, 1));
	}

	private void finish()
	{
		boat.animalBoat.happy ();
		Conf.setCurrentGame (1, false);

		// The reward step runs 3 seconds after the happy animation starts.
		StartCoroutine(Common.functionWithDelay(newIntrumentForTreeHouse, 3f));

		
		string eventName = "Game1Win";
		Dictionary<string, string> logParms = new Dictionary<string, string>
        {
            {"level", Conf.completeGameAndGetNumGamesPlayed(1).ToString()},
			{"time", Util.getTimeRange(Time.time - _startTime)}
        };
		Flurry.logEvent(eventName, logParms);
	}

	void newIntrumentForTreeHouse()
	{
		bool all;
		// `all` is true when every instrument in the group is already owned.
		EGame1Instrument newInstrument = (EGame1Instrument)TreeHouseData.gainNewElement(ElementsGroup.instruments, out all);
		if (all)
		{
			// All elements are already owned, so no reward animation is shown, and the game
			// returns TIME_EXIT (7 s) later.
			StartCoroutine(backWithDelay(TIME_EXIT));
		}
		else
		{
			//PARA MOSTRAR INSTRUMENTO OBTENIDO
			ObtainNewElement.createNewElement(ElementsGroup.instruments,(int)newInstrument,marker.getInstrumentPos((int)newInstrument), backButttonGameObject.transform.position);

			// When a new instrument is shown, the return to the menu waits 12 seconds instead of
			// `TIME_EXIT`.
			StartCoroutine(backWithDelay(12));
		}
	}

	private IEnumerator backWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		backButton();
	}

	private void updateInstruments()
	{
		
		rightInstrument.gameObject.SetActive(true);
		leftInstrument.gameObject.SetActive(true);

		// An int range of (0, 2) yields 0 or 1, so the correct instrument is equally likely on
		// either side.
		correctIsRight = UnityEngine.Random.Range (0, 2) == 0;

		int otherInstrument = marker.getRandomOtherElemet(currentInstrument, instrumentOrder);
		if (correctIsRight)
		{
			rightInstrument.setInstrument ((EGame1Instrument)instrumentOrder [currentInstrument]);
			leftInstrument.setInstrument ((EGame1Instrument)otherInstrument);
		}
		else
		{
			leftInstrument.setInstrument ((EGame1Instrument)instrumentOrder [currentInstrument]);
			rightInstrument.setInstrument ((EGame1Instrument)otherInstrument);
		}

		instrument = (EGame1Instrument)instrumentOrder [currentInstrument];

		// The voices copy the new `instrument` value here, so this call must come after it is
		// assigned.
		Game1Voices.instance.TakeVars();
		
		rightInstrument.gameObject.SetActive(true);
		leftInstrument.gameObject.SetActive(true);
	}

	private void backButton()
	{
		string eventName = "Game1Time";
		Dictionary<string, string> logParms = new Dictionary<string, string>
        {
            {"time", Util.getTimeRange(Time.time - _startTime)},
        };
		Flurry.logEvent(eventName, logParms);
		
		AudioClip clip = (AudioClip)Resources.Load("General/BACK");
		AudioSource.PlayClipAtPoint(clip, Vector3.zero);
		TransitionScreen.simpleTransition("Menu");
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void tryTakeInstrument(bool right)
	{
		// The idle prompts stop on any take attempt, even a wrong side or a rejected take.
		Game1AFKVoices.stopCounting();

		// Picking the wrong side returns here with no effect on state.
		if (right != correctIsRight)
		{
			return;
		}

		if (state != EState.playing)
		{
			return;
		}

		bool takeInstrument;
		Vector3 starPos = starEffectController.transform.localPosition;
		if (right)
		{
			takeInstrument = rightInstrument.takeInstrument();
			// `takeInstrument` refuses while the instrument is still sliding in, leaving the round
			// open.
			if (takeInstrument == false)
			{
				return;
			}
			
			leftInstrument.hideInstrument();
			starPos.x = rightInstrument.transform.localPosition.x;
		}
		else
		{
			takeInstrument = leftInstrument.takeInstrument();
			
			if (takeInstrument == false)
			{
				return;
			}
			rightInstrument.hideInstrument();
			starPos.x = leftInstrument.transform.localPosition.x;
		}
		
		flurryPlayEvent(true);
		
		state = EState.wait;
		// For example, a take at t = 10 s moves to the next round at t = 13 s through `waitState`.
		_timeFinishWait = Time.time + TIME_CHANGE_STATE;

		starEffectController.transform.localPosition = starPos;
		
		starEffectController.makeStars();
		
		playRightVoice();
		// `playRightSound` relies on `currentInstrument` having already been incremented by
		// `takeInstrument`.
		playRightSound();
		
		resetTimesWrong();
	}

	private void resetTimesWrong()
	{
		timesWrong = 0;
	}

	private void playRightSound()
	{
		//Play instrument sound
		string path = "TreeHouse/Instruments/" + (EGame1Instrument)instrumentOrder[currentInstrument - 1];
		
		AudioClip clip = (AudioClip)Resources.Load(path);
		AudioSource.PlayClipAtPoint(clip, Vector3.zero);
	}

	private void playRightVoice()
	{
		timesRight++;
		
		// The fourth correct take reuses the second praise line, and the fifth plays the final
		// one.
		switch (timesRight)
		{
            case 1:
                Game1Voices.instance.correctVoice1();
                break;
            case 2:
                Game1Voices.instance.correctVoice2();
                break;
            case 3:
                Game1Voices.instance.correctVoice3();
                break;
            case 4:
                Game1Voices.instance.correctVoice2();
                break;
            case 5:
                Game1Voices.instance.finalCorrect();
                break;
		}
	}

	public void playWrongVoice()
	{
		timesWrong++;

		switch (timesWrong)
		{
		    case 1:
                Game1Voices.instance.noCorrectVoice1();
                break;
            case 2:
                Game1Voices.instance.noCorrectVoice2();
                break;
            case 3:
                Game1Voices.instance.noCorrectVoice3();
                break;
		}
		// After the third wrong attempt the count wraps, so a fourth wrong attempt plays the first
		// reaction again.
		if (timesWrong == 3)
		{
			timesWrong = 0;
		}
	}
	
	public void flurryPlayEvent(bool correct)
	{
		
		string result = correct ? "Right" : "Wrong";
		// The attempt counts as a shake if the boat was last touched more than 0.5 s ago,
		// otherwise as a tap.
		bool shake = Time.time - boat.lastFingerTouchTime > 0.5f;
		Dictionary<string, string> logParms = new Dictionary<string, string>
        {
            {"mode", shake ? "Shake" : "Tap"},
            {"result", result},
            {"level", (currentInstrument + (correct ? 0 : 1)).ToString()}
        };
		Flurry.logEvent("Game1Play", logParms);
	}
}

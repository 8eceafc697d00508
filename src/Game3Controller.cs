/*
 * Runs the fruit-feeding game. Awake spawns one of three animals, and Start picks the fruit order
 * and sets up a shake effect that names startGame, which starts the intro and the first round.
 * Each round, initGame clears and respawns the fruit and eatsCorrectFood counts down the wanted
 * fruit. finish advances the round up to TOTAL_FRUITS, then gives a reward and returns to the
 * menu. Other scripts reach this class through the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game3Controller : MonoBehaviour {
	private const int TOTAL_FRUITS = 5;

	private Vector2 GRAVITY;
	private Vector2 WIND;
	
	public	static Game3Controller	instance;

	public Fruits	fruits;
	public Bubble	bubble;
	public Game3Animal animal;

	public	GameObject		borders;

	public	ElementMover	elementMover;
	public	GeneralMarker	marker;

	private	bool			normalGravity = false;

	public	EAnimals		currentAnimal;

	public	Transform		backButttonGameObject;
	
	void Awake(){
		Util.currentController = this.gameObject;
		GRAVITY = new Vector2 (0, -9.8f);
		WIND = new Vector2 (9.8f, 0);
		instance = this;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
	
		// Range with ints excludes 3, so the index is 0–2 and picks an entry of nameAnimal.
		currentAnimal = (EAnimals)UnityEngine.Random.Range (0, 3);
		string[] nameAnimal = {"ShakeForestCowy", "ShakeForestLisa", "ShakeForestBilly"};		

		GameObject g = Resources.Load<GameObject>(nameAnimal[(int)currentAnimal]);
		g = (GameObject)Instantiate(g);
		animal = g.GetComponent<Game3Animal> ();
		
		GetComponent<StandByAnimation>().addAnimal (currentAnimal, g, false);
		// Dragging stays off until finishShowAnimation turns it on.
		elementMover.enabled = false;
	}

	private float _startTime;
	void Start (){
		_startTime = Time.time;
		elementOrder = marker.generateRandomElementOrder ();
		ShakeTablet.createShakeTabletEffect (ElementsGroup.fruits, this.gameObject, "startGame");
	}

	public int 				numFruits { get; set; }

	public int[]			elementOrder { get; set; }

	public int 				currentRound { get; set; }

	/// <summary>
	/// Reads the round's entry of elementOrder, so it is valid only after Start has set that array.
	/// </summary>
	public EGame3Fruits		currentFruitType{ get { return (EGame3Fruits)(elementOrder [currentRound]) ; } }

	void startGame(){
		marker.updateMarker (0, elementOrder);
		StartCoroutine (initGame ());
		Game3Voices.instance.introVoice(finishIntroVoice);
		animal.show ();

		PassGameIntro passGameIntro = this.gameObject.AddComponent<PassGameIntro>();
		
		passGameIntro.init(passGameIntroFunction);
	}
	
	/// <summary>
	/// Skip path for the intro. It forces the idle animation, enables dragging and runs the same
	/// finishing step as the voice callback.
	/// </summary>
	void passGameIntroFunction(){
		Animator animator = animal.GetComponentInChildren<Animator>();
		animator.SetTrigger ("idle");
		finishShowAnimation ();
		finishIntroVoice ();
	}

	private bool	isIntroFinished = false;

	void finishIntroVoice(){
		// Both the voice callback and the skip path reach this point, and the flag lets the
		// want-fruit voice start only once.
		if (isIntroFinished) {
			return;
		}
		isIntroFinished = true;
		Game3Voices.instance.wantFruitVoice ();
	}

	void finishShowAnimation(){
		elementMover.enabled = true;
	}

	void backButton () {
		
		string eventName = "Game3Time";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("time", Util.getTimeRange(Time.time-_startTime));
		Flurry.logEvent (eventName, parameters);
		AudioClip backClip = Resources.Load<AudioClip> ("General/BACK");
		// PlayClipAtPoint plays on its own temporary object, so the clip is not tied to objects in
		// this scene.
		AudioSource.PlayClipAtPoint (backClip, Vector3.zero);
				
		TransitionScreen.simpleTransition ("Menu");
	}

	void Update (){
		if (Input.GetKeyDown (KeyCode.Escape)){
			backButton();
			return;
		}

		if (normalGravity) {
			// Tilt adds to gravity. An acceleration of (0.5, -1) gives (5, -19.8); the cast drops
			// z.
			Physics2D.gravity = GRAVITY + (Vector2)(Input.acceleration * 10);
		}
	}

	private IEnumerator initGame(){
		yield return new WaitForSeconds (0.1f);

		bubble.show (false);

		// Range(1,10) gives 1–9, which matches the clips in getNumberVoiceClip.
		numFruits = UnityEngine.Random.Range (1, 10);
		
		fruits.destroyAllFruits ();
		
		// While old fruit is cleared, the sideways WIND runs with the borders and tilt off. Normal
		// gravity returns before the new fruit spawns.
		Physics2D.gravity = WIND;
			
		AudioClip clip = Resources.Load<AudioClip>("wind");
		audio.PlayOneShot (clip);
		normalGravity = false;

		borders.SetActive (false);
		yield return new WaitForSeconds (1.5f);
		Physics2D.gravity = GRAVITY;
		
		fruits.initFruits ();
		animal.init ();
		yield return new WaitForSeconds (1.5f);
		borders.SetActive (true);
		normalGravity = true;

		// The bubble and AFK counting start only once the borders are back.
		bubble.show (true);
		Game3AFKVoices.startCounting();
	}

	void emptyFunc(){

	}

	void OnDestroy(){
		instance = null;
	}

	public void eatsCorrectFood(){
		flurryPlayEvent (true);
		// Example: with 2 left, a correct eat leaves 1, plays the count and returns. At 0 the
		// round ends.
		numFruits--;
		if(numFruits > 0){
			Game3Voices.instance.numberVoice();
			bubble.show(true);
			return;
		}
		else if(numFruits == 0){
			Game3Voices.instance.correctVoice();
			// An infinite delay refreshes the bubble without scheduling it to appear.
			bubble.show(true, float.PositiveInfinity);
		}
		StartCoroutine(finish());
	}

	public void eatsIncorrectFood(){
		flurryPlayEvent (false);
	}

	IEnumerator finish(){
		Game3AFKVoices.stopCounting ();
		// The round advances before the marker and finishVoice read it, so finishVoice sees 1
		// after the first round.
		marker.updateMarker (++currentRound, elementOrder);
		instance.elementMover.elementTaken = null;
		instance.elementMover.enabled = false;
		animal.finish ();
		Game3Voices.instance.finishVoice();
		yield return new WaitForSeconds (3);
		// While rounds remain, initGame runs again, then the request replays and dragging is
		// re-enabled.
		if (currentRound < TOTAL_FRUITS) {
			yield return StartCoroutine (initGame());
			Game3Voices.animalVoiceWrapper();
			instance.elementMover.enabled = true;
		} else {
			Game3AFKVoices.stopCounting ();
			Conf.setCurrentGame(3, false);
			yield return StartCoroutine(newFruitForTreeHouse());
		}
	}

	IEnumerator newFruitForTreeHouse(){
		yield return new WaitForSeconds (4);
		bool error;
		// On error, no reward is shown and the menu opens after 3 seconds.
		EGame3Fruits fruit = (EGame3Fruits)TreeHouseData.gainNewElement(ElementsGroup.fruits, out error);
		if(error){
			yield return new WaitForSeconds (3);
			backButton();
		}
		else{
			string eventName = "Game3Win";
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("level", Conf.completeGameAndGetNumGamesPlayed(3).ToString());
			parameters.Add("time", Util.getTimeRange(Time.time-_startTime));
			Flurry.logEvent (eventName, parameters);
			
			// Moves the new fruit from its marker position toward the back button during the
			// 8-second wait.
			ObtainNewElement.createNewElement(ElementsGroup.fruits, (int)fruit, marker.getInstrumentPos(((int)fruit)), backButttonGameObject.position);
			yield return new WaitForSeconds (8);
			backButton();
		}
	}
	
	public void flurryPlayEvent(bool correct){
		string result = correct ? "Right" : "Wrong";
		string eventName = "Game3Play";
		Dictionary<string, string> parameters = new Dictionary<string, string>() {
			{"result", result},
			{"level", currentRound.ToString()}
		};
		
		Flurry.logEvent (eventName, parameters);
	}
}

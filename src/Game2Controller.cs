/*
 * Runs the round loop of the toy-drop game and shares its state with other components through the
 * static instance. Start picks a random animal and column, builds the toy order and shows a shake
 * effect that leads to firstStart. firstStart lifts the camera, plays the intro and spawns the two
 * toys. platformButton drops one toy, and Toy calls finish when that toy reaches a finish
 * collider. finish branches into rightAnimal or wrongAnimal, which both end in restart. restart
 * sweeps the toys away and sets up the next round. After five correct drops, newToyForTreeHouse
 * awards an element and returns to the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game2Controller : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy. CameraMovement, MoveToyWithFinger, Toy,
	/// Game2Voices and RandomAnimalPosition all read the game state through this reference.
	/// </summary>
	public static Game2Controller instance;
	private const float BACK_BUTTON_MARGIN = 0.7f;
	[HideInInspector]
	public enum EState
	{
		waitStart, playing
	};
	/// <summary>
	/// waitStart means the toys sit on their platforms. playing starts when a platform opens.
	/// Camera following and finger dragging work only in playing.
	/// </summary>
	public EState state;

	private Vector2 GRAVITY = new Vector2(0,-9.8f);
	/// <summary>
	/// WIND replaces gravity during restart to push both toys sideways off the play area.
	/// </summary>
	private Vector2 WIND = new Vector2(9.8f,0);


	public GameObject platformLeft0, platformRight1;
	public GameObject[] walls;

	public GameObject[] collisionFinish;

	/// <summary>
	/// toysOrder comes from the marker. currentElement indexes into it and counts correct drops,
	/// from 0 up to 5.
	/// </summary>
	public int[] toysOrder { get; set; }
	public int currentElement { get; set; }
	public Toy toy;
	/// <summary>
	/// toy is the toy the player dropped. toyCorrect is the one matching toysOrder[currentElement].
	/// Toy compares the two to decide whether the drop was correct.
	/// </summary>
	public Toy toyCorrect;

	/// <summary>
	/// After createToys, toy0 is always the left toy and toy1 the right one.
	/// </summary>
	public Toy toy0, toy1;
	public GeneralMarker marker;
	public Game2Animal animal;
	public CameraMovement cameraMovement;
	public SpriteRenderer markerBackground;
	public SpriteRenderer cheat;
	/// <summary>
	/// Column index 0 to 2, matched against the finish collider index that Toy reports.
	/// </summary>
	public int animalPosition = 0;
	public int timesCorrect = 0;

	public Transform toysFather;

	public StarEffectController starEffectController;

	public Game2Animal lisa, billy, cowy;

	public Transform backButttonGameObject;

	public float waitIntroVoice = 2.0f;
	private bool isIntroFinished = false;

	/// <summary>
	/// Updated by MoveToyWithFinger on every drag frame. flurryPlayEvent uses it to tell tap play
	/// from shake play.
	/// </summary>
	public float lastMoveBabyWithTap = 0;

	private void Awake()
	{

		instance = this;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		// Toy overwrites global gravity from the accelerometer while it is enabled, so this value
		// holds only until a toy runs.
		Physics2D.gravity = GRAVITY;
	}

	private  float _startTime;
	
	void Start()
	{
		_startTime = Time.time;

		setRandomAnimal();
		setRandomAnimalPosition();

		// The marker is updated with zero elements done.
		toysOrder = marker.generateRandomElementOrder();
		marker.updateMarker(0, toysOrder);

		// Finish colliders are cached by tag so restart can switch them off while the toys are
		// swept away.
		collisionFinish = GameObject.FindGameObjectsWithTag("Collision Finish Desert");

		// The effect receives this gameObject and the name firstStart, the method that begins
		// play. Its sprites are drawn at sorting order 10.
		ShakeTablet shakeTablet = ShakeTablet.createShakeTabletEffect(ElementsGroup.toys, gameObject, "firstStart");
		foreach(SpriteRenderer s in shakeTablet.GetComponentsInChildren<SpriteRenderer>())
		{
			s.sortingOrder = 10;
		}
	}

	void firstStart()
	{

		cameraMovement.firstStart();
		UtilSound.PlaySound("beginGame");

		Game2Voices.instance.introVoice(finishIntroVoice);
		// Idle prompts begin 7 seconds after play starts, whether or not the intro has ended.
		StartCoroutine(Common.functionWithDelay(Game2AFKVoices.startCounting, 7f));
		state = EState.waitStart;
		initToys();

		PassGameIntro passGameIntro = gameObject.AddComponent<PassGameIntro>();
		// PassGameIntro is given the same intro-finished path that the intro voice callback uses.
		passGameIntro.init(passGameIntroFunction);
	}
	
	private void finishIntroVoice()
	{

		// Both the intro voice's end and PassGameIntro reach this method, so the guard schedules
		// the animal voice only once.
		if(isIntroFinished)
			return;

		isIntroFinished = true;

		StartCoroutine(Common.functionWithDelay(Game2Voices.instance.animalVoiceWrapper, 1.0f));
	}

	private void passGameIntroFunction()
	{
		finishIntroVoice();
	}

	private void setRandomAnimal()
	{
		// Random.Range with int bounds excludes the upper bound, so the result is 0, 1 or 2,
		// mapping to lisa, billy or cowy. Only billy gets the boy gender.
		int result = Random.Range(0,3);
		animal = result == 0?lisa:result==1?billy:cowy;
		Game2Voices.instance.animal = animal.animalName;
		Game2Voices.instance.gender = animal.animalName == EAnimals.billy? EGender.boy: EGender.girl;
		
		lisa.gameObject.SetActive(false);
		cowy.gameObject.SetActive(false);
		billy.gameObject.SetActive(false);
		// All three animals are hidden first, so only the chosen one is visible.
		animal.gameObject.SetActive(true);
	}

	private void setRandomAnimalPosition()
	{
		animalPosition = Random.Range(0,3);
		GetComponent<RandomAnimalPosition>().setPosition(animalPosition);
		audio.PlayOneShot(Resources.Load<AudioClip>("fruitAppear"));
	}

	void initToys()
	{
		// Removes the previous round's toys before new ones are spawned.
		if(toy0) Destroy(toy0.gameObject);
		if(toy1) Destroy(toy1.gameObject);

		toy = null;
		toyCorrect = null;
		
		EToys correctToy = (EToys)toysOrder[currentElement];
		// The wrong toy is another element of the order, picked by the marker.
		EToys incorrectToy = (EToys)marker.getRandomOtherElemet(currentElement, toysOrder);
		
		createToys(correctToy, incorrectToy);
	}
	
	void createToys(EToys correctType, EToys incorrectType)
	{
		GameObject correctToy = Resources.Load<GameObject>("Game2Toys/"+correctType);
		correctToy = (GameObject)Instantiate(correctToy);
		toyCorrect = correctToy.GetComponent<Toy>();

		GameObject incorrectToy = Resources.Load<GameObject>("Game2Toys/"+incorrectType);
		incorrectToy = (GameObject)Instantiate(incorrectToy);
		Toy toyIncorrect = incorrectToy.GetComponent<Toy>();

		// Puts the correct toy on a random side with even odds. Example: when left is true,
		// toyCorrect starts at x -1.85 and becomes toy0.
		bool left = Random.Range(0,2)==0;

		Game2Voices.instance.toy = toyCorrect.type;

		toyCorrect.restart(left);
		toyCorrect.isCorrect = true;
		toyIncorrect.restart(!left);
		toyIncorrect.isCorrect = false;

		toy0 = left? toyCorrect:toyIncorrect;
		toy1 = left? toyIncorrect:toyCorrect;

		toy0.transform.parent = toysFather;
		toy1.transform.parent = toysFather;

		toy0.transform.position = new Vector3(toy0.transform.position.x,toy0.transform.position.y,-1.5f);
		toy1.transform.position = new Vector3(toy1.transform.position.x,toy1.transform.position.y,-1.5f);

		toy0.transform.GetComponent<SpriteRenderer>().sortingOrder = 10;
		toy1.transform.GetComponent<SpriteRenderer>().sortingOrder = 10;

		// The bigAndSmall animation runs while the toys wait; platformButton switches it off.
		toy0.GetComponent<Animator>().SetBool("bigAndSmall", true);
		toy1.GetComponent<Animator>().SetBool("bigAndSmall", true);
	}

	void Update() 
	{
		// Exit Game
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			backButton();
		}
	}
	
	void backButton()
	{
		// Logs the elapsed play time as a range before leaving for the menu.
		string strEventName = "Game4Time";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("time", Util.getTimeRange(Time.time - _startTime));
		Flurry.logEvent(strEventName, parameters);

		AudioClip clip = Resources.Load<AudioClip>("General/BACK");
		AudioSource.PlayClipAtPoint(clip, Vector3.zero); // hack to play even if gameObject is destroyed
		TransitionScreen.simpleTransition("Menu");
	}

	void platformButton(int button) // 0 = left  1 = right
	{
		// A drop is accepted only when the camera has finished rising and no toy is already in
		// play. Either guard failing ignores the press.
		if(!cameraMovement.cameraIsOnTop)
			return;
		
		if(state != EState.waitStart)
			return;
		
		state = EState.playing;
		// Example: button 1 hides platformRight1 and drops toy1.
		GameObject platformUp = button==0?platformLeft0:platformRight1;
		toy = button == 0?toy0:toy1;
		platformUp.SetActive(false);

		UtilSound.PlaySound("openPlatform");

		toy.enabled = true;
		// Turning off kinematic hands the toy to physics, so it falls. Enabling it lets Toy.Update
		// steer gravity by tilt.
		toy.rigidbody2D.isKinematic = false;
		
		toy0.GetComponent<Animator>().SetBool("bigAndSmall", false);
		toy1.GetComponent<Animator>().SetBool("bigAndSmall", false);

		AudioClip clip = Game2Voices.instance.ToyVoice(toy.type);
		// The platform voice plays one second after the dropped toy's name clip ends.
		StartCoroutine(Common.functionWithDelay(Game2Voices.PlatformVoice, clip.length + 1.0f));
	}

	/// <summary>
	/// Called by Toy when the dropped toy enters a finish collider, with the column index 0 to 2.
	/// Example: the correct toy in column 2 with animalPosition 2 leads to rightAnimal. The correct
	/// toy in column 1 plays the wrong-position voices. The wrong toy anywhere plays the
	/// wrong-object voices. Both of the last two lead to wrongAnimal.
	/// </summary>
	public void finish(bool correctToy, int toyPosition)
	{
		markerBackground.sortingOrder = 8;
		toy.GetComponent<Toy>().allowMove = false;
		// Stops camera movement and idle prompts for the result sequence.
		cameraMovement.waited = false;
		Game2AFKVoices.stopCounting();

		if(correctToy)
		{
			if(toyPosition == animalPosition)
			{
				StartCoroutine(rightAnimal());
			} else {
				Game2Voices.instance.incorrectPosition1();
				StartCoroutine(wrongAnimal());
			}
		} else {
			Game2Voices.instance.incorrectObject();
			StartCoroutine(wrongAnimal());
		}

		// A play counts as right only when both the toy and the column match.
		flurryPlayEvent(correctToy && (toyPosition == animalPosition));
		Game2AFKVoices.stopCounting();
	}

	/// <summary>
	/// currentElement is not advanced here, so the next round asks for the same toy again.
	/// </summary>
	IEnumerator wrongAnimal()
	{
		yield return new WaitForSeconds(1.0f);
		animal.sad();
		UtilSound.PlaySound("incorrect");
		StartCoroutine(restart());
	}

	IEnumerator rightAnimal()
	{

		timesCorrect++;

		// Picks the praise voice from the running success count. Counts above 5 play none.
		switch(timesCorrect)
		{
			case 1: Game2Voices.instance.correctVoice1(); break;
			case 2: Game2Voices.instance.correctVoice2(); break;
			case 3: Game2Voices.instance.correctVoice3(); break;
			case 4: Game2Voices.instance.correctVoice2(); break;
			case 5: Game2Voices.instance.finalCorrectVoice1(); break;
		}


		
		yield return new WaitForSeconds(1.0f);
		// currentElement is still the pre-increment index, so 4 means this is the fifth success.
		if(currentElement >= 4)
		{
			animal.finalHappy();
		} else {
			animal.happy();
		}
		
		
		Destroy(toy0.GetComponent<Animator>());
		Destroy(toy1.GetComponent<Animator>());
		
		// This local hides the toyCorrect field and is chosen by each toy's isCorrect flag.
		Toy toyCorrect = toy0.isCorrect? toy0:toy1;
		
		createStarts(toyCorrect.transform);
		
		yield return new WaitForSeconds(2.0f);
		// The increment comes before InstrumentAnimation.init, so the marker animation receives
		// the new count.
		currentElement++;
		toyCorrect.transform.parent = null;
		toyCorrect.transform.position = new Vector3(toyCorrect.transform.position.x,toyCorrect.transform.position.y, -1.5f);
		
		InstrumentAnimation ia = toyCorrect.gameObject.AddComponent<InstrumentAnimation>();
		ia.type = (int)toyCorrect.type;
		ia.init(Game2Controller.instance.marker, currentElement, toysOrder);
		toyCorrect.enabled = false;
		toyCorrect.collider2D.enabled = false;
		ia.type = (int)toyCorrect.type;
		
		// On this path the dropped toy is the correct one, so its type picks the success sound.
		switch(toy.type)
		{
			case EToys.ball: UtilSound.PlaySound("bearDollOk"); break;
			case EToys.bike: UtilSound.PlaySound("bikeOk"); break;
			case EToys.doll: UtilSound.PlaySound("bearDollOk"); break;
			case EToys.teddy: UtilSound.PlaySound("bearDollOk"); break;
			case EToys.train: UtilSound.PlaySound("trainOk"); break;
		}
		
		// Rounds continue until five toys are done. At 5 the game is marked through Conf, the
		// IsPlaneNew preference is set to 1 and the reward sequence starts.
		if(currentElement < 5)
		{
			StartCoroutine(restart());
		} else {
			Conf.setCurrentGame(4, false);
			
			UnityEngine.PlayerPrefs.SetInt("IsPlaneNew", 1);
			
			StartCoroutine(newToyForTreeHouse());
		}
	}

	void createStarts(Transform objectTransform)
	{
		Vector3 position = objectTransform.position;
		// Keeps the star effect's own depth and moves it only in x and y onto the toy.
		position.z = starEffectController.transform.position.z;
		starEffectController.transform.position = position;
		starEffectController.makeStars();
	}

	/// <summary>
	/// Resets the board in timed steps. Platforms reappear and finish colliders switch off. After 1
	/// s the walls become triggers and wind blows the toys out. After 2.5 s the walls turn solid
	/// and gravity returns. After 1 s a new column and new toys are set and the finish colliders
	/// return. After 3 s the animal voice plays.
	/// </summary>
	IEnumerator restart()
	{
		platformLeft0.SetActive(true);
		platformRight1.SetActive(true);

		for(int i=0; i < collisionFinish.Length; i++)
			collisionFinish[i].SetActive(false);
		
		yield return new WaitForSeconds(1.0f);

		for(int i=0; i < walls.Length; i++)
			walls[i].collider2D.isTrigger = true;

		Physics2D.gravity = WIND;
		state = EState.waitStart;
		
		toy.enabled = false; // back to toy animator
		
		yield return new WaitForSeconds(2.5f);
		for(int i=0; i < walls.Length; i++)
			walls[i].collider2D.isTrigger = false;

		Physics2D.gravity = GRAVITY;

		yield return new WaitForSeconds(1.0f);
		// Puts the marker background back in front; finish sets it to 8.
		markerBackground.sortingOrder = 11;
		
		setRandomAnimalPosition();
		cameraMovement.resetMovement(); 
		initToys();
		
		for(int i=0; i < collisionFinish.Length; i++)
			collisionFinish[i].SetActive(true);

		yield return new WaitForSeconds(3.0f);

		AudioClip clip = Game2Voices.instance.animalVoice(7);
		// Idle counting resumes one second after the animal voice clip. Clearing bottomVoicePlayed
		// lets the bottom hint play once in the new round.
		StartCoroutine(Common.functionWithDelay(Game2AFKVoices.startCounting, clip.length + 1.0f));
		Game2Voices.instance.bottomVoicePlayed = false;
	}

	void OnDestroy() 
	{
		instance = null;	
	}

	IEnumerator newToyForTreeHouse() {

		Debug.Log("newFruitForTreeHouse");
		yield return new WaitForSeconds(4.0f);
		
		Debug.Log("newFruitForTreeHouse1");
		bool error = false;
		// gainNewElement reports through error when it cannot grant an element, and that path
		// returns to the menu after 3 s.
		EToys newToy = (EToys) TreeHouseData.gainNewElement(ElementsGroup.toys, out error);
		
		if (error) {
			Debug.Log("ERROR");
			
			// If it has gained something that it already has, then allow them to play again
			yield return new WaitForSeconds(3.0f);
			backButton();
		} else {
			string strEventName = "Game4Win";
			Dictionary<string, string> parametros = new Dictionary<string, string>();
			// Level is the count returned by Conf.completeGameAndGetNumGamesPlayed(4), and time is
			// the elapsed play time range.
			parametros.Add("level", Conf.completeGameAndGetNumGamesPlayed(4).ToString());
			parametros.Add("time", Util.getTimeRange(Time.time - _startTime));
			Flurry.logEvent(strEventName, parametros);

			// Shows the gained toy moving from its marker slot to the back button's position, then
			// returns to the menu after 8 s.
			ObtainNewElement.createNewElement(ElementsGroup.toys, (int)newToy, marker.getInstrumentPos((int)newToy), backButttonGameObject.position);
			yield return new WaitForSeconds(8.0f);
			backButton();
		}
	}

	public void flurryPlayEvent(bool correct)
	{
		// "Game4Play" "mode" "Tap" / "Shake" "result" "Right" / "Wrong" "level" "1,2,…" Increment after each success
		string result = correct? "Right":"Wrong";
		// Mode is Shake when no finger drag happened in the last 5 s. Example: a drag 3 s before
		// the finish gives Tap.
		bool shake = Time.time - lastMoveBabyWithTap > 5;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>{ 
			{ "mode", shake ? "Shake" : "Tap" }, 
			{ "result", result }, 
			{ "level", currentElement.ToString()}
		};
		Flurry.logEvent("Game4Play", parameters);
	}
}

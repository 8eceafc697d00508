/*
 * Runs the game of returning a baby to its parent. After a shake-the-tablet start and a spoken
 * intro, which PassGameIntro can skip, each round spawns a baby, a vehicle with a rider animal,
 * and two parents that slide in from opposite sides. Baby calls checkBabySide when it settles;
 * this plays happy or sad feedback, advances the marker on a match, and slides out and destroys
 * the round's actors. Five matches award a tree-house element and return to the menu. Otherwise
 * restart begins the next round after 5.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game4Controller : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. Baby, Game4Animal and the voice classes reach the
	/// controller through it.
	/// </summary>
	public static Game4Controller instance;

	/// <summary>
	/// animalOrder comes from the marker, and currentAnimal indexes it. currentAnimal only advances
	/// on a correct match, so it also counts matches.
	/// </summary>
	public int[] animalOrder {get;set;}

	public int currentAnimal {get;set;}

	public Baby baby;

	public int timesWrong;

	public bool correctIsRight {get;set;}

	/// <summary>
	/// Recomputed on each read from correctIsRight, so it always follows the current round's side.
	/// </summary>
	private GameObject correctAnimal{get{return correctIsRight ? rightAnimal : leftAnimal;}}
	private GameObject incorrectAnimal{get{return correctIsRight ? leftAnimal : rightAnimal;}}

	public GeneralMarker marker;

	/// <summary>
	/// Horizontal centre of play. Baby measures its drift from it, and every slide target is
	/// shifted by it.
	/// </summary>
	public const float CENTER_OFFSET = 0.27f;
	private float ANIMALS_DISTANCE = 5;
	private const float ANIMALS_APPEAR_DISTANCE = 12;
	private const float WAIT_BILLY_APPEAR = 0.75f;
	private const float WAIT_HIDE_ANIMALS = 1.8f;

	public Transform vehicleParent;

	public GameObject vehicle;
	public GameObject vehicleAnimal;
	public EGame4Vehicle typeOfVehicle;
	public EGame4Animals typeOfAnimal;

	private int _lastVehicle;
	private int _lastVehicleAnimal;
	private GameObject leftAnimal;
	private GameObject rightAnimal;

	public GameObject bobby;
	public Transform frontCamera;

	public float lastMoveBabyWithTap = 0;
	public StarEffectController starEffectControler;

	private Animator _bobbyAnimator;
	public Transform backButttonTransform;
	bool isIntroFinished = false;

	void Awake()
	{
		instance = this;
		// Random starting indices 0 to 2. startCarryBaby steps them before first use.
		_lastVehicle = Random.Range(0,3);
		_lastVehicleAnimal = Random.Range(0,3);
		// For example, orthographicSize 5 and ASPECT_RATIO 1.5 give 5 * 1.5 / 2 + 1.2 = 4.95 for
		// each parent's resting distance from centre.
		ANIMALS_DISTANCE = Camera.main.orthographicSize * Common.ASPECT_RATIO / 2 + 1.2f;
		_bobbyAnimator = bobby.GetComponentInChildren<Animator>();
	}

	private void Update()
	{
	}

	private float _startTime;
	private void Start()
	{
		_startTime = Time.time;

		marker.updateMarker(0, animalOrder);
		// firstStart is handed over only by its name string, so the string must keep matching the
		// method.
		ShakeTablet.createShakeTabletEffect(ElementsGroup.animals, gameObject, "firstStart", frontCamera);
	}

	private void firstStart()
	{
		AudioClip clip = Game4Voices.IntroVoice();
		StartCoroutine(Common.functionWithDelay(new SimpleFunction(bobbyIntroAppear), clip.length));
		
		// Both the timed Bobby path and PassGameIntro lead to finishIntro; the isIntroFinished
		// flag lets only the first call start the game.
		PassGameIntro passGameIntro = gameObject.AddComponent<PassGameIntro>();
		passGameIntro.init(new SimpleFunction(finishIntro));
	}

	private void bobbyIntroAppear()
	{
		if (isIntroFinished)
			return;
		AudioClip clip = Game4Voices.BobbyShow();
		bobbyAppear();
		StartCoroutine(Common.functionWithDelay(new SimpleFunction(finishIntro), clip.length + 4));
		StartCoroutine(bobbyAnimation("standby", 10));
	}

	private void finishIntro()
	{
		if (isIntroFinished)
			return;
		isIntroFinished = true;

		bobbyHide();
		startGame();
	}

	private void startGame()
	{
		animalOrder = marker.generateRandomElementOrder();
		currentAnimal = 0;
		startCarryBaby();

		Game4Voices.WhatsThat();
	}
	
	private void startCarryBaby()
	{
		// Random.Range(1,3) yields 1 or 2, so the vehicle always differs from last round: 2 + 1 =
		// 3, and 3 % 3 = 0.
		_lastVehicle = (_lastVehicle + Random.Range(1,3))%3;
		_lastVehicleAnimal = (_lastVehicleAnimal + Random.Range(1,3))%3;
		baby = createBaby((EGame4Animals)animalOrder[currentAnimal]);
		// Must be set before createVehicleAnimal and createVehicle, which test it for the air
		// balloon.
		typeOfVehicle = (EGame4Vehicle)_lastVehicle;
		typeOfAnimal = (EGame4Animals)animalOrder[currentAnimal];
		vehicleAnimal = createVehicleAnimal((EAnimals)_lastVehicleAnimal);
		createVehicle((EGame4Vehicle)_lastVehicle);
		
		// Random.Range(0,2) returns 0 or 1, so each side is equally likely.
		correctIsRight = Random.Range(0,2) == 0;
		createParentAnimal(correctIsRight, (EGame4Animals)animalOrder[currentAnimal]);
		// The opposite side gets a different animal, chosen by the marker from animalOrder.
		createParentAnimal(!correctIsRight, (EGame4Animals)marker.getRandomOtherElemet(currentAnimal, animalOrder));
		createVehicleSound();
	}
	
	private Baby createBaby(EGame4Animals animalType)
	{
		GameObject babyPrefab = Resources.Load<GameObject>("Babys/baby" + Util.upperFirstLeter(animalType.ToString()));
		GameObject tBaby = (GameObject)Instantiate(babyPrefab);
		tBaby.tag = "Baby";
		return tBaby.GetComponent<Baby>();
	}
	
	private GameObject createVehicle(EGame4Vehicle vehicleType)
	{
		GameObject vehiclePrefab = Resources.Load<GameObject>("Vehicles/ice" + Util.upperFirstLeter(vehicleType.ToString()));
		vehicle = (GameObject)Instantiate(vehiclePrefab);
		if(typeOfVehicle != EGame4Vehicle.airBallon )
		{
				UpAndDown controller = vehicle.AddComponent<UpAndDown>();
				controller.movementY = 1;
				controller.velocity = 0.2f;
		}
		return vehicle;
	}
	
	private GameObject createVehicleAnimal(EAnimals animalType)
	{
		GameObject vehicleAnimalPrefab = Resources.Load<GameObject>("VehicleAnimal/ice" + Util.upperFirstLeter(animalType.ToString()));
		GameObject tmpVehicleAnimal = (GameObject)Instantiate(vehicleAnimalPrefab);
		if(typeOfVehicle !=EGame4Vehicle.airBallon )
		{
				UpAndDown controller = tmpVehicleAnimal.AddComponent<UpAndDown>();
				controller.movementY = 1;
				controller.velocity = 0.2f;
		}
		GetComponent<StandByAnimation>().clearAnimals();
		GetComponent<StandByAnimation>().addAnimal(animalType, tmpVehicleAnimal, false);
		return tmpVehicleAnimal;
	}
	
	private void createParentAnimal(bool atRight, EGame4Animals animalType)
	{
		GameObject parentPrefab = Resources.Load<GameObject>("Parents/" + animalType.ToString());
		GameObject tParentAnimal = (GameObject)Instantiate(parentPrefab);
		Vector3 from = tParentAnimal.transform.position;
		// The parent enters from x = ±12 plus the centre offset and stops at ±ANIMALS_DISTANCE
		// plus the same offset, on its own side.
		from.x = (atRight ? 1 : -1) * ANIMALS_APPEAR_DISTANCE + CENTER_OFFSET;
		
		Vector3 to = from;
		to.x = (atRight ? ANIMALS_DISTANCE : -ANIMALS_DISTANCE) + CENTER_OFFSET;
		tParentAnimal.GetComponent<LinearMovement>().startMovement(from, to, 3, true);
		if(atRight)
		{
			rightAnimal = tParentAnimal;
		}
		else
		{
			leftAnimal = tParentAnimal;
		}
		
		// Each parent schedules this, so the appear sound plays twice per round, 1.5 seconds after
		// spawning.
		StartCoroutine(Common.functionWithDelay(new SimpleFunction(animalsAppearSound), 1.5f));
	}

	private void animalsAppearSound()
	{
		AudioClip clip = Resources.Load <AudioClip> ("NorthPole/animalsAppear");
		UtilSound.instance.playSound(clip, SoundPriority.eReduceVolume);
	}

	private void backButton()
	{
		//log time spent
		string eventName = "Game2Time";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Logs how long the session lasted, as a range, before going back to the menu.
		parameters.Add("time", Util.getTimeRange(Time.time - _startTime));
		Flurry.logEvent(eventName, parameters);

		AudioClip clip = Resources.Load <AudioClip> ("General/BACK");
		AudioSource.PlayClipAtPoint (clip, Vector3.zero);
		TransitionScreen.simpleTransition("Menu");
	}

	private void OnDestroy()
	{
		instance = null;
	}
	
	public void dropBaby()
	{
		baby.dropCenter();
	}
	
	public void checkBabySide(bool babyAtRight)
	{
		Game4AFKVoices.stopCount();
		// babyAtRight comes from Baby's x > 0 test.
		if(correctIsRight == babyAtRight)
		{
			// Happy gets the index before the increment, so the fifth match (index 4) triggers the
			// extra closing line.
			Game4Voices.Happy(currentAnimal);
			currentAnimal ++;
			marker.updateMarker(currentAnimal, animalOrder);
			correctAnimal.GetComponent<IceMother>().happy();
			baby.GetComponentInChildren<Animator>().SetTrigger("happy");
			StartCoroutine(bobbyAnimation("happy"));

			Vector3 fxPosition;
			// Stars appear midway between baby and parent: baby at x = -4 and parent at -5 put
			// them at -4.5.
			fxPosition.x = (baby.transform.position.x + (correctAnimal.transform.position.x - baby.transform.position.x)/2);
			fxPosition.y = baby.transform.position.y;
			fxPosition.z = starEffectControler.transform.position.z;
			starEffectControler.transform.position=fxPosition;
			starEffectControler.makeStars();

			AudioClip clip = Resources.Load<AudioClip>("NorthPole/correct");
			UtilSound.instance.playSound( clip, SoundPriority.eReduceVolume);

			// Five correct matches finish the game.
			if(currentAnimal >= 5)
			{
				string eventName = "Game2Win";
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("level", Conf.completeGameAndGetNumGamesPlayed(2).ToString());
				parameters.Add("time", Util.getTimeRange(Time.time - _startTime));
				Flurry.logEvent(eventName, parameters);
				Conf.setCurrentGame(2, false);

				StartCoroutine(newAnimalForTreeHouse());
			}
			else
			{
				StartCoroutine(restart());
			}
		}
		else
		{
			// A wrong answer leaves currentAnimal unchanged, so the same baby type returns next
			// round. timesWrong is never reset in this class and selects the Unhappy response.
			timesWrong ++;
			Game4Voices.Unhappy();
			correctAnimal.GetComponent<IceMother>().sad();
			baby.GetComponentInChildren<Animator>().SetTrigger("sad");
			StartCoroutine(bobbyAnimation("nono"));
			StartCoroutine(restart());
		}
		// Runs on both branches, including the winning one.
		StartCoroutine(hideAnimals());
		flurryPlayEvent( correctIsRight == babyAtRight );
	}

	private IEnumerator newAnimalForTreeHouse()
	{
		// Sets the marker and back button to z = -5 before the reward sequence starts.
		Vector3 pos = marker.transform.position;
		pos.z = -5;
		marker.transform.position = pos;
		pos = backButttonTransform.position;
		pos.z = -5;
		backButttonTransform.position = pos;
		yield return new WaitForSeconds(4);

		bool error;
		// If no element could be gained, nothing is shown and the menu loads after 2 seconds.
		// Otherwise the new element is presented first and the menu loads after 8 seconds.
		EGame4Animals animal = (EGame4Animals)TreeHouseData.gainNewElement(ElementsGroup.animals, out error);
		if (error)
		{
			yield return new WaitForSeconds(2);
			backButton();
		}
		else
		{
			ObtainNewElement.createNewElement(ElementsGroup.animals, (int)animal, marker.getInstrumentPos((int)animal), backButttonTransform.position);
			yield return new WaitForSeconds(8);
			backButton();
		}
	}

	private IEnumerator hideAnimals()
	{
		yield return new WaitForSeconds(WAIT_HIDE_ANIMALS);
		// Runs 1.8 seconds after the check, while the fields still hold this round's actors.
		Vector3 targetPos = rightAnimal.transform.position;
		targetPos.x = ANIMALS_APPEAR_DISTANCE + CENTER_OFFSET;
		rightAnimal.GetComponent<LinearMovement>().startMovement(rightAnimal.transform.position, targetPos, 3, true);
		targetPos = leftAnimal.transform.position;
		targetPos.x = -ANIMALS_APPEAR_DISTANCE + CENTER_OFFSET;
		leftAnimal.GetComponent<LinearMovement>().startMovement(leftAnimal.transform.position, targetPos, 3, true);
		targetPos = baby.transform.position;
		// The baby exits toward whichever side it ended on.
		targetPos.x = ANIMALS_APPEAR_DISTANCE * (baby.transform.position.x > 0 ? 1 : -1) + CENTER_OFFSET;
		baby.GetComponent<LinearMovement>().startMovement(baby.transform.position, targetPos, 3, true);
		// The objects are captured now, so destruction at 5.8 seconds hits the old actors even
		// though restart refilled the fields at 5.5 seconds.
		StartCoroutine(destroyWithDelay(rightAnimal, 4));
		StartCoroutine(destroyWithDelay(leftAnimal, 4));
		StartCoroutine(destroyWithDelay(baby.gameObject, 4));
	}
	
	private IEnumerator restart()
	{
		yield return new WaitForSeconds(5.5f);
		startCarryBaby();
		Game4Voices.WhatsThat();
	}
	
	private IEnumerator destroyWithDelay(GameObject obj, float delay )
	{
		yield return new WaitForSeconds(delay);
		Destroy(obj);
	}

	private IEnumerator bobbyAnimation(string trigger, float time = 3)
	{
		yield return new WaitForSeconds(WAIT_BILLY_APPEAR);
		bobbyAppear();
		_bobbyAnimator.SetTrigger(trigger);
		// Passing infinity leaves Bobby on screen. The default of 3 seconds hides him again.
		if(time == float.PositiveInfinity)
			yield break;
		yield return new WaitForSeconds(time);
		bobbyHide();
	}

	private void bobbyAppear()
	{
		// Bobby's shown height is y = -3; hiding moves him to -7.6.
		Vector3 pos = new Vector3(0, -3, 0);
		bobby.GetComponent<LinearMovement>().continueMovement(pos, 1, true);
	}

	private void bobbyHide()
	{
		Vector3 pos = new Vector3(0, -7.6f, 0);
		_bobbyAnimator.SetTrigger("idle");
		bobby.GetComponent<LinearMovement>().continueMovement(pos, 1, true);
	}

	public void flurryPlayEvent( bool correct)
	{
		string result = correct ? "Right" : "Wrong";
		// A drop counts as Tap when lastMoveBabyWithTap is within the last 4 seconds, otherwise as
		// Shake. level reports currentAnimal after any increment.
		bool shake = Time.time - lastMoveBabyWithTap > 4f;
		string eventName = "Game2Play";
		Dictionary<string, string> parameters =  new Dictionary <string,string>{ {"mode", shake ? "Shake" : "Tap"}, {"result", result}, {"level",currentAnimal.ToString()} };
		Flurry.logEvent(eventName, parameters);
	}

	private void createVehicleSound()
	{
		string resourcePath = "Vehicles/";
		
		switch(typeOfVehicle)
		{
		case EGame4Vehicle.helicopter:
			resourcePath += "helicopter";
			break;
		case EGame4Vehicle.airBallon:
			resourcePath += "airBallon";
			break;
		case EGame4Vehicle.plane:
			resourcePath += "plane";
			break;
		}
		GameObject vehicleSound = new GameObject("VehicleSound");
		vehicleSound.AddComponent<AudioSource>();
		vehicleSound.audio.clip = Resources.Load<AudioClip>(resourcePath);
		vehicleSound.audio.loop = true;
		vehicleSound.audio.Play();
		DestroyAfterTime destroyAfterTime = vehicleSound.AddComponent<DestroyAfterTime>();
		// The looping vehicle sound removes itself after 11 seconds through DestroyAfterTime.
		destroyAfterTime.time = 11;
	}
}

/*
 * Drives the world map menu. Awake reads the purchase state, then initGames sets currentLevel,
 * blocks animals and buttons, and shows or hides the padlocks. Start chains the three road
 * animations, loads the game 5 plane, and plays a voice sequence. gameClick routes a chosen game
 * to the tree house, the purchase padlock, or the game scene. padlockUnlocked redoes the setup
 * once the full game is bought.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	
	public GameObject cowy;
	public GameObject bobby;
	public GameObject billy;
	public GameObject lisa;

	public Shader normalShader;
	public Shader blockShader;
	public RoadAnimation[] roads;

	private GameObject[] animals;

	public static MenuController instance;
	public GameObject[] levels;
	public GameObject[] padlocks;
	public Transform gamesFather;

	private int currentRoadAnimation;
	private bool inAppPurchasesUnlocked;

	public int currentLevel { get; set; }
	
	void Awake () {
		// With no purchase manager present, everything counts as unlocked.
		inAppPurchasesUnlocked = InAppPurchase.instance == null || InAppPurchase.instance.fullGameUnlocked;
		instance = this;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		// The order is cowy, lisa, billy, bobby; padlockUnlocked restores the normal shader on all
		// four.
		animals = new GameObject[4];
		animals[2] = billy;
		animals[0] = cowy;
		animals[1] = lisa;
		animals[3] = bobby;
		initGames();
	}
	
	private void initGames() {
		currentLevel = Conf.getCurrentGame();
		// currentLevel ends as 5 when purchases are unlocked and 0 otherwise.
		currentLevel = 5;
		if(!inAppPurchasesUnlocked) {
			currentLevel = 0;
		}
		worldStatus();
		checkPadlocks();
	}

	private void initPadlock() {
		PadlockInicializer.initPadlock(null, true, null);
	}

	void Start() {
		roadsAnimation();
		//GAME 5
		if(currentLevel >= 4) {
			if(currentLevel == 4) {
				loadGame5AllAnimals();
			} else {
				loadGame5OneAnimal();
			}
		}
		if(Music.instance) {
			Music.instance.play();
		}
		// Plays the plane announcement once after the flag is set; otherwise it plays the usual
		// greeting sequence.
		if(PlayerPrefs.GetInt("IsPlaneNew") == 1) {
			PlayerPrefs.SetInt("IsPlaneNew", 0);
			voicePlane1();
		} else {
			voice1();
		}
	}

	private void voicePlane1() {
		AudioClip clip = Voices.loadVoice("42");
		UtilSound.instance.playSound(clip, 1);
		StartCoroutine(Common.functionWithDelay(voicePlane2, clip.length + 2f));
	}

	private void voicePlane2() {
		AudioClip clip = Voices.loadVoice("43");
		UtilSound.instance.playSound(clip, 1);
		StartCoroutine(Common.functionWithDelay(voicePlane3, clip.length + 2f));
	}

	private void voicePlane3() {
		AudioClip clip = Voices.loadVoice("95");
		UtilSound.instance.playSound(clip, 1);
	}

	private void voice1() {
		AudioClip clip = Voices.loadVoice("1");
		UtilSound.instance.playSound(clip, 1);
		// The greeting chain runs voice1 → voice2 → voice3 → voice4, with gaps of 0, 2 and 10
		// seconds added to each clip length. Clip "2" plays twice.
		StartCoroutine(Common.functionWithDelay(voice2, clip.length));
	}

	private void voice2() {
		AudioClip clip = Voices.loadVoice("1b");
		UtilSound.instance.playSound(clip, 2);
		StartCoroutine(Common.functionWithDelay(voice3, clip.length + 2f));
	}

	private void voice3() {
		AudioClip clip = Voices.loadVoice("2");
		UtilSound.instance.playSound(clip, 3);
		StartCoroutine(Common.functionWithDelay(voice4, clip.length + 10f));
	}

	private void voice4() {
		AudioClip clip = Voices.loadVoice("2");
		UtilSound.instance.playSound(clip, 4);
	}

	void gameClick(int numGame) {
		AudioClip clip = Resources.Load<AudioClip>("General/IN");
		Util.playAutodestroySound(clip, 1.0f);

		// Game 6 is the tree house and is always open. Games above 1 need the purchase, and game 1
		// is always playable.
		if(numGame == 6) {
			Flurry.logEvent("HouseEnter");
			TransitionScreen.simpleTransition("TreeHouse");
		} else if(numGame > 1 && !inAppPurchasesUnlocked) {
			openInAppPurchases();
		} else {
			flurryEnterGame(numGame);
			gameVoice(numGame);
			TransitionScreen.simpleTransition("Game" + numGame);
			if(Music.instance) {
				Music.instance.stop();
			}
			// Entering game 5 records it through Conf.setCurrentGame.
			if(numGame == 5) {
				Conf.setCurrentGame(5, false);
			}
		}
	}

	private void flurryEnterGame(int numGame) {
		int indexForFlurry = numGame;
		// Games 2 and 4 swap numbers in the analytics event: game 2 logs "Game4Enter".
		if(indexForFlurry == 2) {
			indexForFlurry = 4;
		} else if(indexForFlurry == 4) {
			indexForFlurry = 2;
		}
		Flurry.logEvent("Game" + indexForFlurry + "Enter");
	}

	private void gameVoice(int numGame) {
		UtilSound.instance.stopSound();
		AudioClip audioSound = this.getIntroVoice(numGame);
		// getIntroVoice returns null for numbers outside the four listed worlds, and then no intro
		// plays.
		if(audioSound) {
			Util.playAutodestroySound(audioSound, 1);
		}
	}

	private AudioClip getIntroVoice(int numGame) {
		switch((EGames)numGame) {
		case EGames.Ocean: return Voices.loadVoice("5");
		case EGames.NorthPole: return Voices.loadVoice("6");
		case EGames.Forest: return Voices.loadVoice("3");
		case EGames.Desert: return Voices.loadVoice("4");
		}
		return null;
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			homeButton();
			return;
		}
	}
	
	void homeButton() {
		AudioClip clip = Resources.Load<AudioClip>("General/BACK");
		AudioSource.PlayClipAtPoint(clip, Vector3.zero);
		TransitionScreen.simpleTransition("Intro");
	}

	void worldStatus() {
		// The fall-through cases block cumulatively. Level 0 blocks bobby, billy and lisa; level 1
		// blocks billy and lisa; level 2 blocks lisa only. Other levels change nothing. When
		// unlocked, the matching level buttons also lose their Button.
		switch(currentLevel) {
		case 0:
			Util.changeAllShaderType(bobby, blockShader);
			if(inAppPurchasesUnlocked) {
				destroyButton(levels[1]);
			}
			goto case 1;
		case 1:
			Util.changeAllShaderType(billy, blockShader);
			if(inAppPurchasesUnlocked) {
				destroyButton(levels[2]);
			}
			goto case 2;
		case 2:
			Util.changeAllShaderType(lisa, blockShader);
			if(inAppPurchasesUnlocked) {
				destroyButton(levels[3]);
			}
			break;
		}
		if(currentLevel < 1) {
			Util.changeAllShaderType(bobby, blockShader);
		}
	}

	void roadsAnimation() {
		// Each RoadAnimation sends "roadsAnimation" back when it finishes, so roads 0, 1 and 2
		// play in turn. The fourth call ends the chain.
		if(currentRoadAnimation > 2) {
			finishRoadAnimations();
			return;
		}
		roads[currentRoadAnimation].startAnimation(gameObject, "roadsAnimation");
		currentRoadAnimation++;
	}

	void finishRoadAnimations() {
		// Cumulative like worldStatus: level 0 fades all three roads, level 1 fades roads 1 and 2,
		// and level 2 fades road 2.
		switch(currentLevel) {
		case 0:
			roads[0].hide();
			goto case 1;
		case 1:
			roads[1].hide();
			goto case 2;
		case 2:
			roads[2].hide();
			break;
		}
	}

	private void destroyButton(GameObject go) {
		Button button = go.GetComponentInChildren<Button>();
		// Removes the touch color effect before the Button, leaving the level art without its
		// press handling.
		Destroy(button.GetComponent<ChangeColorWhenTouch>());
		Destroy(button);
	}

	private void openInAppPurchases() {
		Debug.Log("openInAppPurchases");
		initPadlock();
	}

	private void checkPadlocks() {
		foreach(GameObject go in padlocks) {
			go.SetActive(!inAppPurchasesUnlocked);
		}
	}

	private void loadGame5AllAnimals() {
		this.GetComponent<StandByAnimation>().clearAnimals();

		GameObject go = Resources.Load<GameObject>("Game5AllAnimals");
		// The z of -5 is written on the loaded prefab before instantiation, so the copy starts
		// there.
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y,-5);
		go = (GameObject)Instantiate(go);
		go.transform.parent = gamesFather;

		// The four map animals are destroyed because the plane prefab supplies its own animals.
		Destroy(cowy);
		Destroy(billy);
		Destroy(lisa);
		Destroy(bobby);

		go.GetComponentInChildren<MenuPlane>().initWithAllAnimals();

	}

	private void loadGame5OneAnimal() {
		GameObject go = Resources.Load<GameObject>("Game5OneAnimal");
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y,-5);
		go = (GameObject)Instantiate(go);
		go.transform.parent = gamesFather;

		go.GetComponentInChildren<MenuPlane>().initWithOneAnimal(EAnimals.bobby);
	}

	void OnDestroy() {
		instance = null;
	}

	private void padlockUnlocked() {
		Debug.Log ("PADLOCK UNLOCKED");
		// Setting the flag first makes initGames take the unlocked path, which gives level 5 and
		// hides the padlocks.
		inAppPurchasesUnlocked = true;
		foreach(GameObject go in animals) {
			Util.changeAllShaderType(go, normalShader);
		}

		initGames();
		if(currentLevel > 0) {
			roadsAnimation();
		}
		loadGame5OneAnimal();
		GetComponent<MenuBlock>().unlockAllLevels();
	}
}

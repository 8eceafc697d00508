/*
 * Picks and plays the spoken lines of the fruit game, reading animal, fruit, count and round from
 * Game3Controller. wantFruitVoice plays the animal's request and the fruit name, then after a
 * pause the remaining count, and 2 seconds later starts AFK counting. The other methods map game
 * state to voice ids for the controller and the AFK reminders.
 */
using UnityEngine;

public class Game3Voices : MonoBehaviour {
	private const int PRIORITY_FRUIT_VOICE = 7;
	public	static Game3Voices	instance;

	public	int				timesWrong = 0;
	public	EGender			gender;
	void Awake () {
		instance = this;
	}

	public void introVoice (SimpleFunction callback){
		UtilSound.GameSound s = new UtilSound.GameSound (new AudioClip[2]{Voices.loadVoice("59"), Voices.loadVoice("60")}, SoundPriority.LOW, 1);
		UtilSound.instance.playSound (s);
		// The callback fires s.length seconds after the two clips start.
		StartCoroutine(Common.functionWithDelay (callback, s.length));
	}

	public void wantFruitVoice (){
		// Gender must be set before clips are chosen, because later gender-specific lines read it.
		updateGender ();
		UtilSound.GameSound s = new UtilSound.GameSound (new AudioClip[2]{getAnimalWantClip (), getFruitVoiceClip ()}, SoundPriority.NORMAL, 1);
		UtilSound.instance.playSound (s);
		// voice5 runs 2 seconds after the request would end.
		StartCoroutine(Common.functionWithDelay (voice5, s.length + 2));
	}
	
	public void voice5(){
		numberVoice ();
		StartCoroutine(Common.functionWithDelay (Game3AFKVoices.startCounting, 2));
	}

	public static void animalVoiceWrapper(){
		instance.wantFruitVoice ();
	}

	public AudioClip getAnimalWantClip(){
		switch (Game3Controller.instance.currentAnimal) {
		case EAnimals.cowy:
			return Voices.loadVoice("61");
		case EAnimals.lisa:
			return Voices.loadVoice("62");
		case EAnimals.billy:
			return Voices.loadVoice("63");
		}
		// An animal not listed here yields null.
		return null;
	}

	private void updateGender(){
		switch (Game3Controller.instance.currentAnimal) {
		case EAnimals.cowy:
			gender = EGender.girl;
			break;
		case EAnimals.lisa:
			gender = EGender.girl;
			break;
		case EAnimals.billy:
			gender = EGender.boy;
			break;
		}
	}

	public void numberVoice (){
		// A count of 0 has no clip, so it logs an error and plays nothing.
		if(Game3Controller.instance.numFruits == 0){
			Debug.LogError("No deberia");
			return;
		}
		
		UtilSound.instance.playSound (getNumberVoiceClip(), 6);
	}

	private AudioClip getNumberVoiceClip(){
		// Counts 1–9 map to clips, and only 1 has a boy variant. Any other value returns null.
		switch (Game3Controller.instance.numFruits) {
		case 1:
			return Voices.loadVoice(gender == EGender.boy ? "70b" : "70");
		case 2:
			return Voices.loadVoice("86");
		case 3:
			return Voices.loadVoice("87");
		case 4:
			return Voices.loadVoice("88");
		case 5:
			return Voices.loadVoice("89");
		case 6:
			return Voices.loadVoice("90");
		case 7:
			return Voices.loadVoice("91");
		case 8:
			return Voices.loadVoice("92");
		case 9:
			return Voices.loadVoice("93");
		}
		return null;
	}

	public static AudioClip onlyOneLeft (){
		AudioClip clip = null;
		// Returns null unless exactly one fruit is left.
		if(Game3Controller.instance.numFruits == 1){
			clip = Util.PlayGenderVoice(instance.gender, "70b", "70", 6);
		}
		return clip;
	}

	public void fruitVoiceWrapper(){
		UtilSound.instance.playSound (getFruitVoiceClip(), PRIORITY_FRUIT_VOICE);
	}

	private AudioClip getFruitVoiceClip(){
		switch (Game3Controller.instance.currentFruitType) {
		case EGame3Fruits.cerezas:
			return Voices.loadVoice("64");
		case EGame3Fruits.manzana:
			return Voices.loadVoice("65");
		case EGame3Fruits.platano:
			return Voices.loadVoice("66");
		case EGame3Fruits.uvas:
			return Voices.loadVoice("67");
		case EGame3Fruits.naranja:
			return Voices.loadVoice("68");
		}
		return null;
	}

	public void wrongVoice (){
		// The counter increments before the switch, so the first wrong answer is case 1. Case 1
		// plays the gendered line, case 2 adds the fruit name 0.5 s after it, case 3 plays "84"
		// then "81", and higher counts play the gendered line then "81".
		timesWrong++;
		switch(timesWrong){
		case 0:
			break;
		case 1:
			UtilSound.PlayVoice(gender == EGender.girl ? "79" : "80", PRIORITY_FRUIT_VOICE);
			break;
		case 2:
			{
			AudioClip s = gender == EGender.girl ? UtilSound.PlayVoice("79", PRIORITY_FRUIT_VOICE) : UtilSound.PlayVoice("80", PRIORITY_FRUIT_VOICE);
			StartCoroutine(Common.functionWithDelay (fruitVoiceWrapper, s.length + 0.5f));
			}
			break;
		case 3:
			{
			AudioClip s = UtilSound.PlayVoice("84", PRIORITY_FRUIT_VOICE);
			StartCoroutine(Common.functionWithDelay (wrongVoice2, s.length));
			}
			break;
		default:
			{
			AudioClip s = gender == EGender.girl ? UtilSound.PlayVoice("79", PRIORITY_FRUIT_VOICE) : UtilSound.PlayVoice("80", PRIORITY_FRUIT_VOICE);
			StartCoroutine(Common.functionWithDelay (wrongVoice2, s.length));
			}
			break;
		}
	}

	public void wrongVoice2(){
		UtilSound.PlayVoice("81", PRIORITY_FRUIT_VOICE);
	}
	
	public AudioClip correctVoice (){
		AudioClip clip = Voices.loadVoice("82");
		UtilSound.instance.playSound (clip, PRIORITY_FRUIT_VOICE);
		return clip;
	}
	
	public void finishVoice (){
		// Runs after finish has incremented currentRound, so cases 1–5 cover the five rounds. Any
		// other value plays nothing.
		switch (Game3Controller.instance.currentRound) {
		case 1:
			UtilSound.PlayVoice("83", 8);
			break;
		case 2:
			UtilSound.PlayVoice("82", 8);
			break;
		case 3:
			UtilSound.PlayVoice("83b", 8);
			break;
		case 4:
			UtilSound.PlayVoice("82", 8);
			break;
		case 5:
			UtilSound.PlayVoice("83", 8);
			break;
		}
	}

	void OnDestroy(){
		instance = null;
	}
}

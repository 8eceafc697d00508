/*
 * Plays the spoken prompts for game 5, chaining clips by waiting each clip's length before
 * starting the next. The flow is first intro, then animal voice, then object voice. Awake reads
 * the animal and the target element from Game5Controller, which must already exist. SetVariables
 * lets the controller refresh them later. The intro branch depends on the "FirstTimeSky"
 * PlayerPrefs flag. The static instance lets other scripts call the correct and incorrect voice
 * methods, and it is cleared on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game5Voices : MonoBehaviour {

	public static Game5Voices instance;
	public EAnimals animal;
	public ElementsGroup type;
	public int elementType;
	public int numberOfTimesCorrect;

	/// <summary>
	/// Maps each instrument to its voice id; objectVoice uses it when the element group is
	/// instruments.
	/// </summary>
	private Dictionary<EGame1Instrument, string> instrumentsDictionary = new Dictionary<EGame1Instrument, string>(){
		{EGame1Instrument.piano, Voices.P18},
		{EGame1Instrument.guitarra, Voices.P19},
		{EGame1Instrument.flauta, Voices.P20},
		{EGame1Instrument.bateria, Voices.P21},
		{EGame1Instrument.violin, Voices.P22},
	} ;

	private Dictionary<EToys, string> toysDictionary = new Dictionary<EToys, string>() {
		{EToys.doll, Voices.P30},
		{EToys.bike, Voices.P31},
		{EToys.ball, Voices.P32},
		{EToys.train, Voices.P33},
		{EToys.teddy, Voices.P34}
	};

	private Dictionary<EGame3Fruits, string> fruitsDictionary = new Dictionary<EGame3Fruits, string>() {
		{EGame3Fruits.cerezas, Voices.P64},
		{EGame3Fruits.manzana, Voices.P65},
		{EGame3Fruits.platano, Voices.P66},
		{EGame3Fruits.uvas, Voices.P67},
		{EGame3Fruits.naranja, Voices.P68}
	};

	void Awake(){
		instance = this;
		animal = Game5Controller.instance.animal.type;
		// Initial values come from randomElements, while SetVariables reads typeOfObject and
		// objectNumber instead.
		type = Game5Controller.instance.randomElements._elementOfGame;
		elementType = Game5Controller.instance.randomElements._elementType;
	}

	public void SetVariables() {
		animal = Game5Controller.instance.animal.type;
		type = Game5Controller.instance.typeOfObject;
		elementType = Game5Controller.instance.objectNumber;
	}
	
	public void Start(){
		introVoice1();
	}

	public void introVoice1(){
		//es la primera vez?
		if(PlayerPrefs.GetInt("FirstTimeSky") == 1 || !PlayerPrefs.HasKey("FirstTimeSky") ){
			AudioClip clip = UtilSound.PlayVoice( "94", 1 );
			StartCoroutine( Common.functionWithDelay(introVoice2, clip.length) );
		}
		else{
			AudioClip clip = UtilSound.PlayVoice( "96", 1 );
			StartCoroutine( Common.functionWithDelay(animalVoice , clip.length) );
		}
	}
	public void introVoice2(){
		AudioClip clip = UtilSound.PlayVoice( "95", 1 );
		// Stores 0 so that later sessions take the short "96" branch.
		PlayerPrefs.SetInt("FirstTimeSky", 0);
		StartCoroutine( Common.functionWithDelay(animalVoice , clip.length) );
	}

	public void animalVoice(){
		AudioClip clip = null;
		// Each animal has its own clip; the object voice is scheduled after that clip ends.
		switch(animal){
		case EAnimals.cowy: 	clip = UtilSound.PlayVoice( "27", 3 ); break;
		case EAnimals.billy: 	clip = UtilSound.PlayVoice( "28", 3 ); break;
		case EAnimals.lisa: 	clip = UtilSound.PlayVoice( "29", 3 ); break;
		}
		StartCoroutine( Common.functionWithDelay(objectVoice, clip.length) );
	}

	public void objectVoice(){
		string objectVoice = string.Empty;
		// elementType is cast to the enum of the current group, so the same integer names a
		// different item in each group. TryGetValue sets objectVoice to null when the key is
		// absent.
		switch(type){
		case ElementsGroup.instruments: 
			instrumentsDictionary.TryGetValue((EGame1Instrument)elementType, out objectVoice);
			break;
		case ElementsGroup.fruits: 
			fruitsDictionary.TryGetValue((EGame3Fruits)elementType, out objectVoice);
			break;
		case ElementsGroup.toys: 
			toysDictionary.TryGetValue((EToys)elementType, out objectVoice);
			break;
		}
		UtilSound.PlayVoice(objectVoice, 4);
	}
	
	/// <summary>
	/// The correct-answer methods return the clip so the caller can time its next step by the clip
	/// length.
	/// </summary>
	public AudioClip correctVoice1(){
		return UtilSound.PlayVoice( "82", 2 );
	}
	public AudioClip correctVoice2(){
		return UtilSound.PlayVoice( "83b", 2 );
	}
	public AudioClip correctVoice3(){
		return UtilSound.PlayVoice( "83", 2 );
	}
	public AudioClip prelastVoice3(){
		return UtilSound.PlayVoice( "81", 2 );
	}
	public AudioClip finalCorrectVoice(){
		return UtilSound.PlayVoice( "83", 2 );
	}
	public void final2CorrectVoice(){
		UtilSound.PlayVoice( "58", 2 );
	}
	public void finalIncorrectVoice(){
		AudioClip clip = UtilSound.PlayVoice( "84", 2 );
		// After the "84" clip the animal prompt repeats, which in turn repeats the object prompt.
		StartCoroutine( Common.functionWithDelay(animalVoice, clip.length + 0.001f) );
	}
	public void final2IncorrectVoice(){
		UtilSound.PlayVoice( "81", 2 );
	}
	public void incorrectVoice(){
		AudioClip clip = UtilSound.PlayVoice( "84", 2 );
		StartCoroutine( Common.functionWithDelay(animalVoice, clip.length + 0.001f) );
	}
	
	void OnDestroy(){
		instance = null;
	}
	
}

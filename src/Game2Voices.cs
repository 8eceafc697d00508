/*
 * Plays the game's spoken lines and chains multi-part lines by scheduling each next clip after the
 * current clip's length with Common.functionWithDelay. Game2Controller sets animal, toy and gender
 * at the start of each round, and these fields pick which clip plays. The instance is static, so
 * the controller, Toy and Game2AFKVoices call it directly.
 */
using UnityEngine;

public class Game2Voices : MonoBehaviour 
{
	public static Game2Voices instance;
	
	public EAnimals animal = EAnimals.billy;
	public EToys toy = EToys.ball;
	public EGender gender;

	public bool bottomVoicePlayed = false;

	public void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Plays two intro clips as one sound that blocks other audio, then calls the callback half a
	/// second after the whole sound's length.
	/// </summary>
	public void introVoice(SimpleFunction callBack)
	{
		UtilSound.GameSound intro = new UtilSound.GameSound(
			new AudioClip[]{
				Voices.loadVoice("39"),
				Voices.loadVoice("26")
			}, SoundPriority.eBlockOtherAudio,new float[] {0.5f},1f             
         );		
		UtilSound.instance.playSound(intro);
		StartCoroutine(Common.functionWithDelay(callBack, (intro.length + 0.5f)));
	}

	public void animalVoiceWrapper()
	{
		animalVoice();
	}

	/// <summary>
	/// Plays the current animal's line at the given priority, then the current toy's name once that
	/// clip ends. The animal clip is returned so callers can time actions after it.
	/// </summary>
	public AudioClip animalVoice(int priority = 7)
	{
		AudioClip audioClip = null;

		switch(animal)
		{
			case EAnimals.cowy: audioClip = UtilSound.PlayVoice("27", priority);
				break;
			case EAnimals.lisa: audioClip = UtilSound.PlayVoice("29", priority);
				break;
			case EAnimals.billy: audioClip = UtilSound.PlayVoice("28", priority);
				break;
		}

		StartCoroutine(Common.functionWithDelay(ToyVoiceWrapper, audioClip.length));
		return audioClip;
	}
	
	public void ToyVoiceWrapper()
	{
		ToyVoice(toy);
	}

	/// <summary>
	/// Toy names play at priority 8 and the clip is returned for timing. platformButton waits its
	/// length plus one second.
	/// </summary>
	public AudioClip ToyVoice(EToys t)
	{
		AudioClip clip = null;
		switch(t)
		{
			case EToys.doll: clip = UtilSound.PlayVoice("30", 8);
				break;
			case EToys.bike: clip = UtilSound.PlayVoice("31", 8);
				break;
			case EToys.ball: clip = UtilSound.PlayVoice("32", 8);
				break;
			case EToys.train: clip = UtilSound.PlayVoice("33", 8);
				break;
			case EToys.teddy: clip = UtilSound.PlayVoice("34", 8);
				break;
		}

		return clip;
	}

	public static void PlatformVoice()
	{
		UtilSound.PlayVoice("10", 5);
	}

	public void correctVoice1()
	{
		UtilSound.PlayVoice("83", 6);
	}

	public void correctVoice2()
	{
		UtilSound.PlayVoice("82", 6);
	}

	public void correctVoice3()
	{
		UtilSound.PlayVoice("83b", 6);
	}

	public void finalCorrectVoice1()
	{
		UtilSound.PlayVoice("83", 6);
	}

	/// <summary>
	/// The first clip of a three-part chain, where each part starts after the previous clip's
	/// length.
	/// </summary>
	public void incorrectPosition1()
	{
		AudioClip clip = UtilSound.PlayVoice("84", 6);
		StartCoroutine(Common.functionWithDelay(incorrectPosition2, clip.length));
	}

	public void incorrectPosition2()
	{
		AudioClip clip = UtilSound.PlayVoice("36", 6);
		StartCoroutine(Common.functionWithDelay(incorrectPosition3, clip.length));
	}

	public void incorrectPosition3()
	{
		UtilSound.PlayVoice("35", 6);
	}

	public void incorrectObject()
	{
		// The opening clip is picked by gender, one for billy and another for the other animals.
		AudioClip clip = UtilSound.PlayVoice(gender == EGender.boy? "79": "80", 6);
		StartCoroutine(Common.functionWithDelay(incorrectObject2, clip.length));
	}

	public void incorrectObject2()
	{
		AudioClip clip = UtilSound.PlayVoice("35", 6);
		StartCoroutine(Common.functionWithDelay(incorrectObject3, clip.length));
	}
	
	public void incorrectObject3()
	{
		UtilSound.PlayVoice("36", 6);
	}

	public void bottomPartVoice()
	{
		// Plays at most once per round, because the controller clears the flag in restart. Column
		// 1 has no case, so nothing plays there, but the flag is still set.
		if(bottomVoicePlayed)
			return;
		bottomVoicePlayed = true;

		switch(Game2Controller.instance.animalPosition)
		{
			case 0:UtilSound.PlayVoice("12", 5);
				break;
			case 2:UtilSound.PlayVoice("11", 5);
				break;
		}
	}

	void OnDestroy() 
	{
		instance = null;	
	}

}

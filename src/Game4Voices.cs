/*
 * Static narration helpers. They play clips through UtilSound.PlayVoice, chosen by
 * Game4Controller.instance's vehicle, animal, mistake count or match index. Most return the clip
 * so callers can time follow-ups by its length. Chained lines run on the controller's coroutines
 * through Common.functionWithDelay, because static methods have no instance of their own to host
 * them.
 */
using UnityEngine;

public class Game4Voices : MonoBehaviour {

	public static AudioClip IntroVoice()
	{
		return UtilSound.PlayVoice("40", 0);
	}

	public static void WhatsThat()
	{
		AudioClip clip = UtilSound.PlayVoice("42", 2);
		// The vehicle line follows 1 second after the question ends.
		Game4Controller.instance.StartCoroutine(Common.functionWithDelay(vehicleVoice,clip.length+ 1));
	}

	public static void vehicleVoice()
	{
		switch(Game4Controller.instance.typeOfVehicle)
		{
			case EGame4Vehicle.plane:
				UtilSound.PlayVoice("43", 3);
					break;
			case EGame4Vehicle.airBallon:
				UtilSound.PlayVoice("44", 3);
					break;
			case EGame4Vehicle.helicopter:
				UtilSound.PlayVoice("45", 3);
					break;
		}
	}

	public static AudioClip BobbyShow()
	{
		return UtilSound.PlayVoice("41", 1);
	}

	public static AudioClip Unhappy()
	{
		AudioClip clip = null;
		// checkBabySide increments timesWrong before calling this, so case 0 only logs a warning
		// and returns null.
		switch(Game4Controller.instance.timesWrong)
		{
			case 0:
					Debug.LogWarning("Deberia entrar almenos con un fallo");
					break;
			// The first two mistakes follow up with the animal's line, the third with keepGoing,
			// and later ones get only the base clip.
			case 1:
					clip = UtilSound.PlayVoice("57", 6);
					Game4Controller.instance.StartCoroutine(Common.functionWithDelay(PlayVoiceAnimalWrapper,clip.length));
					break;
			case 2:
					clip = UtilSound.PlayVoice("84", 6);
					Game4Controller.instance.StartCoroutine(Common.functionWithDelay(PlayVoiceAnimalWrapper,clip.length));
					break;
			case 3:
					clip = UtilSound.PlayVoice("57", 6);
					Game4Controller.instance.StartCoroutine(Common.functionWithDelay(keepGoing,clip.length));
					break;
			default:
					clip = UtilSound.PlayVoice("57", 6);
					break;
		}
		return clip;
	}

	private static void keepGoing()
	{
		UtilSound.PlayVoice("81",7);
	}

	/// <summary>
	/// The priority defaults to 7; the AFK reminder passes 0.
	/// </summary>
	public static AudioClip Animals(int priority = 7)
	{
		AudioClip clip = null;

		switch(Game4Controller.instance.typeOfAnimal)
		{
			case EGame4Animals.polarFox:
					clip = UtilSound.PlayVoice("51",priority);
						break;
			case EGame4Animals.penguin:
					clip = UtilSound.PlayVoice("52",priority);
						break;
			case EGame4Animals.polarHare:
					clip = UtilSound.PlayVoice("53",priority);
						break;
			case EGame4Animals.polarBear:
					clip = UtilSound.PlayVoice("54",priority);
						break;
			case EGame4Animals.seal:
					clip = UtilSound.PlayVoice("55",priority);
						break;
		}
		return clip;
	}

	/// <summary>
	/// Keyed by match index. Only index 4, the final match, queues together after its clip, and
	/// other indexes return null.
	/// </summary>
	public static AudioClip Happy(int currentAnimal)
	{
		AudioClip clip = null;
		switch(currentAnimal)
		{
			case 0:
					clip = UtilSound.PlayVoice("83", 6);
						break;
			case 1:
					clip = UtilSound.PlayVoice("82", 6);
						break;
			case 2:
					clip = UtilSound.PlayVoice("83b", 6);
						break;
			case 3:
					clip = UtilSound.PlayVoice("82", 6);
						break;
			case 4:
					clip = UtilSound.PlayVoice("83", 6);
					Game4Controller.instance.StartCoroutine(Common.functionWithDelay(together,clip.length));
						break;
		}
		return clip;
	}

	public static void together()
	{
		UtilSound.PlayVoice("56",8);
	}

	/// <summary>
	/// Adapts PlayVoiceAnimal to the parameterless delegate that functionWithDelay expects.
	/// </summary>
	public static void PlayVoiceAnimalWrapper()
	{
		PlayVoiceAnimal(5);
	}

	public static AudioClip PlayVoiceAnimal(int priority = 5)
	{
		AudioClip clip = null;

		switch(Game4Controller.instance.typeOfAnimal)
		{
			case EGame4Animals.penguin:
					clip = UtilSound.PlayVoice("47", priority);
						break;
			case EGame4Animals.polarFox:
					clip = UtilSound.PlayVoice("47b", priority);
						break;
			case EGame4Animals.polarBear:
					clip = UtilSound.PlayVoice("48", priority);
						break;
			case EGame4Animals.polarHare:
					clip = UtilSound.PlayVoice("49", priority);
						break;
			case EGame4Animals.seal:
					clip = UtilSound.PlayVoice("50", priority);
						break;
		}
		return clip;
	}
}

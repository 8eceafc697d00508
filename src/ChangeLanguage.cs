/*
 * Switches the voice language when a language button is pressed. It plays a click, saves the code
 * under VOICE_SELECTED, sets Voices.lang, moves the shared selection outline onto this button and
 * can close the settings panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeLanguage : MonoBehaviour 
{
	public SettingsManager settingsMovement;

	public GameObject selectionImage;

	public bool closeSettings;

	public void Change(string languageCode)
	{
		//Play sound
		AudioClip clickButton = Resources.Load<AudioClip>("General/BACK");
		if(clickButton != null)
		    AudioSource.PlayClipAtPoint(clickButton, Vector3.zero);
		
		PlayerPrefs.SetString("VOICE_SELECTED", languageCode);
		Voices.lang = languageCode;

		if (selectionImage != null)
		{
			repositionSelectionImage();
		}

		if (closeSettings)
		{
			settingsMovement.CloseSettings();
		}

		Flurry.logEvent("ClickLanguage", new Dictionary<string, string>() {{"language", languageCode}});

	}

	public void repositionSelectionImage()
	{
		selectionImage.transform.localPosition = transform.localPosition;
	}
}

using UnityEngine;

[System.Serializable]
public class FlurryParameters
{

	[HideInInspector]
	public string platformName;
	/// si flurryPlatformEvent si distinto del none se utilizara en lugar
	/// del EPlatform General
	public FlurryPlatform flurryPlatformEvent;

	/// Identificador de la platafora desde itunes, para poder ver los comentario desde Rate Us
	public string appleKey;

	public string androidKey;

	public void inicialize(){
		// Depends on GeneralProperties.instance already being set, so it must only run from
		// GeneralProperties.Awake after the instance is assigned; defaultPlatform falls back to the general
		// platform name.
		platformName = flurryPlatformEvent == FlurryPlatform.defaultPlatform ? GeneralProperties.instance.platform.ToString() : flurryPlatformEvent.ToString();
	}
}

using UnityEngine;

[ExecuteInEditMode]
public class GeneralProperties : MonoBehaviour
{
	// Referencia global a esta clase
	public static GeneralProperties instance;

	// Nombre en clave del juego para carpetas de recursos de xcode, manifest de android
	public string codeName;

	// Nombre del juego
	public string gameName;

	// nombre de la plataforma, define el costumize del manifiesto de android y botones de ios.
	public EPlatform platform;
	// AppleId del juego para el rate us
	public string appleId;

	// Parametros relativos a Flurry Analytics
	public FlurryParameters flurryParameters;

	// Opciones comunes del juego
	public CommonOptions commonOptions;

	// Colores comunes que utilizaran los juegos
	public CommonColours commonColours;

	void Awake ()
	{
		if (instance != null) {
			Destroy (this);
			return;
		} else {
			instance = this;
		}

		flurryParameters.inicialize ();
		switch (platform) {
		case EPlatform.none:
			commonOptions.ads = commonOptions.rateUs = false;
			break;
		case EPlatform.apple:
#if UNITY_ANDROID
                Debug.LogWarning ("Estas en Android y tienes seleccionado Apple");
#endif
			break;
		case EPlatform.googlePlay:
		case EPlatform.amazon:
			break;
		}

		DontDestroyOnLoad (gameObject);
		transform.parent = null;

		Common.generalColor = commonColours.generalColor;
		Common.adsPopupColor = commonColours.adsPopupColor;
		Common.adsIconBackgroundColor = commonColours.adsIconBackgroundColor;

	}
}

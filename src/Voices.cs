/*
 * Keeps the chosen voice language as a folder code that is used to load voice clips from
 * Resources. The first Voices object becomes a persistent singleton and restores the saved code
 * from PlayerPrefs. On first launch, or when no code is saved, it either opens the selection popup
 * or derives a default from the UI language. setLang and setDefaultLanguage both store their
 * result.
 */
using UnityEngine;
using System.Collections.Generic;

public class Voices : MonoBehaviour
{

	public static Voices instance;

	public static Dictionary<int, string> dic = new Dictionary<int, string> ()
	{
		{(int)VoicesLang.english,"en"},
		{(int)VoicesLang.spanish,"es"},
		{(int)VoicesLang.chinese,"zh"},
		{(int)VoicesLang.portuguese,"pt"}
	};

	public static string lang;

	public const string P18 = "18", P19 = "19", P20 = "20", P21 = "21", P22 = "22";
	public const string P30 = "30", P31 = "31", P32 = "32", P33 = "33", P34 = "34";
	public const string P64 = "64", P65 = "65", P66 = "66", P67 = "67", P68 = "68";

	public bool startPopUp = true;

	public bool portuguese = true;
	
	public enum VoicesLang{
		english,
		spanish,
		chinese,
		portuguese
	}

	public static void setLang(VoicesLang language) {
		// Out-of-range values fall back to the UI-language default; an example is -1, which comes
		// from closing the popup without choosing a flag.
		if ((int)language < 0 || (int)language > 3)
			setDefaultLanguage();
		else
			lang = dic[(int)language];
		PlayerPrefs.SetString("VOICE_SELECTED", lang);
	}

	void Awake() {
		if (instance != null)
		{
			Destroy (gameObject);
			return;
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

		lang = PlayerPrefs.GetString ("VOICE_SELECTED");
		bool firstTimeStart = PlayerPrefs.GetInt ("VOICES_FIRST_TIME") == 0;

		// On first launch the popup or default runs even if a code is already stored; on later
		// launches it returns early when one is saved.
		if (firstTimeStart)
			PlayerPrefs.SetInt ("VOICES_FIRST_TIME", 1);
		else if (!string.IsNullOrEmpty (lang))
			return;
		if (startPopUp)
			makeSelectVoicePopup();
		else 
			setDefaultLanguage();
	}

	public static void setDefaultLanguage() {
		switch (Lang.languageSelected) {
		case ELang.eChinese:
		case ELang.eChineseTraditional:
			lang = dic[(int)VoicesLang.chinese];
			break;
		case ELang.eSpanish:
			lang = dic[(int)VoicesLang.spanish];
			break;
		case ELang.ePortuguese:
			// Reads instance, so a live Voices object must exist; when Portuguese is disabled,
			// English is used instead.
			if (instance.portuguese)
				lang = dic[(int)VoicesLang.portuguese];
			else
				lang = dic[(int)VoicesLang.english];
			break;
		default:
			lang = dic[(int)VoicesLang.english];
			break;
		}

		PlayerPrefs.SetString("VOICE_SELECTED", lang);

	}

	private void makeSelectVoicePopup() {
		GameObject go = Resources.Load<GameObject>("Prefabs/SelectLanguagePopUp");
		go = (GameObject)Instantiate (go);
	}

	void OnDestroy() {
		if (instance == this)
			instance = null;
	}

	public static AudioClip loadVoice(string voiceName) {
		// For example, lang es and voiceName hello load the clip at es/hello under Resources.
		string route = lang + "/" + voiceName;
		return Resources.Load<AudioClip>(route);
	}


}

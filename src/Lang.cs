/*
 * Turns the device's system language into an ELang value, and from that into a language code or an
 * interface text. languageSelected is worked out again on every read, so currentLanguageCode and
 * getText follow the system language without keeping any state. Text lookup falls back one key at
 * a time: a language missing from one key still gets its own text for the keys that have it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The interface language, taken from the device's language; English when the game has no such
/// language.
/// </summary>
public static class Lang {

	/// <summary>
	/// Code of each language, as the keys of the promo and configuration texts.
	/// </summary>
	public static readonly Dictionary<ELang, string> code = new Dictionary<ELang, string>() {
		{ELang.eEnglish, "en"},
		{ELang.eSpanish, "es"},
		{ELang.eGerman, "de"},
		{ELang.eChinese, "zh"},
		{ELang.ePortuguese, "pt"},
		{ELang.eRussian, "ru"},
		{ELang.eJapanese, "ja"},
		{ELang.eFrench, "fr"},
		{ELang.eKorea, "ko"},
		{ELang.eSwedish, "sv"},
		{ELang.eItalian, "it"},
		{ELang.eChineseTraditional, "zh-TW"},
		{ELang.eThai, "th"},
		{ELang.eIndonesian, "id"},
		{ELang.eTurkish, "tr"}
	};

	/// <summary>
	/// Interface texts by key; a language missing from a key shows the English one.
	/// </summary>
	static readonly Dictionary<string, Dictionary<ELang, string>> texts = new Dictionary<string, Dictionary<ELang, string>>() {
		{"forParents", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "For parents"},
			{ELang.eSpanish, "Para padres"},
			{ELang.ePortuguese, "Para os pais"},
			{ELang.eChinese, "家长专区"}
		}},
		{"languagePopUp", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "Choose a language"},
			{ELang.eSpanish, "Elige un idioma"},
			{ELang.ePortuguese, "Escolha um idioma"},
			{ELang.eChinese, "选择语言"}
		}},
		{"padlockText", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "Unlock all the worlds and play with all the animals!"},
			{ELang.eSpanish, "¡Desbloquea todos los mundos y juega con todos los animales!"}
		}},
		{"padlockBuy", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "Buy"},
			{ELang.eSpanish, "Comprar"}
		}},
		{"padlockRestore", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "Restore purchases"},
			{ELang.eSpanish, "Restaurar compras"}
		}},
		{"padlockRestoreNone", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "No purchase to restore"},
			{ELang.eSpanish, "No hay compras que restaurar"}
		}},
		{"padlockRestoreFailed", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "Could not restore purchases"},
			{ELang.eSpanish, "No se han podido restaurar las compras"}
		}},
		{"parentalBears", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "For grown-ups: touch the bear"},
			{ELang.eSpanish, "Para adultos: toca el oso"}
		}},
		{"parentalBear", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "Bear"},
			{ELang.eSpanish, "Oso"}
		}},
		{"parentalCat", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "Cat"},
			{ELang.eSpanish, "Gato"}
		}},
		{"parentalDog", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "Dog"},
			{ELang.eSpanish, "Perro"}
		}},
		{"parentalCow", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "Cow"},
			{ELang.eSpanish, "Vaca"}
		}},
		{"parentalSum", new Dictionary<ELang, string>() {
			{ELang.eEnglish, "For grown-ups: solve"},
			{ELang.eSpanish, "Para adultos: resuelve"}
		}}
	};

	/// <summary>
	/// Unity 4 has one Chinese, read as simplified.
	/// </summary>
	public static ELang languageSelected {
		// Any system language without a case below reads as eEnglish; for example, a Dutch device
		// gets eEnglish and the code en.
		get {
			switch (Application.systemLanguage) {
			case SystemLanguage.Spanish: return ELang.eSpanish;
			case SystemLanguage.German: return ELang.eGerman;
			case SystemLanguage.Chinese: return ELang.eChinese;
			case SystemLanguage.Portuguese: return ELang.ePortuguese;
			case SystemLanguage.Russian: return ELang.eRussian;
			case SystemLanguage.Japanese: return ELang.eJapanese;
			case SystemLanguage.French: return ELang.eFrench;
			case SystemLanguage.Korean: return ELang.eKorea;
			case SystemLanguage.Swedish: return ELang.eSwedish;
			case SystemLanguage.Italian: return ELang.eItalian;
			case SystemLanguage.Thai: return ELang.eThai;
			case SystemLanguage.Indonesian: return ELang.eIndonesian;
			case SystemLanguage.Turkish: return ELang.eTurkish;
			default: return ELang.eEnglish;
			}
		}
	}

	/// <summary>
	/// Every value that languageSelected can return has an entry in code, so this lookup does not
	/// throw; a Spanish device gets "es".
	/// </summary>
	public static string currentLanguageCode {
		get {
			return code[languageSelected];
		}
	}

	/// <summary>
	/// The font is loaded from Resources on each read rather than kept. Resources.Load gives null
	/// when no font sits at Fonts/bold.
	/// </summary>
	public static Font boldFont {
		get {
			return Resources.Load<Font>("Fonts/bold");
		}
	}

	/// <summary>
	/// A key that is absent from texts throws KeyNotFoundException from this indexer instead of
	/// falling back.
	/// </summary>
	public static string getText(string key) {
		Dictionary<ELang, string> text = texts[key];
		string s;
		// A German device asking for forParents finds no eGerman entry and gets "For parents". A
		// Spanish one asking for padlockBuy gets "Comprar".
		if (text.TryGetValue(languageSelected, out s)) return s;
		// Every key listed in texts has an English entry, so for those keys this second lookup
		// always succeeds.
		return text[ELang.eEnglish];
	}
}

/*
 * Fetches the ad list as JSON, then its icons and images, through a state machine that Update
 * steps at most every six seconds. Each finished download resets the timer, so the next step runs
 * on the next frame. Once the first ad's icon is in, it makes the Ads component on the same object
 * appear; other textures are fetched only after loadAllData. Textures are cached as PNG files per
 * codename under the persistent data folder and tied in PlayerPrefs to the ad's updated_at value;
 * an open ad screen is refreshed after each one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class AdsDataLoader : MonoBehaviour {
	public enum EState { nothingLoaded, jsonLoaded, featuredIconLoaded, allLoaded }

	const float TIME_REINTENT = 6;

	const string JSON_URL = "http://api.promo-apps.example/v2/ads.json";
	public AdData[] adsData;
	
	public EState state;
	
	float _nextLoadTime;
	bool loadAll;
	
	public string campaign;
	public string text;

	void Start() {
		_nextLoadTime = Time.time;
	}

	void Update() {
		// One step per TIME_REINTENT seconds, so a failed request is retried six seconds later
		// rather than every frame.
		if (_nextLoadTime > Time.time) return;
		_nextLoadTime = Time.time + TIME_REINTENT;
		
		switch (state) {
			case EState.nothingLoaded:
				// A failed fetch leaves state unchanged, so this case runs again at the next
				// interval.
				StartCoroutine(loadAdsInfo());
			break;
			
			case EState.jsonLoaded:
				// Entry 0 is the featured ad; the badge appears on the first pass that finds its
				// icon loaded.
				if (adsData[0].isIconLoaded) {
					state = EState.featuredIconLoaded;
					GetComponent<Ads>().appear();
				}
				StartCoroutine(loadIcon(adsData[0]));
			break;
			
			case EState.featuredIconLoaded:
				// Waits here until loadAllData sets loadAll.
				if (!loadAll) return;
				
				bool allLoaded = true;
				
				if (!adsData[0].isImageLoaded) {
					allLoaded = false;
					StartCoroutine(loadImage(adsData[0]));
				}
				
				for (int i=0; i<adsData.Length; i++) {
					if (!adsData[i].isIconLoaded) {
						allLoaded = false;
						StartCoroutine(loadIcon(adsData[i]));
					}
				}
				
				// Set only on a pass that finds every flag already true, so the switch comes on a
				// pass after the last download.
				if (allLoaded) state = EState.allLoaded;
			break;
		}
	}


	public void loadAllData() {
		loadAll = true;
		// Resetting the timer makes the next Update act at once instead of waiting out the
		// interval.
		_nextLoadTime = Time.time;
	}

	IEnumerator loadAdsInfo() {
		string jsonText = null;
		yield return StartCoroutine(UtilWeb.loadTextFromUrl(JSON_URL, (value) => jsonText = value, 3));

		if (string.IsNullOrEmpty(jsonText)) {
			Debug.LogWarning("No se encuentra el json: " + JSON_URL);
			yield break;
		}

		loadJson(jsonText);
		
		state = EState.jsonLoaded;
		_nextLoadTime = Time.time;
	}
	
	/// <summary>
	/// Reads the campaign and priority list for the current platform and the badge text in the
	/// current language with English fallback, then builds one AdData per priority codename in
	/// order: priority "a,b,c" in game b gives entries for a then c.
	/// </summary>
	void loadJson(string jsonText) {
		JSON source = new JSON();
		source.serialized = jsonText;

		JSON platformObj = source.ToJSON("platform").ToJSON(GeneralProperties.instance.platform.ToString());

		campaign = platformObj.ToString("campaign");

		JSON textsObj = source.ToJSON("text");
		text = textsObj.ToString(Lang.currentLanguageCode);
		if (string.IsNullOrEmpty(text)) {
			text = textsObj.ToString("en");
		}

		string priorityStr = platformObj.ToString("priority");
		// Split does not trim, so "a, b" yields " b" as a codename.
		string[] adsCode = priorityStr.Split(',');

		// Delete aginst current game codename
		List<string> adsCodeList = filterAds(adsCode);

		adsData = new AdData[adsCodeList.Count];
		
		JSON adsObj = source.ToJSON("ads");
		int idx = 0;
		foreach (string codename in adsCodeList) {
			adsData[idx] = new AdData(adsObj.ToJSON(codename));
			adsData[idx].codename = codename;
			idx++;
		}
	}
	
	/// <summary>
	/// Drops every entry equal to this game's codeName with an ordinal, case-sensitive match; order
	/// and any other duplicates stay.
	/// </summary>
	List<string> filterAds(string[] adsCode) {
		List<string> adsCodeList = new List<string>();
		for (int i=0; i<adsCode.Length; i++) {
			if (adsCode[i].Equals(GeneralProperties.instance.codeName)) continue;
			adsCodeList.Add(adsCode[i]);
		}
		return adsCodeList;
	}
	
	IEnumerator loadIcon(AdData adData) {
		yield return StartCoroutine(loadTexture(adData.codename, adData.updated_at, adData.iconUrl, "icon", (value) => adData.textureIcon = value ));
		if (!adData.textureIcon) yield break;
		
		adData.isIconLoaded = true;
		_nextLoadTime = Time.time;
		updateScreen();
	}
	
	IEnumerator loadImage(AdData adData) {
		yield return StartCoroutine(loadTexture(adData.codename, adData.updated_at, adData.imageUrl, "image", (value) => adData.textureImage = value ));

		adData.isImageLoaded = true;
		_nextLoadTime = Time.time;
		updateScreen();
	}
	
	IEnumerator loadTexture(string codename, string updated_at, string imageUrl, string imageName, Action<Texture2D> result) {
		// The stored value is shared by the icon and the image of one codename; the cached file is
		// used only when it equals the ad's updated_at.
		string lastUpdate = PlayerPrefs.GetString("ADS_" + codename);
		Texture2D textureLoaded = null;

		// A null folder, from a codename that leads outside Apps, skips both the cache read and
		// the delete.
		string folder = appFolder(codename);

		// Lo busca en local
		if (lastUpdate.Equals(updated_at)) {
			if (folder != null) {
				string path = folder + "/"+ imageName + ".png";
				yield return StartCoroutine(UtilFiles.tryTakeImageFromFolder(path, (value) => textureLoaded = value));
			}
			
		// Si hay algún update, se borra
		} else {
			if (folder != null && Directory.Exists(folder)) {
				Directory.Delete(folder, true);
			}
		}

		// Si no se ha cargado, va a buscarlo
		if (!textureLoaded) {
			// Runs on a failed cache read as well as on a mismatch; on a download error result
			// gets null: loadIcon then leaves its flag unset for the next retry, loadImage still sets it.
			WWW www = new WWW(imageUrl);
			yield return www;
			
			if (string.IsNullOrEmpty(www.error)) {
				textureLoaded = www.texture;
				saveTempImage(codename, www.bytes, imageName);
				// The version is stored only after a successful download, so a failed one leaves
				// the next call on the mismatch path.
				PlayerPrefs.SetString("ADS_" + codename, updated_at);
			} else {
				Debug.Log(www.error);
			}
		}
		
		result(textureLoaded);
	}

	void saveTempImage(string codename, byte[] bytes, string imageName) {
		string folder = appFolder(codename);
		if (folder == null) return;
		string path = folder + "/"+ imageName + ".png";
		UtilFiles.SaveBytesToFile(bytes, path);
	}

	// Carpeta de la app dentro de Apps, o null si el codename sale de ella
	string appFolder(string codename) {
		try {
			// Both paths are made absolute and the base gets exactly one trailing separator, so
			// "x" maps to Apps/x while "../y" fails the prefix test and an empty codename fails
			// the length test.
			string baseDir = Path.GetFullPath(Path.Combine(Application.persistentDataPath, "Apps"));
			baseDir = baseDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string dir = Path.GetFullPath(baseDir + codename);
			if (dir.Length <= baseDir.Length || !dir.StartsWith(baseDir, StringComparison.Ordinal)) {
				return null;
			}
			return dir;
		} catch (ArgumentException) {
			return null;
		}
	}
	
	void updateScreen() {
		// Only refreshes when an ad screen is open.
		if (AdsScreen.instance == null) return;
		
		AdsScreen.instance.updateWindow(adsData);
	}
	
}

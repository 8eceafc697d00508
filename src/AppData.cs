/*
 * Holds one app's catalogue entry, built from JSON by the explicit cast, and answers per-platform
 * questions by taking the Amazon, Android or Apple key of its urls or ids object for the current
 * platform setting. The static texts object holds a localized string shared by all entries.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class AppData {
	public string name;
	public string codename;
	public string language;
	public bool featured;
	public string created_at;
	public string updated_at;
	public string category;
	public JSON image;
	public JSON icon;
	public JSON video;
	public JSON ids;
	public JSON urls;
	
	/// <summary>
	/// Shared by all instances; getText returns an empty string while it is null.
	/// </summary>
	public static JSON texts;

	public Texture2D textureIcon;
	public Texture2D textureImage;


	public AppData(string name, string codename, string language, bool featured, string created_at, string updated_at, string category, JSON image, JSON icon, JSON video, JSON ids, JSON urls) {
		this.name = name;
		this.codename = codename;
		this.language = language;
		this.featured = featured;
		this.created_at = created_at;
		this.updated_at = updated_at;
		this.category = category;
		this.image = image;
		this.icon = icon;
		this.video = video;
		this.ids = ids;
		this.urls = urls;
	}
	
	/// <summary>
	/// Converts each element with the explicit operator below.
	/// </summary>
	public static AppData[] Array(JSON[] array) {
		return array.Select(x => (AppData) x).ToArray();
	}
	
	public string toString() {
		string s = "Name: " + name + " Featured: " + featured + " created_at: " + created_at + " updated_at: " + updated_at;
		s += "image: " + image + " icon: " + icon + " video: " + video + " ids: " + ids;
		return s;
	}
	
	public bool isInthisPlatform() {
		// Available means a store URL for the platform, or failing that a store id; platforms
		// outside the three cases give false.
		if (!string.IsNullOrEmpty(getUrl())) return true;

		string platformId = string.Empty;
		switch (GeneralProperties.instance.platform) {
			case EPlatform.amazon:
				platformId = ids.ToString("Amazon");
			break;
			case EPlatform.googlePlay:
				platformId = ids.ToString("Android");
			break;
			case EPlatform.apple:
				platformId = ids.ToString("Apple");
			break;
		}
		
		return !string.IsNullOrEmpty(platformId);
	}
	
	public string getUrl() {
		switch (GeneralProperties.instance.platform) {
			case EPlatform.amazon:
				return urls.ToString("Amazon");
			case EPlatform.googlePlay:
				return urls.ToString("Android");
			case EPlatform.apple:
				return urls.ToString("Apple");
		}
		return null;
	}
	
	public string getPackageName() {
		switch (GeneralProperties.instance.platform) {
			case EPlatform.amazon:
				return ids.ToString("Amazon");
			// Every platform but Amazon, Apple included, gets the Android id.
			default:
				return ids.ToString("Android");
		}
	}
	
	public string getAppleID() {
		return ids.ToString("Apple");
	}
	
	public static string getText() {
		if (texts == null) return string.Empty;

		string s = texts.ToString(Lang.currentLanguageCode);
		// Falls back to English when the current language has no entry or an empty one.
		if (string.IsNullOrEmpty(s)) {
			s = texts.ToString("en");
		}
		
		return s;
	}
	
	public static explicit operator AppData(JSON value) {
		// Each constructor argument comes from the JSON key of the same name; the textures are not
		// set and stay null.
		return new AppData(
			value.ToString("name"),
			value.ToString("codename"),
			value.ToString("language"),
			value.ToBoolean("featured"),
			value.ToString("created_at"),
			value.ToString("updated_at"),
			value.ToString("category"),
			value.ToJSON("image"),
			value.ToJSON("icon"),
			value.ToJSON("video"),
			value.ToJSON("ids"),
			value.ToJSON("urls")
		);
	}

}

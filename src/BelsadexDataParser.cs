/*
 * Reads a remote promotion config for the current store platform. It returns, through out
 * parameters, whether the review, Facebook and email prompts are on, their links, a banner chosen
 * by screen shape, and a localized text. parseJson picks the platform block and hands each
 * sub-block to a private parser. When a PadlockHack instance exists, it then overwrites the
 * review, email and Facebook flags with that instance's forced values.
 */
using UnityEngine;
using System.Collections.Generic;

public class BelsadexDataParser : MonoBehaviour {
	
	public static void parseJson (JSON json, out bool reviewEnabled, out string reviewLink, out FacebookInfo facebookInfo, out bool emailEnabled, out string banner, out string text) {
		Dictionary<EPlatform, string> platformToStringConversion = new Dictionary<EPlatform, string> ();
        platformToStringConversion.Add (EPlatform.amazon, "amazon");
        platformToStringConversion.Add(EPlatform.apple, "apple");
        platformToStringConversion.Add(EPlatform.googlePlay, "googleplay");
				
		// Without a GeneralProperties instance the apple block is read. The platform must be one
		// of the three mapped values; the indexer throws KeyNotFoundException for any other.
		EPlatform platform = GeneralProperties.instance ? GeneralProperties.instance.platform : EPlatform.apple;
		JSON configJson = json.ToJSON (platformToStringConversion [platform]);
		
		reviewEnabled = parseReview(configJson.ToJSON("review"), out reviewLink);
		// Passing true when a PadlockHack exists makes parseFacebook read both the like and share
		// fields, so the forced flags set below find their links filled.
		facebookInfo = parseFacebook(configJson.ToJSON("facebook"), PadlockHack.instance != null);
		emailEnabled = parseEmail(configJson.ToJSON("email"));
		banner = parseBanner(configJson.ToJSON("banner"));
		// The text comes from the shared "common" block, not from the platform block.
		text = parseText(json.ToJSON("common"));

		if (!PadlockHack.instance) {
			return;
		}

		// forceFacebookPost with like off yields a share prompt; with both flags off, Facebook is
		// disabled.
		facebookInfo.enabled = PadlockHack.instance.forceFacebookLike || PadlockHack.instance.forceFacebookPost;
		facebookInfo.like = PadlockHack.instance.forceFacebookLike;

		reviewEnabled = PadlockHack.instance.forceReview;
		emailEnabled = PadlockHack.instance.forceEmail;
	}
	
	private static FacebookInfo parseFacebook(JSON json, bool forceParseAll) {
		FacebookInfo info = new FacebookInfo();

		info.enabled = json.ToBoolean("enabled");
		// When disabled and not forced, the result keeps only its default field values.
		if (!info.enabled && !forceParseAll) {
			return info;
		}

		info.like = json.ToBoolean("like");
		if (info.like || forceParseAll) {
			info.linkLike = json.ToString("linkLike");

		}

		if (!info.like || forceParseAll) {
			info.linkShare = json.ToString("linkShare");
			JSON langJson = json.ToJSON(Lang.currentLanguageCode);
			
			// If the current language has no block or an empty one, the English block is read
			// instead.
			if (langJson == null || langJson.fields.Count == 0) {
				langJson = json.ToJSON(Lang.code[ELang.eEnglish]);
			}
			
			info.linkName = langJson.ToString("linkName");
			info.linkCaption = langJson.ToString("linkCaption");
			info.linkDescription = langJson.ToString("linkDescription");
			info.picture = langJson.ToString("picture");
			info.mediaSource = langJson.ToString("mediaSource");
			info.actionName = langJson.ToString("actionName");
			info.actionLink = langJson.ToString("actionLink");
			info.reference = langJson.ToString("reference");
		}
		return info;
	}

	private static bool parseReview(JSON json, out string reviewLink) {
		bool enabled = json.ToBoolean("enabled");
		reviewLink = string.Empty;
		if (!enabled) {
			return false;
		}
		
		reviewLink = json.ToString("link");
		
		return true;
	}
	
	private static bool parseEmail(JSON json) {
		return json.ToBoolean("enabled");
	}
	
	private static string parseBanner(JSON json) {
		bool isWide = BelsadexDataParser.isWide();
		// The key matching the screen shape is tried first and the other key is the fallback; if
		// both are empty, the fallback's value is returned.
		string banner = json.ToString(isWide ? "wide" : "narrow");
		if (string.IsNullOrEmpty(banner)) {
			banner = json.ToString(isWide ? "narrow" : "wide");
		}
		
		return banner;
	}
	
	private static string parseText(JSON json) {
		return json.ToJSON("text").ToString(Lang.code[Lang.languageSelected]);
	}

	/// <summary>
	/// Wide means landscape at 3:2 or longer, or portrait or square shorter than 3:2. For example,
	/// 1920x1080 gives 1.78 and is wide, 1080x1920 is not, and 768x1024 gives 1.33 and is wide.
	/// </summary>
	public static bool isWide() {
		if (Screen.width > Screen.height) {
			float r = (float)Screen.width / (float)Screen.height;
			return r >= 3.0f/2.0f;
		} else {
			float r = (float)Screen.height / (float)Screen.width;
			return r < 3.0f/2.0f;
		}
	}

}

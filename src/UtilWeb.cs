/*
 * Coroutine that fetches text from a URL, retrying up to intents times while the request reports
 * an error. It then passes the text to result, or null if the last attempt failed.
 */
using UnityEngine;
using System.Collections;

public class UtilWeb {

	public static IEnumerator loadTextFromUrl(string path, System.Action<string> result, int intents = 1) {
		WWW  www;

		// The do-while always makes at least one request, even when intents is 0 or less.
		int attempts = 0;
		do {
			www = new WWW(path);
			yield return www;
			attempts++;
		} while (attempts < intents && !string.IsNullOrEmpty(www.error));

		if (!string.IsNullOrEmpty(www.error)) {
			Debug.LogWarning("Error loading "+ path +" " + www.error);
			result.Invoke(null);
		}

		else {
			result.Invoke(www.text);
		}
			
	}
}

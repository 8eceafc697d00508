using System.Collections;
using UnityEngine;

/// <summary>
/// Values and helpers shared by every scene.
/// </summary>
public static class Common {

	/// <summary>
	/// Set by GeneralProperties from its CommonColours; clear until then.
	/// </summary>
	public static Color generalColor;
	public static Color adsPopupColor;
	public static Color adsIconBackgroundColor;

	/// <summary>
	/// Screen width over height, e.g. 1.6 on a 1280x800 landscape screen.
	/// </summary>
	public static float ASPECT_RATIO {
		get {
			return (float)Screen.width / Screen.height;
		}
	}

	/// <summary>
	/// The Android back key arrives as Escape.
	/// </summary>
	public static bool clickBackButton() {
		return Input.GetKeyDown(KeyCode.Escape);
	}

	/// <summary>
	/// For StartCoroutine: waits the seconds, then calls the function.
	/// </summary>
	public static IEnumerator functionWithDelay(SimpleFunction function, float delay) {
		yield return new WaitForSeconds(delay);
		function();
	}
}

using UnityEngine;
using System.Collections;

public class ImmersiveMode : MonoBehaviour
{
	public GameObject[] needRestartObjects = null;

	void Awake() {
		Screen.fullScreen = true;
		#if UNITY_ANDROID && !UNITY_EDITOR
		belsadexImmersive ();		
		#endif

		DontDestroyOnLoad (gameObject);

		StartCoroutine (restartObjects (0));
		StartCoroutine (restartObjects (0.1f));
		StartCoroutine (restartObjects (0.5f));

	}

	void belsadexImmersive() {
		AndroidJavaClass immersiveClass = new AndroidJavaClass("es.belsadex.ImmersiveMode");
		
		AndroidJavaClass unityClasss = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var currentActivity = unityClasss.GetStatic<AndroidJavaObject>("currentActivity");
		
		using (unityClasss) {
			using (currentActivity) {
				immersiveClass.CallStatic("activateImmersiveMode", currentActivity);
			}
		}
	}

	IEnumerator restartObjects(float delay) {
		yield return new WaitForSeconds(delay);

		foreach (GameObject go in needRestartObjects) {
			go.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
		}
	}
}

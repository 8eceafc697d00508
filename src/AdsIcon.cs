/*
 * Passes a click on this icon's button, with the game code stored on the icon, to the open ad
 * screen.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AdsIcon : MonoBehaviour {
	public Image image;
	public Text text;
	
	public string gamecode;

	void Start() {
		UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button>();
		
		button.onClick.AddListener(() => {
			AdsScreen.instance.gameClick(gamecode);
		});
	}
}

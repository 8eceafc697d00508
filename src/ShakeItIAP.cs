/*
 * Reports the full-game unlock as a positive PlayerPrefs value under SKU_2, which holds the same
 * string as PadlockData.PRODUCT_ID.
 */
using UnityEngine;

public class ShakeItIAP : MonoBehaviour {

	public static ShakeItIAP instance = null;
	
	public const string SKU_2 = "es.belsadex.shakeit.fullgame";
	
	private string _gameObjectCallbackName, _functionGetPriceCallback;
	
	
	public static bool isUnlocked(){
		return PlayerPrefs.GetInt(SKU_2) > 0;
	}
}

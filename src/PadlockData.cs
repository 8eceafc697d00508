/*
 * Constants shared by the purchase code: a product id, an item id and a configuration URL.
 */
using UnityEngine;

public class PadlockData : MonoBehaviour {

	public const string PRODUCT_ID = "es.belsadex.shakeit.fullgame";
	public const string ITEM_ID = "fullgame";
	public const string BELSADEX_DATA_URL = "http://api.configs.example/v1/configs/si.json";
}

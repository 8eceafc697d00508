using UnityEngine;

/// <summary>
/// Scene object that forces the padlock's options (BelsadexDataParser) and, with forceNeedBuy,
/// makes InAppPurchase ignore purchases.
/// </summary>
public class PadlockHack : MonoBehaviour {

	public static PadlockHack instance;

	public bool forceFacebookLike;
	public bool forceFacebookPost;
	public bool forceReview;
	public bool forceEmail;
	public bool forceNeedBuy;

	void Awake() {
		instance = this;
	}
}

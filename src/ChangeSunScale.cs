/*
 * Scales the sun with the cloud position read from a CloudMovement on the same object.
 */
using UnityEngine;

public class ChangeSunScale : MonoBehaviour {

	private CloudMovement cloudMovement;
	private Vector3 scale;

	void Awake () {
		cloudMovement = this.GetComponent<CloudMovement>();
		scale = Vector3.one;
	}

	void Update () {
		float position = cloudMovement.pos;
		// Folds the position toward the nearer end, so 0.8 becomes 0.2 and scale x and y become
		// 0.65 + 0.2 × 0.6 = 0.77.
		if(position > 0.5f) {
			position = 1f - position;
		}
		scale.x = scale.y = 0.65f + position * 0.6f;
		transform.localScale = scale;
	}
}

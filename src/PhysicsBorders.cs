/*
 * Places the two side walls once at the view edges plus 0.5, then removes this component.
 */
using UnityEngine;

public class PhysicsBorders : MonoBehaviour {
	public Transform	left;
	public Transform	right;	// Borders

	void Awake () {
		Vector3 position = left.transform.position;
		// Example: with orthographicSize 5 and ASPECT_RATIO 1.5, the right wall sits at x 8 and
		// the left at -8.
		position.x = Camera.main.orthographicSize * Common.ASPECT_RATIO + 0.5f;
		right.position = position;
		position.x *= -1;
		left.position = position;
		Destroy (this);
	}
}

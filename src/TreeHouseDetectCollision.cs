/*
 * Passes a child trigger's 2D enter and exit to its parent element, which then falls or floats.
 * Colliders whose object has this detector's name are ignored.
 */
using UnityEngine;

public class TreeHouseDetectCollision : MonoBehaviour {

	private TreeHouseElement treeHouseElement;

	private void Awake () {
		this.treeHouseElement = transform.parent.GetComponent<TreeHouseElement>();
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (other.name == this.name) return;
		this.treeHouseElement.triggerEnter();
	}

	private void OnTriggerExit2D(Collider2D other) {
		if (other.name == this.name) return;
		this.treeHouseElement.triggerExit();
	}
}

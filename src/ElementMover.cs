using UnityEngine;

/// <summary>
/// Drags with the finger the element under a new touch whose collider is on one of the layers of
/// layer. Sends takeElement(GameObject) and dropElement(GameObject) to its own object.
/// </summary>
public class ElementMover : MonoBehaviour {
	public LayerMask layer;
	public Transform elementTaken;

	private int _fingerId;
	// Keeps the element where the finger took it instead of jumping to its centre.
	private Vector3 _offset;

	void Update() {
		if (elementTaken == null) {
			findElement();
			return;
		}
		bool fingerUp;
		Vector2 screenPosition = TouchController.getFingerPosition(_fingerId, out fingerUp);
		if (fingerUp) {
			gameObject.SendMessage("dropElement", elementTaken.gameObject);
			elementTaken = null;
			return;
		}
		Vector3 position = Camera.main.ScreenToWorldPoint(screenPosition) + _offset;
		position.z = elementTaken.position.z;
		elementTaken.position = position;
		// Held still: no speed gathers while it is carried.
		if (elementTaken.rigidbody2D)
			elementTaken.rigidbody2D.velocity = Vector2.zero;
	}

	private void findElement() {
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began && takeElement(touch.fingerId, touch.position))
					return;
			}
		} else if (Input.GetMouseButtonDown(0)) {
			takeElement(0, Input.mousePosition);
		}
	}

	private bool takeElement(int fingerId, Vector2 screenPosition) {
		Vector3 point = Camera.main.ScreenToWorldPoint(screenPosition);
		foreach (Collider2D hit in Physics2D.OverlapPointAll(point)) {
			if ((layer & (1 << hit.gameObject.layer)) == 0)
				continue;
			elementTaken = hit.transform;
			_fingerId = fingerId;
			_offset = elementTaken.position - point;
			_offset.z = 0;
			gameObject.SendMessage("takeElement", hit.gameObject);
			return true;
		}
		return false;
	}
}

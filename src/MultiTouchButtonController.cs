using UnityEngine;

/// <summary>
/// Sends the message of the Button under each new touch (or mouse click, as finger 0) to its
/// listener. Disabled while the language popup is open.
/// </summary>
public class MultiTouchButtonController : MonoBehaviour {
	public static MultiTouchButtonController instance;

	void Awake() {
		instance = this;
	}

	void Update() {
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began)
					touchButton(touch.fingerId, touch.position);
			}
		} else if (Input.GetMouseButtonDown(0)) {
			touchButton(0, Input.mousePosition);
		}
	}

	private void touchButton(int fingerId, Vector2 screenPosition) {
		Vector2 point = Camera.main.ScreenToWorldPoint(screenPosition);
		foreach (Collider2D hit in Physics2D.OverlapPointAll(point)) {
			Button button = hit.GetComponent<Button>();
			if (button == null)
				continue;
			ChangeColorWhenTouch changeColor = button.GetComponent<ChangeColorWhenTouch>();
			if (changeColor)
				changeColor.touch(fingerId);
			if (button.sendFingerId)
				button.listener.SendMessage(button.message, fingerId);
			else if (button.sendParameter)
				button.listener.SendMessage(button.message, button.parameter);
			else
				button.listener.SendMessage(button.message);
			// Only one button takes each touch.
			return;
		}
	}
}

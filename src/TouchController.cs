using UnityEngine;

public class TouchController {
	/// <summary>
	/// Screen position of the finger with that id (the mouse counts as finger 0 when there are no
	/// touches). fingerUp is set once the finger has left the screen: its touch has ended or is gone.
	/// </summary>
	public static Vector2 getFingerPosition(int fingerId, out bool fingerUp) {
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if (touch.fingerId != fingerId)
					continue;
				fingerUp = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
				return touch.position;
			}
			fingerUp = true;
			return Vector2.zero;
		}
		fingerUp = fingerId != 0 || !Input.GetMouseButton(0);
		return Input.mousePosition;
	}
}

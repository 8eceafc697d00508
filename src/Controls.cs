using UnityEngine;

/// <summary>
/// Two-finger gestures of the tree house, read by TreeHouseController: this frame's change of the
/// angle (degrees, clockwise positive, as TreeHouseController turns the element by -rotacion) and
/// of the distance (screen pixels) between the first two touches; 0 with fewer than two.
/// </summary>
public class Controls : MonoBehaviour {
	public static float rotacion;
	public static float scale;

	private bool _twoFingers;
	private float _angle;
	private float _distance;

	void Update() {
		rotacion = 0;
		scale = 0;
		if (Input.touchCount < 2) {
			_twoFingers = false;
			return;
		}
		Touch[] touches = Input.touches;
		Vector2 delta = touches[1].position - touches[0].position;
		float angle = (float)(System.Math.Atan2(delta.y, delta.x) * 180 / System.Math.PI);
		float distance = delta.magnitude;
		// The first frame with two fingers only stores the start.
		if (_twoFingers) {
			rotacion = _angle - angle;
			if (rotacion > 180)
				rotacion -= 360;
			else if (rotacion < -180)
				rotacion += 360;
			scale = distance - _distance;
		}
		_twoFingers = true;
		_angle = angle;
		_distance = distance;
	}

	void OnDestroy() {
		rotacion = 0;
		scale = 0;
	}
}

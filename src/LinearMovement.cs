using UnityEngine;

/// <summary>
/// Moves transform.localPosition from one point to another in a given time, optionally easing in
/// and out.
/// </summary>
public class LinearMovement : MonoBehaviour {

	private Vector3 _from;
	private Vector3 _to;
	private float _duration;
	private float _elapsed;
	private bool _acceleration;
	private bool _moving;

	public void startMovement(Vector3 from, Vector3 to, float seconds, bool acceleration) {
		transform.localPosition = from;
		_from = from;
		_to = to;
		_duration = seconds;
		_elapsed = 0;
		_acceleration = acceleration;
		_moving = true;
	}

	/// <summary>
	/// Starts from wherever the object is now.
	/// </summary>
	public void continueMovement(Vector3 to, float seconds, bool acceleration) {
		startMovement(transform.localPosition, to, seconds, acceleration);
	}

	void Update () {
		if (!_moving) return;
		_elapsed += Time.deltaTime;
		float t = Mathf.Clamp(_elapsed / _duration, 0f, 1f);
		if (t >= 1f) {
			transform.localPosition = _to;
			_moving = false;
			return;
		}
		if (_acceleration) {
			transform.localPosition = new Vector3(
				Util.movementWithAcceleration(_from.x, _to.x, t),
				Util.movementWithAcceleration(_from.y, _to.y, t),
				Util.movementWithAcceleration(_from.z, _to.z, t));
		} else {
			transform.localPosition = Vector3.Lerp(_from, _to, t);
		}
	}
}

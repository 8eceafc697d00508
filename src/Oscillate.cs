/*
 * Simulates a damped spring on one value and shows it as a z rotation. `Update` pulls `_position`
 * toward 0 in proportion to `gravity`, damps the velocity by `friction`, and maps the result onto
 * the angle range. `force` adds velocity from outside.
 */
using UnityEngine;

public class Oscillate : MonoBehaviour
{
	public float friction;
	public float startPosition;

	public float angle
	{
		get
		{
			return _euler.z;
		}
	}
	
	private float _velocity;
	private float _aceleration;
	public float _position;

	private Vector3 _euler;
	private float movement;
	public bool changeFriction;
	public float minAngle = -10.0f;
	public float maxAngle = 10.0f;
	public float gravity = 2.0f;

	void Awake ()
	{
		_euler = Vector3.zero;
		_aceleration = 0f;
		_position = startPosition;
	}

	void Update ()
	{

		_aceleration = -_position * gravity; 
		_velocity += _aceleration * Time.deltaTime;
		// The friction term removes `friction * deltaTime` of the velocity each frame.
		_velocity -= friction * _velocity * Time.deltaTime;
		_position += _velocity * Time.deltaTime;

		setAngle ();

		if (changeFriction)
		{
			movement = Mathf.Abs (_aceleration) + Mathf.Abs (_velocity);
		
			// With `changeFriction` set, damping grows with motion, so fast swings settle faster.
			friction = movement / 1.5f;
		}
	}

	void setAngle ()
	{
        // Position -1 maps to `minAngle` and +1 to `maxAngle`. With the defaults, a position of
        // 0.5 gives 20 * 1.5 / 2 - 10 = 5 degrees.
        _euler.z = (maxAngle - minAngle) * (_position + 1) / 2 + minAngle;
		transform.eulerAngles = _euler;
	}

	public void force (float force)
	{
		_velocity += Time.deltaTime * force;
	}

	public float getVelocity ()
	{
		return _velocity;
	}
}

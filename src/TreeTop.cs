/*
 * Shakes the tree's rigidbody parts when device acceleration changes and when a finger presses or
 * drags above y = 2. The same input adds to a force total that decays at 2 per second. Each time
 * the total passes 2, one fruit drops and 2 is subtracted.
 */
using UnityEngine;

public class TreeTop : MonoBehaviour
{
	public DropFruits dropFruits;
	public Rigidbody2D[] parts;

	private Vector3 _lastAceleration;
	private Vector3 _lastTouchPos;
	private Vector3 _lastFramePos;
	private float _totalForce;

	private void Start()
	{
		_lastAceleration = Input.acceleration;
	}

	private void Update()
	{
		checkShake();
		checkFinger();
	}

	private void checkShake()
	{
		var inc = Input.acceleration - _lastAceleration;
		_lastAceleration = Input.acceleration;

		// The Vector3 change converts to Vector2 here, dropping z.
		addForce(inc);
		_totalForce += inc.magnitude;
	}

	private void addForce(Vector2 f)
	{
		foreach(var part in parts)
		{
			// Damps each part every frame: at dt = 0.02 the velocity is kept at 98%.
			part.velocity *= 1f - Time.deltaTime;
			var force = f * Random.Range(40,60f);
			// Force signs follow each part's current velocity, pushing it further the way it
			// already moves; a zero component is pushed negative.
			force.x = Mathf.Abs(force.x) * (part.velocity.x > 0 ? 1 : -1);
			force.y = Mathf.Abs(force.y) * (part.velocity.y > 0 ? 1 : -1);
			part.AddForce(force);
		}
	}

	private void addForce(float f)
	{
		addForce(new Vector2(f * Random.Range(0.75f, 1.33f), f * Random.Range(0.75f, 1.33f)));
	}

	private void checkFinger()
	{
		if(Input.GetMouseButtonDown(0))
		{
			_lastTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			_lastFramePos = _lastTouchPos;
			if(_lastTouchPos.y > 2)
			{
				addForce(0.8f);
				_totalForce += 0.8f;
			}
		}
		else if(Input.GetMouseButton(0))
		{
			var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Distance is measured from the press point, not the previous frame, and then scaled
			// by 0.1.
			float inc = (pos - _lastTouchPos).magnitude * 0.1f;
			// A finger held still since the frame before adds no force.
			if(pos == _lastFramePos)
			{
				inc = 0;
			}
			_lastFramePos = pos;
			if(inc > 4 * Time.deltaTime)
			{
				// Caps the per-frame gain: at 60 fps the limit is about 0.067.
				inc = 4 * Time.deltaTime;
			}
			if(pos.y > 2)
			{
				addForce(inc);
				_totalForce += inc;
			}
		}
		_totalForce -= Time.deltaTime * 2;
		if(_totalForce < 0)
		{
			_totalForce = 0;
		}
		if(_totalForce > 2)
		{
			dropFruits.dropFruit();
			_totalForce -= 2;
		}
	}
}

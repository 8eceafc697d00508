/*
 * Flies a copy of a taken instrument to its slot on the marker over three seconds, easing both
 * position and scale. At the end it destroys itself and updates the marker with the round count it
 * was given.
 */
using UnityEngine;


public class InstrumentAnimation : MonoBehaviour
{
	public int type {get;set;}
	Vector3 _originalPos;
	Vector3 _targetPos;
	Vector3 _originalScale;
	Vector3 _targetScale;
	float _time;
	GeneralMarker _marker;
	int _current;
	int[] _order;

	public void init (GeneralMarker marker, int current, int[] order)
	{
		_current = current;
		_order = order;

		_marker = marker;
		_originalPos = transform.localPosition;
		_targetPos = _marker.getInstrumentPos (type);
		
		_originalScale = transform.localScale;
		// The sign of x is kept, so a mirrored sprite stays mirrored as it shrinks to 0.15.
		_targetScale = new Vector3 (_originalScale.x > 0f ? 0.15f : -0.15f, 0.15f, 0.15f);

		_time = 0f;
	}
	void Update ()
	{
		// Dividing by 3 makes `_time` reach 1 after 3 seconds.
		_time += Time.deltaTime/3;

		if (_time < 0)
		{
			return;
		}
		transform.localPosition = Vector3.Lerp (_originalPos, _targetPos, _time);
		transform.localScale = Vector3.Lerp (_originalScale, _targetScale, _time);

		if (_time > 1)
		{
			Destroy (gameObject);
			// `Destroy` takes effect at the end of the frame, so this marker update still runs.
			_marker.updateMarker (_current, _order);
		}
	}
}

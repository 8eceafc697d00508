/*
 * Rotates the object about z from startRotation to finishRotation in a repeating cycle lasting
 * time seconds.
 */
using UnityEngine;

public class WorldRotation : MonoBehaviour {

	public float time = 4f;
	public float position = 0.2f;
	private float _pos;
	public float startRotation;
	public float finishRotation;
	public bool randomPosition;
	public Renderer render;
	private Vector3 eulerAngles;
	
	void Start () {
		if(randomPosition) {
			_pos = Random.Range(0f, 1f);
			eulerAngles = transform.eulerAngles;
		} else {
			_pos = position;
			eulerAngles = transform.eulerAngles;
		}
	}
	
	void Update () {
		_pos += Time.deltaTime / time;
		if(!render.isVisible){
			// While the renderer is not visible, the phase moves 11 times faster. With a time of
			// 4, the sweep takes 4 s on screen but about 0.36 s off screen.
			_pos += Time.deltaTime / time * 10;
		}
		if(_pos > 1f) {
			// Wrapping snaps the angle from finishRotation back to startRotation.
			_pos--;
		}

		eulerAngles.z = startRotation + (finishRotation - startRotation) * _pos;
		transform.eulerAngles = eulerAngles;
	}
}

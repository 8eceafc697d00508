/*
 * Flips the sign of the local x and/or y scale every timeChange seconds, mirroring the image back
 * and forth.
 */
using UnityEngine;

public class InvertImage : MonoBehaviour {

	public bool invertX;
	public bool invertY;
	[SerializeField]private float timeChange;

	private float timeNextChange;

	void Awake () {
		timeNextChange = Time.time + timeChange;
	}
	
	void Update () {
		if(Time.time > timeNextChange) {
			// Adding the interval keeps flips on a fixed schedule. With a timeChange of 0, it
			// flips on every frame where time has advanced.
			timeNextChange += timeChange;
			Vector3 localScale = transform.localScale;
			if(invertX) {
				localScale.x = -localScale.x;
			}
			if(invertY) {
				localScale.y = -localScale.y;
			}
			transform.localScale = localScale;
		}
	}
}

/*
 * Moves the object back and forth from its starting local position along x and/or y with PingPong.
 */
using UnityEngine;

public class UpAndDown : MonoBehaviour {
	
	public float velocity;
	public float movementX;
	public float movementY;

	private float pos;
	private float originalX;
	private float originalY;
	private Vector3 position;
	
	void Start () {
		position = this.transform.localPosition;
		originalX = position.x;
		originalY = position.y;
	}
	
	void Update () {
		if(movementX > 0f) {
			// PingPong keeps the offset between 0 and movementX. With velocity 1 and movementX
			// 0.5, it moves out for 0.5 s and back for 0.5 s. An axis with movement 0 or less
			// stays still.
			position.x = originalX + Mathf.PingPong(Time.time * velocity, movementX);
		}
		if(movementY > 0f) {
			position.y = originalY + Mathf.PingPong(Time.time * velocity, movementY);
		}
		this.transform.localPosition = position;
	}
}

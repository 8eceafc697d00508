/*
 * Spins the object about z at rotationVelocity degrees per second, keeping its starting x and y
 * angles.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
	
	[SerializeField]private float rotationVelocity;
	private Vector3 rotation;

	void Awake () {
		rotation = transform.localEulerAngles;
	}
	
	void Update () {
		rotation.z += Time.deltaTime * rotationVelocity;
		transform.localEulerAngles = rotation;
	}
}

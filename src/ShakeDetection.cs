/*
 * Detects device shakes by summing frame-to-frame changes in acceleration. The sum decays over
 * time, and a message is sent to listener when it passes a threshold.
 */
using UnityEngine;

public class ShakeDetection : MonoBehaviour {

	public float shakeDecrement = 2f;
	public float movementForMessage = 6f;
	public GameObject listener;
	public string message;
	private Vector3 _lastAceleration;
	private float magnitude;

	void Start () {
		_lastAceleration = Input.acceleration;
	}

	void Update () {
		checkShake();
	}

	void checkShake() {
		magnitude += (Input.acceleration - _lastAceleration).magnitude;
		_lastAceleration = Input.acceleration;

		// Decays at shakeDecrement per second and never goes below zero, so slow tilts fade out
		// before they reach the threshold.
		magnitude -= Time.deltaTime * shakeDecrement;
		if(magnitude < 0f) {
			magnitude = 0f;
		}

		if(magnitude > movementForMessage) {
			// The sum resets on trigger, so each message needs a fresh burst of shaking.
			magnitude = 0f;
			listener.SendMessage(message);
		}
	}
}

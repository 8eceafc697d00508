using UnityEngine;

/// <summary>
/// A touchable object (it needs a 2D collider). When a touch starts on it, MultiTouchButtonController
/// sends message to listener: with parameter when sendParameter is set, with the touching finger's id
/// when sendFingerId is set, else with no argument.
/// </summary>
public class Button : MonoBehaviour {
	public GameObject listener;
	public string message;
	public bool sendParameter;
	public int parameter;
	public bool sendFingerId;
}

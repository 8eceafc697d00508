/*
 * Passes 2D trigger-stay events with the collider to the parent's components through SendMessage.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour {

	void OnTriggerStay2D(Collider2D coll) {
		transform.parent.SendMessage("OnTriggerStay2D", coll);
	}
}

/*
 * Adds a constant gravity force to this body every physics step, scaled by mass so the
 * acceleration equals gravity. A static list lets changeAllSpecificGravity retarget every live
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecificGravity2D : MonoBehaviour {
	public Vector2 gravity;
	public static List<SpecificGravity2D> list;

	void Awake () {
		if (list == null) {
			list = new List<SpecificGravity2D>();
		}
		list.Add(this);
	}

	 void FixedUpdate () {
		rigidbody2D.AddForce(gravity * rigidbody2D.mass);
	}

	void OnDestroy () {
		list.Remove(this);
	}

	public static void changeAllSpecificGravity(Vector2 gravity) {
		foreach (SpecificGravity2D script in list) {
			script.gravity = gravity;
		}
	}

}

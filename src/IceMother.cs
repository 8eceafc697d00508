/*
 * Plays happy or sad triggers on a child Animator; selfTouch gives a moving, slow Game4Controller
 * baby one sideways push, then removes this object's button and collider so it works once.
 */
using UnityEngine;
using UnityEngine.UI;

public class IceMother : MonoBehaviour {
	private Animator _animator;

	void Awake() {
		_animator = GetComponentInChildren<Animator>();
	}
	public void happy() {
		_animator.SetTrigger ("happy");
	}

	public void sad() {
		_animator.SetTrigger ("sad");
	}

	void selfTouch() {
		Debug.Log ("SELF TOUCH");
		Baby baby = Game4Controller.instance.baby;
		if (baby == null)
			return;
		if (!baby.movingState)
			return;
		if (baby.rigidbody2D.velocity.magnitude > 2)
			return;
		// The sign follows this object's side, so an x below zero gives -3.
		baby.rigidbody2D.velocity = new Vector2(transform.position.x < 0? -3f: 3f, baby.rigidbody2D.velocity.y);
		Game4Controller.instance.lastMoveBabyWithTap = Time.time;
		Destroy (GetComponent<Button>());
		Destroy(collider2D);
	}
}

using UnityEngine;

/// <summary>
/// Game 4: while the baby falls, a drag that starts near it pushes it sideways toward the finger.
/// Baby enables this while it rides and disables it once it has fallen low.
/// </summary>
public class MoveBabyWithFinger : MonoBehaviour {
	private bool touching = false;

	void Update() {
		Baby baby = Game4Controller.instance.baby;
		if (!baby || !baby.movingState || !Input.GetMouseButton(0)) {
			touching = false;
			return;
		}

		Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector2 force = touchPos - (Vector2)baby.transform.position;
		// A drag must start within 1.5 units of the baby, as with MoveToyWithFinger.
		if (!touching && force.magnitude > 1.5f)
			return;
		touching = true;

		Game4Controller.instance.lastMoveBabyWithTap = Time.time;
		// Sideways only, 8 times the offset capped at ±8; the fall keeps its vertical speed.
		baby.rigidbody2D.velocity = new Vector2(Mathf.Clamp(force.x * 8, -8, 8), baby.rigidbody2D.velocity.y);
	}
}

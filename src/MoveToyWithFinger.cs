/*
 * Lets the player drag the dropped toy with a finger or mouse while the round is in the playing
 * state. A drag starts only near the toy and sets the toy's velocity toward the pointer. Releasing
 * the pointer, or any failed check, slows the toy to an eighth of its speed once and ends the
 * drag.
 */
using UnityEngine;

public class MoveToyWithFinger : MonoBehaviour 
{

	private bool touching = false;
	private const float MAX_INVERSE_TIME = 1.0f;
	private void noTouching()
	{
		if(touching)
		{
			Toy toy = Game2Controller.instance.toy;
			if(toy)
				toy.rigidbody2D.velocity /= 8.0f;
		}
		touching = false;
	}

	void Update()
	{
		if(Game2Controller.instance.state != Game2Controller.EState.playing) { noTouching(); return; }

		Toy toy = Game2Controller.instance.toy;
		if(!toy) { noTouching(); return; }
		if(!Input.GetMouseButton(0)) { noTouching(); return; }
		if(!toy.allowMove) { noTouching(); return; }

		Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		Vector2 force = touchPos - (Vector2)toy.transform.position;
		// A new drag must start within 1.5 units of the toy. Once touching, the pointer may be
		// farther away.
		if(!touching && force.magnitude > 1.5f) return;

		
		touching = true;

		// Check collision trought wall
		RaycastHit2D[] rays = Physics2D.RaycastAll(toy.transform.position, force, force.magnitude);
		if(rays.Length > 0)
		{
			touching = false;
			return;
		}

		Game2Controller.instance.lastMoveBabyWithTap = Time.time;

		// Cap the speed
		float sp = (toy.rigidbody2D.velocity + force).magnitude;
		// Frames where the current velocity plus the offset exceeds 20 keep the old velocity.
		if(sp > 20) 
			return;

		
		// Example: a pointer 1 unit right and 0.5 up gives velocity (8, 4). A pointer 1.2 units up
		// gives 9.6, which is capped to 8.
		Vector2 finalVelocity = force*8;
		
		
		if(finalVelocity.y > 8)
			finalVelocity.y = 8;
		else if (finalVelocity.y < -8)
			finalVelocity.y = -8;
	
		toy.rigidbody2D.velocity = finalVelocity;
	}
}

/*
 * Drives a dropped baby. dropCenter detaches it, makes its Rigidbody2D dynamic and schedules the
 * drop sound. While movingState is on, each frame builds a custom 2D gravity for SpecificGravity2D
 * from device tilt and a pull back toward CENTER_OFFSET. When the baby first falls below y = -1,
 * finger dragging is turned off and a slip sound plays. When it drifts more than 3 units from
 * centre, updates stop, and a second later it reports its side to Game4Controller.
 */
using UnityEngine;
using System.Collections;

public class Baby : MonoBehaviour
{
	private SpecificGravity2D _specificGravity;
	private Vector2 gravity;
	public bool movingState {get; set;}
	private bool soundPlayed;

	void Awake()
	{
		gravity.y = -9.8f;
		_specificGravity = GetComponent<SpecificGravity2D>();
		Game4Controller.instance.GetComponent<MoveBabyWithFinger>().enabled = true ;

		MeshFilter meshFilter = GetComponentInChildren<Animator>().transform.GetComponent<MeshFilter>();
		if(meshFilter)
		{
			// A 100-unit bounds box centred at the origin keeps the renderer from culling the mesh
			// based on its small original bounds.
			meshFilter.mesh.bounds = new Bounds(Vector3.zero, new Vector3(100,100,100));
		}
	}

	public void dropCenter()
	{
		transform.parent = null;
		rigidbody2D.isKinematic = false;
		movingState = true;
		StartCoroutine(Common.functionWithDelay(new SimpleFunction(playDropSound), 0.6f));
	}

	private void playDropSound()
	{
		AudioClip clip = Resources.Load <AudioClip> ("NorthPole/babyDropMountain");
		AudioSource.PlayClipAtPoint (clip, Vector3.zero);
		// AFK reminders start counting one second after the drop clip ends.
		StartCoroutine(Common.functionWithDelay(new SimpleFunction(Game4AFKVoices.startCounting), clip.length + 1));
	}

	void Update()
	{
		if(movingState)
		{
			updateGravity();
			if(soundPlayed == false)
			{
				if(transform.position.y < -1f )
				{
					Game4Controller.instance.GetComponent<MoveBabyWithFinger>().enabled = false ;
					playBabySlipsSound();
					soundPlayed = true;
				}
			}
		}
	}

	private void playBabySlipsSound()
	{
		AudioClip clip = Resources.Load <AudioClip> ("NorthPole/babySlips");
		UtilSound.instance.playSound(clip, SoundPriority.eReduceVolume);
	}

	private void updateGravity()
	{
		float x = transform.position.x - Game4Controller.CENTER_OFFSET;
		// Beyond 2 units from centre, or at a speed above 1, sideways gravity is zeroed so the
		// baby coasts. Past 3 units the side is settled.
		if(Mathf.Abs(x) > 2 || rigidbody2D.velocity.magnitude > 1)
		{
			gravity.x = 0;
			if(Mathf.Abs(x) > 3)
			{
				movingState = false;
				StartCoroutine(checkSide());
			}
		}
		else
		{
			gravity.x = Input.acceleration.x * 18;
			if(gravity.x > 10)
			{
				gravity.x = 10;
			}
			else if(gravity.x < -10)
			{
				gravity.x = -10;
			}
			float xAbs = Mathf.Abs(x);
			// Compresses the offset before it pulls the baby back: x = 1 gives 2^0.75 - 1 ≈ 0.68,
			// so about 5.45 is subtracted. The tilt term was already clamped to ±10, but this pull
			// is not clamped.
			x = (Mathf.Pow(1 + xAbs, 0.75f) - 1) * (x < 0 ? -1 : 1);
			gravity.x -= x * 8;
		}
		_specificGravity.gravity = gravity;
	}

	private IEnumerator checkSide()
	{
		yield return new WaitForSeconds(1);
		Game4Controller.instance.checkBabySide(transform.position.x > 0);
	}
}

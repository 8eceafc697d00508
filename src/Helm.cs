/*
 * Turns the helm by each `force` call and tracks a 0–1 activity level that decays at 1 per second.
 * The level switches the looping audio between a fast clip at full volume and a slow clip whose
 * volume follows the level.
 */
using UnityEngine;

public class Helm : MonoBehaviour
{
	private Vector3 angle;
	public AudioClip slowSound;
	public AudioClip fastSound;

	public float status;

	void Start ()
	{
		audio.clip = slowSound;
		audio.volume = 0;
		audio.Play ();
	}

	public void force (float force)
	{
		angle.z += force * 3.5f;
		transform.localEulerAngles = angle;
		// For example, a force of 20 adds 0.2 to the level and turns the helm 70 degrees.
		status += Mathf.Abs (force) / 100;
	}

	void Update ()
	{
		status -= Time.deltaTime * 1f;
		status = Mathf.Clamp (status, 0f, 1f);

		if (status > 0.75f)
		{
			if (audio.clip != fastSound)
			{
				audio.clip = fastSound;
				audio.volume = 1;
				audio.Play ();
			}
		}
		else
		{
			if (audio.clip != slowSound)
			{
				audio.clip = slowSound;
				audio.Play ();
			}
			// Volume is twice the level, so 0.25 plays at 0.5 and anything from 0.5 up to the 0.75
			// switch plays at full volume.
			audio.volume = status * 2;
		}
	}
}

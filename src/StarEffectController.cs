/*
 * Starts the delayed animation of every child star when `makeStars` is called, so each star's
 * `startTime` sets the pattern.
 */
using UnityEngine;

public class StarEffectController : MonoBehaviour
{
	private const float TIME_BETWEEN_STARS = 0.15f;
	public GameObject startPrefab;

	int numStars = 0;

	void Awake ()
	{
		
	}

	public void makeStars ()
	{
		StarEffect[] stars = GetComponentsInChildren<StarEffect> ();

		foreach (StarEffect star in stars)
		{
			// The coroutines run on this controller and not on the stars.
			StartCoroutine (star.startAnimation ());
		}
	}
	
	void Update ()
	{
		
	}
}

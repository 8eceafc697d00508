/*
 * Triggers a star's "show" animation `startTime` seconds after `startAnimation` begins, so stars
 * can appear one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarEffect : MonoBehaviour
{
	public float startTime = 0;
	private SpriteRenderer sr;
	private Animator _animator;

	void Awake ()
	{
		sr = GetComponent<SpriteRenderer> ();
		_animator = GetComponent<Animator> ();
	}

	public IEnumerator startAnimation ()
	{
		yield return new WaitForSeconds (startTime);
		_animator.SetTrigger ("show");
	}

	void destroy ()
	{
		// Only the renderer is disabled, so the star's GameObject remains.
		sr.enabled = false;
	}
}

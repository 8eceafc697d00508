/*
 * Toggles obj on and off forever, starting in the startActive state; with randomStart the first
 * switch is delayed by a random time of up to one full on-plus-off cycle.
 */
using UnityEngine;
using System.Collections;

public class ActiveMoment : MonoBehaviour
{
	public GameObject obj;
	public float timeActive;
	public float timeDeactive;
	public bool startActive;
	public bool randomStart;

	private void Start()
	{
		obj.SetActive(startActive);
		StartCoroutine(start());
	}

	private IEnumerator start()
	{
		if(randomStart)
		{
			yield return new WaitForSeconds(Random.Range(0, timeActive + timeDeactive));
		}
		StartCoroutine(activeObject(!startActive));
	}

	private IEnumerator activeObject(bool on)
	{
		// Switching to on means the object was off, so the off time applies, jittered by ±10%:
		// timeDeactive 2 gives a wait of 1.8 to 2.2 seconds. Each toggle starts a new coroutine
		// for the next one.
		yield return new WaitForSeconds((on ? timeDeactive : timeActive) * Random.Range(0.9f,1.1f));
		obj.SetActive(on);
		StartCoroutine(activeObject(!on));
	}
}

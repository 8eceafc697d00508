/*
 * Shows one of three animal objects at random on start, because Random.Range(0, 3) with ints
 * yields 0, 1 or 2.
 */
using UnityEngine;

public class RandomAnimal : MonoBehaviour 
{
	public GameObject cowy;

	public GameObject lisa;

	public GameObject billy;

	public int animal;

	// Use this for initialization
	void Start () 
	{
		animal = Random.Range(0, 3);
		if (animal == 0)
		{
			cowy.SetActive(true);
		}

		if (animal == 1)
		{
			lisa.SetActive(true);
		}

		if (animal == 2)
		{	
			billy.SetActive(true);
		}

	}	
}

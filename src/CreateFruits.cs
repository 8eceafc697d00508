/*
 * Fills the tree with fruit. It shuffles the spawn points, places the wanted fruit on the first
 * numFruits of them and random types on the rest, and registers each in Fruits.treeFruits with its
 * collider off.
 */
using UnityEngine;
using System;

public class CreateFruits : MonoBehaviour {

	[SerializeField]
	private		Transform[]		positions;

	private		Fruits			_fruits;

	void Start () {
		_fruits = GetComponent<Fruits> ();
	}

	/// <summary>
	/// Swaps each slot with a random one, so the wanted fruits land at varying points.
	/// </summary>
	void randomPositions(){
		for(int i = 0; i < positions.Length; i++){
			int randomIndex = UnityEngine.Random.Range(0, positions.Length);
			Transform t = positions[i];
			positions[i] = positions[randomIndex];
			positions[randomIndex] = t;
		}
	}
	
	public void createFruits () {
		randomPositions ();

		int maxNumFruits = Game3Controller.instance.numFruits;
		EGame3Fruits fruit = Game3Controller.instance.currentFruitType;

		for(int i = 0; i < positions.Length; i++){
			EGame3Fruits currentElement;
			// Example: with numFruits 3, slots 0–2 get the wanted fruit. The other slots get
			// Range(0,5), which gives 0–4 and can repeat the wanted type.
			if(maxNumFruits-- > 0){
				currentElement = fruit;
			}
			else{
				int randomFruit = UnityEngine.Random.Range(0, 5);
				currentElement = (EGame3Fruits)randomFruit;
			}
			GameObject fruitObject = (GameObject)Instantiate(Resources.Load<GameObject>(currentElement.ToString()));
			fruitObject.transform.parent = positions[i]; 
			fruitObject.transform.localPosition = Vector3.zero;
			fruitObject.collider2D.enabled = false;
			_fruits.treeFruits.Add(fruitObject.GetComponent<Fruit>());
		}
	}

	void Update () {
	
	}
}

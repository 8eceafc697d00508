/*
 * Moves one fruit from the tree to the ground. The fruit passes from treeFruits to groundFruits,
 * is reparented, and gets its physics and collider enabled.
 */
using UnityEngine;
using System.Linq;

public class DropFruits : MonoBehaviour
{
	public Transform groundFruits;

	private Fruits _fruits;

	void Start()
	{
		_fruits = GetComponent<Fruits> ();
	}

	public void dropFruit()
	{
		// An empty tree drops nothing.
		if(_fruits.treeFruits.Count <= 0){
			return;
		}
		int index = UnityEngine.Random.Range (0, _fruits.treeFruits.Count);
		Fruit fruit = _fruits.treeFruits.ElementAt(index);
		dropFruit (fruit);
	}

	public void dropFruit(Fruit fruit)
	{
		// A fruit with canDrop false stays on the tree untouched.
		if (!fruit.canDrop) {
			return;
		}

		_fruits.treeFruits.Remove (fruit);
		_fruits.groundFruits.Add (fruit);
		fruit.transform.parent = groundFruits;
		fruit.rigidbody2D.isKinematic = false;
		fruit.collider2D.enabled = true;
	}

}

/*
 * Holds the fruit lists for the tree and the ground and forwards creation to CreateFruits.
 * destroyAllFruits hides each fruit in both lists, destroys each ground fruit's first child, then
 * empties both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fruits : MonoBehaviour
{
	public List<Fruit>		treeFruits;
	public List<Fruit>		groundFruits;

	private CreateFruits	_createFruits;
	public DropFruits		_dropFruits;

	void Awake(){
		_createFruits = GetComponent<CreateFruits> ();
		_dropFruits = GetComponent<DropFruits> ();
	}

	public void initFruits(){
		_createFruits.createFruits ();
	}

	public void destroyAllFruits(){
		foreach(Fruit f in treeFruits){
			f.treeHide();
		}
		treeFruits.Clear ();
		foreach(Fruit f in groundFruits){
			Destroy(f.transform.GetChild(0).gameObject);
			f.groundHide();
		}
		groundFruits.Clear ();
	}

}

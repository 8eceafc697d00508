/*
 * Handles dragged fruit. Picking a fruit up detaches it from the tree. Letting go near the
 * animal's mouth tries to feed it, which either eats it or triggers the bad-food reaction;
 * otherwise the animal drops it.
 */
using UnityEngine;

public class MoveFruits : MonoBehaviour {

	public Game3Animal animal;
	public Transform groundFruits;
	
	void Start () {
		animal = Game3Controller.instance.animal;
	}
	
	private void takeElement(GameObject fruitObject){
		Fruit fruit = fruitObject.GetComponent<Fruit> ();
		if (fruit.type == Game3Controller.instance.currentFruitType) {
			animal.takeCorrect();	
		}
		// A tree fruit goes through dropFruit so it joins groundFruits with physics on. If canDrop
		// is false, the lists stay unchanged.
		if(Game3Controller.instance.fruits.treeFruits.Contains(fruit)){
			Game3Controller.instance.fruits._dropFruits.dropFruit(fruit);
		}
		fruitObject.transform.parent = groundFruits;
	}
	
	private void dropElement(GameObject fruit){
		bool eatsCorrectly = tryEat (fruit.GetComponent<Fruit>());
		if (eatsCorrectly) {
			// Clears the velocity so physics does not carry the eaten fruit away.
			fruit.rigidbody2D.velocity = Vector2.zero;
			fruit.rigidbody2D.angularVelocity = 0;
		}
		if (!eatsCorrectly) {
			animal.dropElement();
		}
	}

	public bool tryEat(Fruit fruit){
		Transform mouth = animal.mouth;
		float mDistance = Vector2.Distance (mouth.position, fruit.transform.position);
		// Distance is checked first. For example, a wrong fruit released 1.2 units from the mouth
		// returns false with no bad-food reaction, so the animal only drops it.
		if (mDistance > 1.1f) {
			return false;
		}
		// Once the round's count has reached 0, no more fruit is eaten.
		if (Game3Controller.instance.numFruits <= 0) {
			return false;
		}
		
		if (fruit.type != Game3Controller.instance.currentFruitType) {
			Game3Controller.instance.animal.eatBadFood ();
			return false;
		}

		fruit.eat ();
		float velocity = 1;
		fruit.startDisappear(mouth.position, velocity);
		animal.eat(velocity);
		return true;
	}

}

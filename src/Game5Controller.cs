using UnityEngine;

/// <summary>
/// Sky game. Picks the object the animal asks for; Game5Voices reads the pick in its own Awake.
/// </summary>
public class Game5Controller : MonoBehaviour {

	public static Game5Controller instance;

	public Game5Animal animal;
	public RandomElements randomElements;

	/// The same pick as randomElements, read by Game5Voices.SetVariables.
	public ElementsGroup typeOfObject;
	public int objectNumber;

	void Awake() {
		instance = this;
		randomElements = new RandomElements();
		typeOfObject = randomElements._elementOfGame;
		objectNumber = randomElements._elementType;
	}

	void OnDestroy() {
		instance = null;
	}
}

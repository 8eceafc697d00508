using UnityEngine;

/// <summary>
/// The object the Sky game's animal asks for: a group whose elements Game5Voices can name
/// (instruments, toys or fruits) and one of its five elements, as the value of that group's enum.
/// </summary>
public class RandomElements {

	public ElementsGroup _elementOfGame;
	public int _elementType;

	/// Number of elements in each group (their enums run 0-4).
	private const int ELEMENTS_PER_GROUP = 5;

	public RandomElements() {
		_elementOfGame = (ElementsGroup)Random.Range((int)ElementsGroup.instruments, (int)ElementsGroup.fruits + 1);
		_elementType = Random.Range(0, ELEMENTS_PER_GROUP);
	}
}

/*
 * Loads from Resources the sprite for one random group and element index; Awake and OnDestroy keep
 * the static instance pointing at the live component.
 */
using UnityEngine;

/// <summary>
/// Gives the intro's falling objects the tree-house sprite of a random collectable element.
/// </summary>
public class ShakeItElements : MonoBehaviour {

	public static ShakeItElements instance;

	void Awake () {
		instance = this;
	}

	public Sprite getRandomElementSprite() {
		// Integer Random.Range excludes its upper bound, so groups 0 to 3 and elements 0 to 4 come
		// out.
		ElementsGroup group = (ElementsGroup)Random.Range(0, 4);
		int element = Random.Range(0, 5);
		string elementName;
		switch (group) {
		case ElementsGroup.instruments:
			elementName = ((EGame1Instrument)element).ToString();
			break;
		case ElementsGroup.toys:
			elementName = ((EToys)element).ToString();
			break;
		case ElementsGroup.fruits:
			elementName = ((EGame3Fruits)element).ToString();
			break;
		default:
			elementName = ((EGame4Animals)element).ToString();
			break;
		}
		return Resources.Load<Sprite>("TreeHouse/" + Util.upperFirstLeter(group.ToString()) + "/" + elementName);
	}

	void OnDestroy () {
		instance = null;
	}
}

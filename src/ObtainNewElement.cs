using UnityEngine;
using System.Collections;

/// <summary>
/// The element won at the end of a game: its tree-house sprite shows at from (its marker slot), then
/// flies to to (the back button) and is removed.
/// </summary>
public class ObtainNewElement : MonoBehaviour {
	private const float SHOW_TIME = 2f;
	private const float FLY_TIME = 2f;

	public static void createNewElement(ElementsGroup elementsGroup, int element, Vector3 from, Vector3 to) {
		GameObject go = new GameObject("NewElement");
		SpriteRenderer spriteRenderer = go.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = Resources.Load<Sprite>(getSpritePath(elementsGroup, element));
		// Drawn above the marker and its background.
		spriteRenderer.sortingOrder = 20;
		go.transform.position = from;
		ObtainNewElement obtainNewElement = go.AddComponent<ObtainNewElement>();
		obtainNewElement.StartCoroutine(obtainNewElement.fly(from, to));
	}

	/// <summary>
	/// The same sprite path as TreeHouseController.getMoveElementSprite.
	/// </summary>
	private static string getSpritePath(ElementsGroup elementsGroup, int element) {
		string spritePath = "TreeHouse/" + Util.upperFirstLeter(elementsGroup.ToString()) + "/";
		switch (elementsGroup) {
			case ElementsGroup.instruments:
				return spritePath + ((EGame1Instrument)element).ToString();
			case ElementsGroup.fruits:
				return spritePath + ((EGame3Fruits)element).ToString();
			case ElementsGroup.toys:
				return spritePath + ((EToys)element).ToString();
			case ElementsGroup.animals:
				return spritePath + ((EGame4Animals)element).ToString();
		}
		return spritePath;
	}

	private IEnumerator fly(Vector3 from, Vector3 to) {
		yield return new WaitForSeconds(SHOW_TIME);
		float time = 0;
		while (time < 1) {
			time += Time.deltaTime / FLY_TIME;
			transform.position = Vector3.Lerp(from, to, time);
			yield return null;
		}
		Destroy(gameObject);
	}
}

/*
 * Sets up the game 5 plane on the menu. It points a Button found under the parent at the
 * MenuController object. It then registers the plane's animals with the menu's StandByAnimation,
 * either all four existing children or one animal loaded from Resources.
 */
using UnityEngine;

public class MenuPlane : MonoBehaviour {

	public GameObject billy;
	public GameObject lisa;
	public GameObject cowy;
	public GameObject bobby;
	public bool allAnimals;
	public Transform planeAnimals;

	void Start () {
		transform.parent.GetComponentInChildren<Button>().listener = MenuController.instance.gameObject;
	}

	public void initWithAllAnimals() {
		StandByAnimation standByAnimation = MenuController.instance.GetComponent<StandByAnimation>();
		standByAnimation.addAnimal(EAnimals.billy, billy, false);
		standByAnimation.addAnimal(EAnimals.lisa, lisa, false);
		standByAnimation.addAnimal(EAnimals.cowy, cowy, false);
		standByAnimation.addAnimal(EAnimals.bobby, bobby, false);
	}

	public void initWithOneAnimal(EAnimals animalType) {
		StandByAnimation standByAnimation = MenuController.instance.GetComponent<StandByAnimation>();
		// The path uses the enum name, so bobby loads "MenuPlaneAnimals/bobby".
		GameObject prefab = Resources.Load<GameObject>("MenuPlaneAnimals/" + animalType);
		GameObject go = (GameObject)Instantiate(prefab);
		Vector3 oldPosition = go.transform.localPosition;
		Vector3 originalScale = go.transform.localScale;
		// The prefab's local position and scale are saved before reparenting and restored after,
		// so they apply relative to planeAnimals.
		go.transform.parent = planeAnimals;
		go.transform.localPosition = oldPosition;
		go.transform.localScale = originalScale;
		standByAnimation.addAnimal(animalType, go, false);
	}

	void Update () {
	}
}

/*
 * Spawns a one-shot effect from the ShakeTabletEffet prefab and gives it a sprite that depends on
 * the element group. Later it calls the listener back through SendMessage and destroys itself. The
 * factory sets the listener and the callback right after Instantiate, which is before the first
 * Update. That order matters because every Update starts a coroutine that ends in finish after 2.5
 * seconds.
 */
using UnityEngine;

public class ShakeTablet : MonoBehaviour {

	public GameObject controller;

	SpriteRenderer _spriteRender;

	GameObject _listener;
	string _callbackMessage;

	void Awake () {
		_spriteRender = GetComponentInChildren<SpriteRenderer>();
	}

	void Start () {

	}

	void Update () {
		StartCoroutine(Common.functionWithDelay(clickShakeTablet,2.5f));
	}
	void clickShakeTablet(){
		finish();
	}

	void finish() {
		_listener.SendMessage(_callbackMessage);
		Destroy (gameObject);
	}

	void setSprite(string image) {
		_spriteRender.sprite = Resources.Load<Sprite>(image);
	}

	/// <summary>
	/// Each ElementsGroup value has its own sprite case; all maps to the sky image.
	/// </summary>
	public static ShakeTablet createShakeTabletEffect(ElementsGroup group, GameObject listener, string callback, Transform camera = null) {

		GameObject obj = Resources.Load<GameObject>("ShakeTabletEffet");
		obj = Instantiate(obj) as GameObject;
		ShakeTablet shake = obj.GetComponent<ShakeTablet>();
		shake._callbackMessage = callback;
		shake._listener = listener;

		switch(group) {
		case ElementsGroup.fruits:
			shake.setSprite("ShakeTablet/forest");
			break;
		case ElementsGroup.instruments:
			shake.setSprite("ShakeTablet/ocean");
			break;
		case ElementsGroup.toys:
			shake.setSprite("ShakeTablet/desert");
			break;
		case ElementsGroup.animals:
			shake.setSprite("ShakeTablet/northPole");
			break;
		case ElementsGroup.all:
			shake.setSprite("ShakeTablet/sky");
			break;
		}

		// When a camera is given, the effect sits 2 units along z from it. For example, a camera
		// at z -10 puts the effect at z -8.
		if(camera) {
			Vector3 position = camera.transform.position;
			position.z += 2.0f;
			obj.transform.position = position;
		}

		return shake;
	}
}

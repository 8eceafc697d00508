using UnityEngine;

/// <summary>
/// Lets a tap skip a game's intro: the first tap calls the function and removes this component.
/// </summary>
public class PassGameIntro : MonoBehaviour {

	private SimpleFunction _passFunction;

	public void init(SimpleFunction passFunction) {
		_passFunction = passFunction;
	}

	void Update () {
		if (!Input.GetMouseButtonDown(0)) return;
		Destroy(this);
		_passFunction();
	}
}

using UnityEngine;

/// <summary>
/// Tints the button's sprite from the touch MultiTouchButtonController reports until that finger
/// leaves the screen.
/// </summary>
public class ChangeColorWhenTouch : MonoBehaviour {
	public Color touchColor = Color.gray;

	private SpriteRenderer _spriteRenderer;
	private Color _color;
	// -1 while not pressed.
	private int _fingerId = -1;

	void Awake() {
		_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void touch(int fingerId) {
		if (_fingerId == -1)
			_color = _spriteRenderer.color;
		_fingerId = fingerId;
		_spriteRenderer.color = touchColor;
	}

	void Update() {
		if (_fingerId == -1)
			return;
		bool fingerUp;
		TouchController.getFingerPosition(_fingerId, out fingerUp);
		if (!fingerUp)
			return;
		_fingerId = -1;
		_spriteRenderer.color = _color;
	}
}

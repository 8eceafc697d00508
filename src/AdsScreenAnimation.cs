/*
 * Slides the ad panel between y = -800 and 0 over half a second while fading the backdrop in or
 * out, and destroys the screen after a hide. Scrolling is off during each slide.
 */
using UnityEngine;
using UnityEngine.UI;


public class AdsScreenAnimation : MonoBehaviour {
	const float APPEAR_TIME = 0.5f;

	public RectTransform panel;
	bool _animating;
	bool _destroyAfterAnimation;
	float _initPosY;
	float _targetPosY;
	float _animationTime;

	public Image background;
	Color _backgroundColor;

	void Awake() {
		// Keeps the designed backdrop colour and starts fully transparent, so the fade-in begins
		// at zero alpha.
		_backgroundColor = background.color;
		background.color = Color.clear;
	}

	public void appearAnimation() {
		_animating = true;
		_initPosY = -800;
		_targetPosY = 0;
		panel.transform.localPosition = new Vector3(0, _initPosY, 0);
		_animationTime = 0;
		
		GetComponent<ScrollRect>().enabled = false;
	}

	public void hideAnimation() {
		_animating = true;
		_initPosY = panel.transform.localPosition.y;
		_targetPosY = -800;
		_animationTime = 0;
		
		GetComponent<ScrollRect>().enabled = false;
		
		_destroyAfterAnimation = true;
	}

	void Update() {
		if (!_animating) return;

		// Progress runs linearly from 0 to 1, about 30 frames at 60 fps; the last frame clamps it
		// to exactly 1.
		_animationTime += (Time.deltaTime / APPEAR_TIME);
		if (_animationTime > 1) {
			_animationTime = 1;
			_animating = false;
			GetComponent<ScrollRect>().enabled = true;
			if (_destroyAfterAnimation) {
				Destroy(gameObject);
			}
		}
		float posY = _initPosY + (_targetPosY - _initPosY) * _animationTime;
		panel.transform.localPosition = new Vector3(0, posY, 0);
		Color bgColor = _backgroundColor;
		// Alpha follows progress when appearing and its complement when hiding.
		bgColor.a *= _destroyAfterAnimation ? 1f-_animationTime : _animationTime;
		background.color = bgColor;
	}


}

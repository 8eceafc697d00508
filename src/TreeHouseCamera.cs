/*
 * Fits the orthographic camera to the screen and starts it with its bottom edge at y = -10. After
 * 1.5 s it hands LinearMovement a move up to where the bottom edge sits at y = 0, since the centre
 * y then equals the size.
 */
using UnityEngine;

public class TreeHouseCamera : MonoBehaviour 
{
	private const float TIME_WAIT_START = 1.5f;
	private Transform _cameraTransform;
	private Vector3 _cameraPos;
	private void Awake(){
		_cameraTransform = Camera.main.transform;
		Camera.main.orthographicSize = (4f / 3f) * ((float)Screen.height / (float)Screen.width) * 5;
		_cameraPos = _cameraTransform.localPosition;
	}

	private void Start () {
		_cameraPos.y = -10 + Camera.main.orthographicSize;
		_cameraTransform.localPosition = _cameraPos;

		StartCoroutine(Common.functionWithDelay(cameraMovement, TIME_WAIT_START));
	}

	private void cameraMovement () {
		Vector3 pos = _cameraPos;
		pos.y = Camera.main.orthographicSize;
		Camera.main.GetComponent<LinearMovement>().startMovement(_cameraPos, pos, 4f, true);
	}
}

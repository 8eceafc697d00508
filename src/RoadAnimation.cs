/*
 * Reveals the points one by one, one every timeBetweenPoints. After the last point it sends the
 * callback message to the given object. hide fades all points out over one second and then
 * destroys the road. Both run from Update, and it also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RoadAnimation : MonoBehaviour {

	public GameObject[] points;
	public float timeBetweenPoints;

	private int _currentPoint;
	private float _timeNextUpdate;
	private GameObject _objectCallback;
	private string _callbackMessage;
	private bool hidding;
	private float hiddingTime;

	void Awake () {
		// An infinite next-update time keeps Update idle until startAnimation is called.
		_timeNextUpdate = Mathf.Infinity;
	}

	void Start () {
	}
	
	public void startAnimation(GameObject objectCallback, string callbackMessage) {
		foreach(GameObject go in points) {
			go.SetActive(false);
		}
		_currentPoint = 0;
		_timeNextUpdate = Time.time + timeBetweenPoints;
		_objectCallback = objectCallback;
		_callbackMessage = callbackMessage;
	}

	void Update () {
		if(hidding) {
			hiddingUpdate();
		}

		if(Time.time < _timeNextUpdate) {
			return;
		}

		_timeNextUpdate += timeBetweenPoints;
		points[_currentPoint].SetActive(true);
		_currentPoint++;

		//Fin de animacion
		if(_currentPoint >= points.Length) {
			_objectCallback.SendMessage(_callbackMessage);
			_timeNextUpdate = Mathf.Infinity;
		}
	}

	public void hide() {
		hidding = true;
		hiddingTime = 1f;
	}

	private void hiddingUpdate() {
		hiddingTime -= Time.deltaTime;

		Color color = Color.white;
		// Alpha equals the remaining time, falling from 1 to 0. Each point needs a SpriteRenderer.
		color.a = hiddingTime;
		foreach(GameObject go in points) {
			go.GetComponent<SpriteRenderer>().color = color;
		}
		if(hiddingTime < 0f) {
			Destroy(gameObject);
		}
	}
}

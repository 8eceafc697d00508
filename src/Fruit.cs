/*
 * A fruit appears with an animator trigger and a sound after a random delay of 0 to 4 seconds, and
 * plays a drop sound on each collision. It leaves the scene in one of three ways. startDisappear
 * takes it off the controller's ground list, strips its physics and animator, and lets Update
 * slide and shrink it toward a point until it is destroyed. treeHide plays a hide animation and
 * destroys it 2 seconds later. groundHide sets it spinning and destroys it after 3 seconds.
 */
using System.Collections;
using UnityEngine;

public class Fruit : MonoBehaviour {

	public bool canDrop;
	private const float TIME_SHAKE = 7;
	public EGame3Fruits type;
	private float _timeisappear;
	private bool disappear = false;
	private Vector3 _targetPosition;
	private Vector3 _originalPosition;
	private float _time = 0f; 

	private Animator _animator;

	private void Awake(){
		_animator = GetComponent<Animator> ();
	}

	void Start () {
		appear ();
	}

	private void appear(){
		StartCoroutine (appear2());
	}

	private IEnumerator appear2(){
		yield return new WaitForSeconds (Random.Range (0f, 4f));
		_animator.SetTrigger ("appear");
		Game3Controller.instance.audio.PlayOneShot (Resources.Load<AudioClip> ("fruitAppear"));
	}

	void Update () {
		if (disappear) {
			disappearing();
			return;
		}
		// The collider stays off until the fruit falls below world y 0, and is then switched on
		// once.
		if (!collider2D.enabled) {
			if (transform.position.y < 0) {
				collider2D.enabled = true;
			}
		}
	}

	public void startDisappear(Vector2 position, float time){
		Game3Controller.instance.fruits.groundFruits.Remove (this);
		_timeisappear = time;
		_originalPosition = transform.position;
		_targetPosition = position;
		_targetPosition.z = transform.position.z;
		_time = 0;
		// Removing the body and collider stops physics from moving the fruit while disappearing
		// sets its position every frame.
		Destroy (rigidbody2D);
		Destroy (collider2D);
		Destroy (GetComponent<Animator> ());
		disappear = true;
	}

	public void disappearing(){
		// _time runs from 0 to 1 over _timeisappear seconds. With 0.5 seconds at 60 fps, each
		// frame adds about 0.033, so the fruit lasts about 30 frames.
		_time += Time.deltaTime / _timeisappear;
		if (_time > 1) {
			Destroy(this.gameObject);
		} else {
			transform.position = Vector3.Lerp (_originalPosition, _targetPosition, _time);
			transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, _time);
		}
	}

	public void dissapear(){
		Destroy(gameObject);
	}

	public void treeHide(){
		_animator.SetTrigger ("hide");
		StartCoroutine (destroyEvent(2));
	}

	private IEnumerator destroyEvent(float delay){
		yield return new WaitForSeconds (delay);
		Destroy (gameObject);
	}

	public void groundHide(){
		rigidbody2D.isKinematic = false;
		// Subtracting 1000 to 1500 degrees per second gives a clockwise spin as the now
		// non-kinematic body falls.
		rigidbody2D.angularVelocity -= Random.Range (1000f, 1500f);
		StartCoroutine (destroyEvent (3));
	}


	private void enableCanDrop(){
		canDrop = true;
	}

	public void eat(){
		Destroy (transform.GetChild (0).gameObject);
	}

	private void OnCollisionEnter2D(Collision2D coll) {		
		// Louder impacts play the clip at a volume scaled by the relative collision speed.
		Game3Controller.instance.audio.PlayOneShot (Resources.Load<AudioClip> ("dropFruit"),coll.relativeVelocity.magnitude);
	}
}

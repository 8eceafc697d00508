/*
 * Moves the boat sideways from device tilt plus finger input, keeping a location in -1..1. That
 * location drives the boat position, the opposite scroll of the scene, the oscillation, the helm,
 * the animal's animation and the audio volume. Reaching either end asks Game1Controller to take
 * that side's instrument. checkIntrument pushes the wrong instrument aside and plays the
 * wrong-answer feedback once per approach.
 */
using UnityEngine;

public class Boat : MonoBehaviour {

	public Transform rotateObject;
	public Oscillate oscillate;
	public Helm helm;
	public AnimalBoat animalBoat;

	private const float MOVE_DISTANCE = 3.5f;

	[HideInInspector]
	public Vector3 position;
	
	/// <summary>
	/// Normalised position clamped to -1..1; it is multiplied by MOVE_DISTANCE to get the world
	/// offset.
	/// </summary>
	private float location = 0;
	private Vector3 scrollPos;
	private float fingerMovement;

	public float lastFingerTouchTime;

	void Awake(){
		scrollPos = Vector3.zero;
		string [] Animals = {"AnimalBoatCowy", "AnimalBoatLisa", "AnimalBoatBilly"};
		// Prefab names are indexed by the currentAnimal enum value, so their order must match the
		// enum.
		GameObject go = Resources.Load<GameObject>(Animals[(int)Game1Controller.instance.currentAnimal]);
		go = (GameObject)Instantiate(go);
		animalBoat = go.GetComponent<AnimalBoat>();
		animalBoat.transform.parent = rotateObject;
		animalBoat.transform.localPosition = Vector3.zero;
	}
	
	void Start() {
		position = transform.localPosition;
	}
	
	void Update() {
		updateMovement();
		checkIntrument();
	}
	
	public void fingerMoving(float value) {
		fingerMovement = value;
		if (value != 0)
			lastFingerTouchTime = Time.time;
	}


	void updateMovement() {
		float mov;
		if (Game1Controller.instance.state == Game1Controller.EState.wait)
			mov = 0;
		else {
			// Tilt is doubled, finger input is added, and the sum is clamped to -1..1. For
			// example, acceleration 0.3 plus finger 1 gives 1.6, which clamps to 1.
			mov = Input.acceleration.x * 2;
			mov += fingerMovement;
			if(mov > 1)
				mov = 1.0f;
			if(mov < -1)
				mov = -1.0f;
		}

		// Input below 0.4 is a dead zone. If the location is then more than 0.05 off centre, the
		// boat drifts back at 0.4, e.g. location 0.5 gives mov -0.4.
		if (Mathf.Abs(mov) < 0.4f) {
			mov = 0;
			if (Mathf.Abs(mov) < 0.2f && Mathf.Abs(location) > 0.05f)
				mov = 0.4f * (location > 0 ? -1 : 1);
		}

		location += Time.deltaTime * mov;

		// The oscillation force weakens toward an edge: at location 0 it is -2*mov, and at ±1 it
		// is -mov.
		float oscForce = -mov * (2 - Mathf.Abs(location));
		oscillate.force(oscForce);
		helm.force(-mov);
		
		if(location < -1.0f) {
			location = -1.0f;
			Game1Controller.instance.tryTakeInstrument(false);
		}
		else if(location > 1.0f) {
			location = 1.0f;
			Game1Controller.instance.tryTakeInstrument(true);
		}
		else {

			helm.force(-mov);

		}

		
		animalBoat.boatAngle(oscillate.angle, location);
		position.x = location * MOVE_DISTANCE;
		transform.localPosition = position;

		scrollPos.x = -location * MOVE_DISTANCE;
		Game1Controller.instance.scroll.localPosition = scrollPos;


		// Volume grows with distance from centre and with input strength; AudioSource volume is
		// limited to 0..1.
		audio.volume = Mathf.Abs(location) + Mathf.Abs(mov);
	}

	void checkIntrument() {
		// Coming back inside the ±0.2 centre band re-arms the wrong-answer feedback, so it plays
		// once per excursion.
		if(location > -0.2f && location < 0.2f) {
			Game1Controller.instance.incorrectPlayed = false;
		}

		if (Mathf.Abs(location) < 0.2) 
			return;


		if(Game1Controller.instance.correctIsRight) {
			if(location < 0) {
				// The offset given to avoidBoat starts at 0 at the band edge. The feedback fires
				// once it reaches -0.78, that is, at location -0.98 or beyond.
				Game1Controller.instance.leftInstrument.avoidBoat(location + 0.2f);
				if (location + 0.2f <= -0.78f && !Game1Controller.instance.incorrectPlayed && Game1Controller.instance != null) {
					Debug.Log ("Incorrect");
					Game1Controller.instance.flurryPlayEvent(false);
					Game1Controller.instance.incorrectPlayed = true;
					Game1Controller.instance.playWrongVoice();
				}
			}
		}
		else if(location > 0) {
			Game1Controller.instance.rightInstrument.avoidBoat(location - 0.2f);
			if (location - 0.2f >= 0.78f && !Game1Controller.instance.incorrectPlayed) {
				Debug.Log ("Incorrect");
				Game1Controller.instance.flurryPlayEvent(false);
				Game1Controller.instance.incorrectPlayed = true;
				Game1Controller.instance.playWrongVoice();
			}
		}
	}
}

/*
 * Switches an animal between a standby model and a boat-riding model according to the boat's tilt,
 * and drives both models' animators. Boat calls boatAngle every frame. A tilt over 15 degrees
 * switches to the boat model. A near-level tilt either cycles the standby animations or, after 2.5
 * seconds, switches back to standby. happy locks the standby state and fires a delayed happy
 * trigger.
 */
using UnityEngine;

public class AnimalBoat : MonoBehaviour {
	private Animator _standbyAnimator;
	private Animator _boatanimalAnimator;
	public GameObject standbyAnimal;
	public GameObject boatAnimal;
	private bool standBy;
	private float _afkTime;
	private int numStandbyAnimation;
	private int maxStandbyAnimation;
	private bool forceStandByState;
	
	void Awake () {
		_boatanimalAnimator = boatAnimal.GetComponentInChildren<Animator>();
		_standbyAnimator = standbyAnimal.GetComponentInChildren<Animator>();
		standBy = true;
		standbyAnimal.SetActive(standBy);
		boatAnimal.SetActive(!standBy);
		// Per-animal counts of standby animations, indexed by the currentAnimal enum value, so
		// their order must match the enum. The starting clip is a random index in [0, max).
		int [] numStandbyAnimations = {7,4,5};
		maxStandbyAnimation = numStandbyAnimations[(int)Game1Controller.instance.currentAnimal];
		numStandbyAnimation = Random.Range(0,maxStandbyAnimation);
		if(Game1Controller.instance.currentAnimal == EAnimals.billy){
			standbyAnimal.GetComponentInChildren<Animator>().transform.GetChild(0).GetComponent<MeshFilter>().mesh.bounds = new Bounds(Vector3.zero,new Vector3(100,100,100));
		}
	}

	public void boatAngle (float angle, float boatPos) {
		float absAngle = Mathf.Abs(angle);

		if (standBy) {
			if (absAngle > 15f)
				changeState();
			if (absAngle < 5f) {
				_afkTime += Time.deltaTime;
				// The animator integer is 1-based because 0 means idle. After each clip _afkTime
				// drops to -5, so the next clip starts only after about 5 more seconds of level
				// tilt.
				if (_afkTime > 0) {
					_standbyAnimator.SetInteger("standBy",numStandbyAnimation+1);
					if (_afkTime > 0.5f) {
						_afkTime = -5;
						numStandbyAnimation++;
						// Wraps the index; with 4 animations, index 3 becomes 0.
						numStandbyAnimation %= maxStandbyAnimation;
						_standbyAnimator.SetInteger("standBy",0); // volvemos a la idle
					}
				}
			}		
		} else {
			// A lean flag needs both a tilt beyond 15 degrees and the boat's -1..1 location (from
			// Boat) lying past 0.1 on the opposite side.
			_boatanimalAnimator.SetBool("right", angle > 15 && boatPos < -0.1);
			_boatanimalAnimator.SetBool("left", angle < -15 && boatPos > 0.1);
			
			if (absAngle < 5f) {
				// Here _afkTime is reset only by changeState, so level time keeps adding up across
				// frames until the 2.5 second switch.
				_afkTime += Time.deltaTime;
				if (_afkTime > 2.5f)
					changeState();
			}
			
		}
		
		
	}

	void changeState () {
		// Once happy sets forceStandByState, the model can no longer leave standby, though
		// switching into standby still works.
		if (forceStandByState && standBy)
			return;
		standBy = !standBy;
		standbyAnimal.SetActive(standBy);
		boatAnimal.SetActive(!standBy);
		_boatanimalAnimator.SetBool("right", false);
		_boatanimalAnimator.SetBool("left", false);
		_standbyAnimator.SetInteger("standBy",0); // volvemos a la idle
		_standbyAnimator.SetTrigger("idle");
		// Zeroing _afkTime starts the new state's timers fresh.
		_afkTime = 0;
	}
	
	
	public void happy () {
		forceStandByState = true;
		if (!standBy)
			changeState();
		// happy2 fires half a second later, after the state switch has activated the standby
		// model.
		StartCoroutine(Common.functionWithDelay(happy2,0.5f));
	}

	public void happy2 () {
		_standbyAnimator.SetTrigger("happy");
	}

	public void show () {
		_standbyAnimator.SetTrigger("show");
	}

	void finishShowAnimation () {
		Debug.Log("FINISH SHOW ANIMATION");
	}
}

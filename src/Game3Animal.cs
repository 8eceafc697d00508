/*
 * An animal's eating reactions are driven through the animator integer "eat", read and written as
 * EEatState. Taking a correct fruit opens the mouth and dropping it closes the mouth. eat notifies
 * the controller and runs mouthOpen, then eating, then idle. eatBadFood notifies the controller,
 * plays the wrong voice and shows a hint bubble after more than two wrong tries. Each sequence
 * first stops all running coroutines, so only the latest one drives the state.
 */
using System.Collections;
using UnityEngine;

public class Game3Animal : MonoBehaviour {

	public Transform mouth;
	private Animator _animator;
	private bool corectTaken = false;

	/// <summary>
	/// The state lives in the animator parameter, so the transitions and this code always read the
	/// same value.
	/// </summary>
	private EEatState _state{ get{ return (EEatState) _animator.GetInteger("eat");}set{_animator.SetInteger("eat",(int)value);}}

	private enum EEatState{
		idle,
		mouthOpen,
		eating,
		error
	}

	private void Awake(){
		_animator = GetComponentInChildren<Animator> ();
	}

	void Start () {
		if (Game3Controller.instance.currentAnimal == EAnimals.billy) {
			// For billy, the mesh bounds are set to a 100-unit cube around the origin, which keeps
			// Unity from culling the mesh while its real extent moves out of the computed bounds.
			GetComponentInChildren<Animator> ().transform.GetChild (0).GetComponent<MeshFilter> ().mesh.bounds = new Bounds (Vector3.zero, new Vector3 (100f, 100f, 100f));
		}
	}

	public void init(){
		_state = EEatState.idle;
		corectTaken = false;
	}

	public void show(){
		_animator.SetTrigger ("show");
	}

	public void takeCorrect(){
		// Only an idle animal opens its mouth, so an error or eating animation is not interrupted.
		if(_state == EEatState.idle)
			_state = EEatState.mouthOpen;
		corectTaken = true;
	}
	
	public void eat(float time){
		StopAllCoroutines ();
		Game3Controller.instance.bubble.show (false);
		Game3Controller.instance.eatsCorrectFood ();
		StartCoroutine (eat2 (time));
	}

	private IEnumerator eat2(float time){
		corectTaken = false;		
		_state = EEatState.mouthOpen;
		yield return new WaitForSeconds (time);
		_state = EEatState.eating;
		yield return new WaitForSeconds (2f);
		_state = EEatState.idle;
	}

	public void dropElement(){
		corectTaken = false;
		if (_state == EEatState.mouthOpen)
			_state = EEatState.idle;
	}

	public void takeIncorrect(){
		_state = EEatState.error;
	}

	public void eatBadFood(){
		Game3Controller.instance.eatsIncorrectFood ();
		StopAllCoroutines ();
		StartCoroutine (eatBadFood2());
		Game3Voices.instance.wrongVoice ();
		if (Game3Voices.instance.timesWrong > 2) {
			Game3Controller.instance.bubble.show (true, 0);
		}
	}
	public IEnumerator eatBadFood2(){
		_state = EEatState.error;
		yield return new WaitForSeconds (0.5f);
		// With a 1.5-second clip, this waits 0.5 seconds and then 1.0 second, covering the clip's
		// full length.
		float animationLength = _animator.GetCurrentAnimatorStateInfo(0).length;
		yield return new WaitForSeconds (animationLength-0.5f);
		// If something else changed the state during the wait, it is left as is.
		if (_state == EEatState.error) {
			_state = EEatState.idle;
			
			// After the error, the mouth reopens if a correct fruit is still held and fruits
			// remain.
			if(corectTaken && Game3Controller.instance.numFruits > 0)
				_state = EEatState.mouthOpen;
		}
	}

	public void finish(){
		// Rounds below 5 get the happy trigger, and later rounds set the burp flag.
		if (Game3Controller.instance.currentRound < 5) {
			_animator.SetTrigger ("happy");
		} else {
			_animator.SetBool("burp",true);
		}
	}
}

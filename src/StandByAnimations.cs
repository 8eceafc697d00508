/*
 * Drives idle animations for four fixed animator slots, each with its own hard-coded wait table.
 * Every Update runs the four standBy methods in turn, and they share one scheme. When the wait
 * expires, the method advances the index and sets the animator's standBy integer to index plus
 * one. It then clears the integer to 0 after 0.2 seconds and waits the table's seconds for the new
 * index. setAnimal can swap the animator in a slot at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

public class StandByAnimations : MonoBehaviour 
{
	public Animator cowy;
	public Animator lisa;
	public Animator billy;
	public Animator bobby;
	
	float _nextStandByCowy ;
	float _timeSetStandBy0Cowy;
	int _currentStandByCowy;
	Dictionary<int, float> dicTimeBetweenAnimationsCowy;
	
	float _nextStandByBilly ;
	float _timeSetStandBy0Billy;
	int _currentStandByBilly;
	Dictionary<int, float> dicTimeBetweenAnimationsBilly;
	
	float _nextStandByLisa;
	float _timeSetStandBy0Lisa;
	int _currentStandByLisa;
	Dictionary<int, float> dicTimeBetweenAnimationsLisa;
	
	float _nextStandByBobby;
	float _timeSetStandBy0Bobby;
	int _currentStandByBobby;
	Dictionary<int, float> dicTimeBetweenAnimationsBobby;

	/// <summary>
	/// Read only in Awake, so changing it later does not rebuild Bobby's table.
	/// </summary>
	public bool bobbyJacket = true;
	
	/// <summary>
	/// Each table maps an idle index to the seconds before the next idle. The moduli 7, 5 and 4
	/// used by the cowy, billy and lisa methods must match these entry counts.
	/// </summary>
	void Awake ()
	{
		dicTimeBetweenAnimationsCowy = new Dictionary<int, float>();
		dicTimeBetweenAnimationsCowy.Add(0, 2.0f);
		dicTimeBetweenAnimationsCowy.Add(1, 4.0f);
		dicTimeBetweenAnimationsCowy.Add(2, 4.0f);
		dicTimeBetweenAnimationsCowy.Add(3, 8.0f);
		dicTimeBetweenAnimationsCowy.Add(4, 8.0f);
		dicTimeBetweenAnimationsCowy.Add(5, 4.0f);
		dicTimeBetweenAnimationsCowy.Add(6, 4.0f);
		
		dicTimeBetweenAnimationsBilly = new Dictionary<int, float>();
		dicTimeBetweenAnimationsBilly.Add(0, 5.0f);
		dicTimeBetweenAnimationsBilly.Add(1, 4.0f);
		dicTimeBetweenAnimationsBilly.Add(2, 2.0f);
		dicTimeBetweenAnimationsBilly.Add(3, 6.0f);
		dicTimeBetweenAnimationsBilly.Add(4, 6.0f);
		
		dicTimeBetweenAnimationsLisa = new Dictionary<int, float>();
		dicTimeBetweenAnimationsLisa.Add(0, 5.0f);
		dicTimeBetweenAnimationsLisa.Add(1, 3.0f);
		dicTimeBetweenAnimationsLisa.Add(2, 6.0f);
		dicTimeBetweenAnimationsLisa.Add(3, 6.0f);

		if(bobbyJacket) {
			dicTimeBetweenAnimationsBobby = new Dictionary<int, float>();
			dicTimeBetweenAnimationsBobby.Add(0, 4.0f);
			dicTimeBetweenAnimationsBobby.Add(1, 3.0f);
			dicTimeBetweenAnimationsBobby.Add(2, 2.0f);
			dicTimeBetweenAnimationsBobby.Add(3, 6.0f);
			dicTimeBetweenAnimationsBobby.Add(4, 6.0f);
		} else {
			dicTimeBetweenAnimationsBobby = new Dictionary<int, float>();
			dicTimeBetweenAnimationsBobby.Add(0, 4.5f);
			dicTimeBetweenAnimationsBobby.Add(1, 3.75f);
			dicTimeBetweenAnimationsBobby.Add(2, 3.0f);
			dicTimeBetweenAnimationsBobby.Add(3, 4.5f);
			dicTimeBetweenAnimationsBobby.Add(4, 1.25f);
		}
		
	}
	
	void Update () 
	{
		cowyStandBy ();
		billyStandBy ();
		lisaStandBy ();
		bobbyStandBy ();
	}
	
	void cowyStandBy(){
		// A missing or inactive animator skips both the reset and the advance. Time.time keeps
		// running meanwhile, so on reactivation both fire at once if their times have passed.
		if(cowy == null || !cowy.gameObject.activeInHierarchy) {
			return;
		}
		
		if(Time.time > _timeSetStandBy0Cowy) {
			cowy.SetInteger ("standBy", 0);
			_timeSetStandBy0Cowy = Mathf.Infinity;
		}
		if(Time.time < _nextStandByCowy) {
			return;
		}

		// For example, index 6 wraps to 0, the next idle comes 2 seconds later, and the animator
		// receives 1.
		_currentStandByCowy = (++_currentStandByCowy ) % 7; 
		_nextStandByCowy = Time.time + dicTimeBetweenAnimationsCowy[_currentStandByCowy];
		// The reset to 0 fires on the first frame more than 0.2 seconds after this pulse.
		_timeSetStandBy0Cowy = Time.time + 0.2f;
		cowy.SetInteger ("standBy", _currentStandByCowy + 1); 
	}
	
	void billyStandBy(){
		if(billy == null || !billy.gameObject.activeInHierarchy) {
			return;
		}

		if(Time.time > _timeSetStandBy0Billy) {
			billy.SetInteger ("standBy", 0);
			_timeSetStandBy0Billy = Mathf.Infinity;
		}
		if(Time.time < _nextStandByBilly) {
			return;
		}

		// The modulus 5 matches Billy's five entries. Index 2 waits only 2 seconds.
		_currentStandByBilly = (++_currentStandByBilly ) % 5; 
		_nextStandByBilly = Time.time + dicTimeBetweenAnimationsBilly[_currentStandByBilly];
		_timeSetStandBy0Billy = Time.time + 0.2f;
		billy.SetInteger ("standBy", _currentStandByBilly + 1); 
	}
	
	void lisaStandBy(){
		
		if(lisa == null || !lisa.gameObject.activeInHierarchy) {
			return;
		}

		if(Time.time > _timeSetStandBy0Lisa) {
			lisa.SetInteger ("standBy", 0);
			_timeSetStandBy0Lisa = Mathf.Infinity;
		}
		if(Time.time < _nextStandByLisa) {
			return;
		}

		_currentStandByLisa = (++_currentStandByLisa ) % 4; 
		_nextStandByLisa = Time.time + dicTimeBetweenAnimationsLisa[_currentStandByLisa];
		_timeSetStandBy0Lisa = Time.time + 0.2f;
		lisa.SetInteger ("standBy", _currentStandByLisa + 1); 
	}
	
	void bobbyStandBy(){

		if(bobby == null || !bobby.gameObject.activeInHierarchy) {
			return;
		}
		
		if(Time.time > _timeSetStandBy0Bobby) {
			bobby.SetInteger ("standBy", 0);
			_timeSetStandBy0Bobby = Mathf.Infinity;
		}
		if(Time.time < _nextStandByBobby) {
			return;
		}
		
		// Uses Count because the table depends on bobbyJacket; both variants hold five entries.
		_currentStandByBobby = (++_currentStandByBobby ) % dicTimeBetweenAnimationsBobby.Count; 
		_nextStandByBobby = Time.time + dicTimeBetweenAnimationsBobby[_currentStandByBobby];
		_timeSetStandBy0Bobby = Time.time + 0.2f;
		bobby.SetInteger ("standBy", _currentStandByBobby + 1); 
	}

	/// <summary>
	/// Only the animator reference changes here. The index and timers carry over from the previous
	/// animator in that slot.
	/// </summary>
	public void setAnimal(EAnimals animalType, GameObject animalObj) {
		Animator animator = animalObj.GetComponentInChildren<Animator>();
		switch(animalType) {
		case EAnimals.cowy:
			cowy = animator;
			break;
		case EAnimals.lisa:
			lisa = animator;
			break;
		case EAnimals.billy:
			billy = animator;
			break;
		case EAnimals.bobby:
			bobby = animator;
			break;
		}
	}

	
}

/*
 * Stores an animal type and plays the happy trigger on the child Animator cached in Awake.
 */
using UnityEngine;

public class Game5Animal : MonoBehaviour {
	public EAnimals type;

	private Animator _animator;

	void Awake() {
		_animator = GetComponentInChildren<Animator>();
	}

	void Start () {
	}

	void Update () {
	}

	public void happy() {
		_animator.SetTrigger ("happy");
	}
}

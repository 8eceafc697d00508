/*
 * Cycles idle animations for a list of animal animators. Start fills the wait table for each
 * Inspector entry, and addAnimal does the same for entries added later. Each Update then walks
 * every entry. When an entry's wait expires, it sets the animator's standBy integer to the next
 * index plus one. About 0.2 seconds later it sets the integer back to 0, so each idle plays as a
 * short pulse.
 */
using UnityEngine;
using System.Collections.Generic;

public class StandByAnimation : MonoBehaviour {
	public List<AnimalAnimation> animalAnimationList;

	void Start () {
		foreach(AnimalAnimation animalAnimation in animalAnimationList) {
			initAnimalAnimation(animalAnimation);
		}
	}

	/// <summary>
	/// Table keys run from 0 to Count-1 with no gaps. standBy relies on this, because it looks
	/// entries up by an index taken modulo Count. Bobby's table depends on jacket, so jacket must
	/// be set before this runs.
	/// </summary>
	void initAnimalAnimation(AnimalAnimation animalAnimation) {
		switch(animalAnimation.animalType) {
		case EAnimals.billy:
			animalAnimation.dicTimeBetweenAnimations = new Dictionary<int, float>();
			animalAnimation.dicTimeBetweenAnimations.Add(0, 5.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(1, 4.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(2, 2.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(3, 6.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(4, 6.0f);
			break;
		case EAnimals.cowy:
			animalAnimation.dicTimeBetweenAnimations = new Dictionary<int, float>();
			animalAnimation.dicTimeBetweenAnimations.Add(0, 2.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(1, 4.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(2, 4.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(3, 8.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(4, 8.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(5, 4.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(6, 4.0f);
			break;
		case EAnimals.lisa:
			animalAnimation.dicTimeBetweenAnimations = new Dictionary<int, float>();
			animalAnimation.dicTimeBetweenAnimations.Add(0, 5.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(1, 3.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(2, 6.0f);
			animalAnimation.dicTimeBetweenAnimations.Add(3, 6.0f);
			break;
		case EAnimals.bobby:
			if(animalAnimation.jacket) {
				animalAnimation.dicTimeBetweenAnimations = new Dictionary<int, float>();
				animalAnimation.dicTimeBetweenAnimations.Add(0, 4.0f);
				animalAnimation.dicTimeBetweenAnimations.Add(1, 3.0f);
				animalAnimation.dicTimeBetweenAnimations.Add(2, 2.0f);
				animalAnimation.dicTimeBetweenAnimations.Add(3, 6.0f);
				animalAnimation.dicTimeBetweenAnimations.Add(4, 6.0f);
			} else {
				animalAnimation.dicTimeBetweenAnimations = new Dictionary<int, float>();
				animalAnimation.dicTimeBetweenAnimations.Add(0, 4.5f);
				animalAnimation.dicTimeBetweenAnimations.Add(1, 3.75f);
				animalAnimation.dicTimeBetweenAnimations.Add(2, 3.0f);
				animalAnimation.dicTimeBetweenAnimations.Add(3, 4.5f);
				animalAnimation.dicTimeBetweenAnimations.Add(4, 1.25f);
			}
			break;
		}
	}
	
	void Update () {
		foreach(AnimalAnimation animalAnimation in animalAnimationList) {
			standBy(animalAnimation);
		}
	}
	
	void standBy(AnimalAnimation animalAnimation) {

		Animator animator = animalAnimation.animator;
		if(animator == null || !animator.gameObject.activeInHierarchy) {
			return;
		}

		// Clearing the integer to 0 after the pulse lets the animator see each idle request once.
		// Infinity then disarms the reset until the next pulse.
		if(Time.time > animalAnimation.timeSetStandBy) {
			animator.SetInteger ("standBy", 0);
			animalAnimation.timeSetStandBy = Mathf.Infinity;
		}
		if(Time.time < animalAnimation.nextStandBy) {
			return;
		}

		// Advances the index cyclically. For example, cowy at index 6 wraps to 0, waits 2 seconds,
		// and the animator receives 1. Because currectStandby starts at 0, the first pulse sends
		// 2.
		animalAnimation.currectStandby = (++animalAnimation.currectStandby ) % animalAnimation.dicTimeBetweenAnimations.Count; 
		animalAnimation.nextStandBy = Time.time + animalAnimation.dicTimeBetweenAnimations[animalAnimation.currectStandby];
		animalAnimation.timeSetStandBy = Time.time + 0.2f;
		animalAnimation.animator.SetInteger ("standBy", animalAnimation.currectStandby + 1); 

	}

	/// <summary>
	/// Finds the animator anywhere under animalObj and builds its wait table at once. The entry is
	/// then appended, so Update picks it up on the next frame.
	/// </summary>
	public void addAnimal(EAnimals animalType, GameObject animalObj, bool jacket = false) {
		AnimalAnimation animalAnimation = new AnimalAnimation();
		animalAnimation.animalType = animalType;
		animalAnimation.animator = animalObj.GetComponentInChildren<Animator>();
		animalAnimation.jacket = jacket;
		initAnimalAnimation(animalAnimation);

		animalAnimationList.Add(animalAnimation);
	}

	public void clearAnimals() {
		animalAnimationList.Clear();
	}

	/// <summary>
	/// Holds the runtime state for one animal. Unity does not serialize auto-properties, so only
	/// animator, animalType and jacket come from the Inspector.
	/// </summary>
	[System.Serializable]
	public class AnimalAnimation {
		public Animator animator;
		public EAnimals animalType;
		public float timeSetStandBy {get; set;}
		public int currectStandby {get; set;}
		public float nextStandBy {get; set;}
		public Dictionary<int, float> dicTimeBetweenAnimations {get; set;}
		public bool jacket;
	}
}

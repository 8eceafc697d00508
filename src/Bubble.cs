/*
 * Shows the speech bubble with the wanted fruit and the count still needed, using the Animator
 * "show" flag. show either applies the state at once or schedules an appearance that Update
 * triggers once Time.time passes it, and each call refreshes the sign and sprite from
 * Game3Controller.
 */
using UnityEngine;

public class Bubble : MonoBehaviour {

	/// <summary>
	/// Default delay for show(true). Adding it to Time.time schedules the appearance 1e13 seconds
	/// ahead.
	/// </summary>
	private const float TIME_APPEAR_BUBBLE = 1e+13f;

	public SpriteRenderer	fruit;
	public TextMesh			textMesh;
	public TextMesh			signboardMesh;

	private Animator		_animator;
	private float			_timeAppear;
	private float			_timeToHidde;

	void Awake (){
		_animator = GetComponent<Animator> ();
		signboardMesh.text = string.Empty;
		_timeAppear = float.PositiveInfinity;
	}

	public void setFruit(EGame3Fruits type){
		fruit.sprite = Resources.Load<Sprite>(type.ToString());
	}

	public void show(bool show, float time = TIME_APPEAR_BUBBLE){
		// If the animator already has the requested state, the call returns here with no refresh
		// and no sound.
		if(_animator.GetBool("show") == show){
			return;
		}
		// Immediate changes reset _timeAppear to infinity, so Update does not trigger the same
		// appearance again.
		if(time <= 0 || !show){
			_animator.SetBool("show", show);
			_timeAppear = float.PositiveInfinity;
			_timeToHidde = 3;
		}
		else{
			_timeAppear = Time.time + time;
		}
		updateBubble ();
		// Only an immediate appearance plays the bubble clip; hiding and scheduling play the
		// signboard clip.
		if(show && time <= 0){
			Game3Controller.instance.audio.PlayOneShot(Resources.Load<AudioClip>("bubble"));
		}
		else{
			Game3Controller.instance.audio.PlayOneShot(Resources.Load<AudioClip>("signboard"));
		}
	}

	void Update (){
		checkHide ();
		if(_timeAppear > Time.time){
			return;
		}
		show (true, 0);
	}

	void checkHide(){
		if(_timeToHidde < 0){
			return;
		}
		_timeToHidde -= Time.deltaTime;
		if(_timeToHidde < 0){
			show(false, TIME_APPEAR_BUBBLE);
		}
	}

	void updateBubble(){
		signboardMesh.text = Game3Controller.instance.numFruits.ToString ();
		fruit.sprite = Resources.Load<Sprite>(Game3Controller.instance.currentFruitType.ToString());
	}

}

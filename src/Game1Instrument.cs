/*
 * Controls one of the two instrument slots. `setInstrument` places the slot off screen at x = ±20
 * on its own side, and `Update` eases it back to its start position each frame. Once it has
 * settled, `takeInstrument` advances the round counter. Two seconds later it sends a copy of the
 * sprite flying to the marker and slides the slot down out of view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Game1Instrument : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;

    public Vector3 pos = Vector3.zero;
    public Vector3 startPos;
    private Vector3 targetPos;
    
    public EGame1Instrument type { get; set; }

	void Awake ()
	{
		targetPos = pos = startPos = transform.localPosition;
		
		// The slot starts hidden, and `Game1Controller.updateInstruments` activates it.
		gameObject.SetActive(false);
    }

	void Update ()
	{
		// A lerp factor of `deltaTime` moves the slot a fixed fraction of the remaining distance
		// each frame, about 1/60 at 60 fps, so it slows as it approaches.
		transform.localPosition = pos = Vector3.Lerp (pos, targetPos, Time.deltaTime);
    }

	public void setInstrument(EGame1Instrument type)
	{
		this.type = type;
		spriteRenderer.sprite = Game1Controller.instance.instrumentsSprites [(int)type];
		
		pos.x = 20f * (startPos.x < 0 ? -1 : 1);
		pos.y = startPos.y;
		transform.localPosition = pos;
		targetPos = startPos;

		spriteRenderer.enabled = true;
	}

	public void avoidBoat (float dis)
	{
		targetPos.x = startPos.x + (dis * 10);
	}
	
	public bool takeInstrument ()
	{
		// A take is refused until the slot is within 0.3 units of its target in x.
		if (Mathf.Abs (targetPos.x - pos.x) > 0.3f)
		{
			return false;
		}

		StartCoroutine (finishTakeInstrument ());

		Game1Controller.instance.currentInstrument++;
		return true;
	}

	private IEnumerator finishTakeInstrument ()
	{
		yield return new WaitForSeconds(2f);

		makeSpriteToMarker ();

		spriteRenderer.enabled = false;
		hideInstrument ();
	}

	void makeSpriteToMarker ()
	{
		GameObject spriteClone = (GameObject)Instantiate (spriteRenderer.gameObject);
		// The clone is detached from its parent, so `lossyScale` is copied to keep its on-screen
		// size. Its z of -10 puts it in front of the scene.
		spriteClone.transform.parent = null;

		Vector3 position = spriteRenderer.gameObject.transform.position;
		position.z = -10f;
		spriteClone.transform.position = position;
		spriteClone.transform.localScale = spriteRenderer.gameObject.transform.lossyScale;

		spriteClone.transform.localRotation = spriteRenderer.gameObject.transform.parent.localRotation;
		
		InstrumentAnimation anim = spriteClone.AddComponent<InstrumentAnimation> ();
		anim.type = (int)type;
		anim.init (Game1Controller.instance.marker,Game1Controller.instance.currentInstrument, Game1Controller.instance.instrumentOrder);
	}
	
	public void hideInstrument ()
	{
		// Only the y target changes, so the slot slides down and keeps its x.
		targetPos.y = -5f;
	}
}

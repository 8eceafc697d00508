/*
 * Shows the five menu markers for one group, each drawn from the item's saved state: faded when
 * not owned, full and animated when owned but not placed, and a white version when placed. Each
 * group's load method sets the marker sprites and then refreshes all five. TreeHouseElement and
 * TreeHouseMenu refresh single markers after a change.
 */
using UnityEngine;

public class TreeHouseElements : MonoBehaviour {

	public SpriteRenderer[] elements;
	public Sprite[] fruitsMarkerSprites;
	public Sprite[] instrumentsMarkerSprites;
	public Sprite[] toysMarkerSprites;
	private Color untakeColor;

	private TreeHouseData _data;

	private void Awake () {
		// Needs TreeHouseController.instance, which is set in the controller's Awake, to exist
		// already.
		this._data = TreeHouseController.instance.GetComponent<TreeHouseData>();
		this.untakeColor = Color.white;
		this.untakeColor.a = 0.3f;
	}

	public void loadFruits () {
		for (int i = 0; i < 5; i++) this.elements[i].sprite = this.fruitsMarkerSprites[i];
		this.loadElementStatus(ElementsGroup.fruits);
	}

	public void loadInstruments () {
		for (int i = 0; i < 5; i++) this.elements[i].sprite = this.instrumentsMarkerSprites[i];
		this.loadElementStatus(ElementsGroup.instruments);
	}

	public void loadToys () {
		for (int i = 0; i < 5; i++) this.elements[i].sprite = this.toysMarkerSprites[i];
		this.loadElementStatus(ElementsGroup.toys);
	}

	public void loadAnimals () {
		// Animal markers load their sprites from Resources by enum name instead of from an
		// inspector array.
		for (int i = 0; i < 5; i++) this.elements[i].sprite = Resources.Load<Sprite>("TreeHouse/Animals/" + ((EGame4Animals)i).ToString());
		this.loadElementStatus(ElementsGroup.animals);
	}


	private void loadElementStatus (ElementsGroup elementsGroup) {
		for (int i = 0; i < 5; i++) this.loadElementStatus(elementsGroup, i);
	}

	public void loadElementStatus (ElementsGroup elementsGroup, int numElement) {
		bool exist = this._data.existsElement(elementsGroup, numElement);
		this.elements[numElement].color = ((exist)? Color.white : this.untakeColor);
		float x, y, scale, angle;
		// animate is true only for an owned item with no stored position, that is OK. Empty gives
		// a faded normal sprite with no animation, OK gives a full normal sprite that animates,
		// and x&y gives the white sprite with the animation stopped.
		bool animate = exist && !this._data.elementPosition(elementsGroup, numElement, out x, out y, out scale, out angle);
		if (exist && !animate) this.elements[numElement].sprite = this.getWhiteSprite(elementsGroup, numElement);
		else this.elements[numElement].sprite = this.getNormalSprite(elementsGroup, numElement);
		this.setAnimationActive(elementsGroup, numElement, animate);
		
	}

	private Sprite getWhiteSprite (ElementsGroup elementsGroup, int numElement) {
		switch(elementsGroup) {
			case ElementsGroup.toys:
				return Resources.Load<Sprite>("TreeHouseEmpty/Toys/" + ((EToys)numElement).ToString());
			case ElementsGroup.fruits:
				
				return Resources.Load<Sprite>("TreeHouseEmpty/Fruits/" + ((EGame3Fruits)numElement).ToString());
			case ElementsGroup.instruments:
				
				return Resources.Load<Sprite>("TreeHouseEmpty/Instruments/" + ((EGame1Instrument)numElement).ToString());
			case ElementsGroup.animals:
				
				return Resources.Load<Sprite>("TreeHouseEmpty/Animals/" + ((EGame4Animals)numElement).ToString());
		}
		return null;

	}

	private Sprite getNormalSprite (ElementsGroup elementsGroup, int numElement) {
		switch(elementsGroup) {
			case ElementsGroup.toys:
				return Resources.Load<Sprite>("TreeHouseMarker/Toys/" + ((EToys)numElement).ToString());
			case ElementsGroup.fruits:
				
				return Resources.Load<Sprite>("TreeHouseMarker/Fruits/" + ((EGame3Fruits)numElement).ToString());
			case ElementsGroup.instruments:
				
				return Resources.Load<Sprite>("TreeHouseMarker/Instruments/" + ((EGame1Instrument)numElement).ToString());
			case ElementsGroup.animals:
				
				return Resources.Load<Sprite>("TreeHouseMarker/Animals/" + ((EGame4Animals)numElement).ToString());
		}
		return null;

	}

	public void setAnimationActive (ElementsGroup elementsGroup, int numElement, bool active) {
		// Skips the animator when this group is not the window shown, since the markers then
		// belong to another group.
		if (TreeHouseController.instance.menu._windowSelected != (int)elementsGroup) return;
		Animator animator = this.elements[numElement].GetComponent<Animator>();
		// Each marker needs an Animator with animate and stop triggers.
		animator.SetTrigger(active? "animate" : "stop");
	}
}

/*
 * Drives the tree house scene. On start it rebuilds every placed item from TreeHouseData and
 * slides the menu in after 4 s. Each frame it saves the dragged item's place and applies rotate or
 * pinch gestures to the last touched item. The other tree house scripts reach it through the
 * static instance, and createElement is shared with the menu.
 */
using UnityEngine;

public class TreeHouseController : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy. TreeHouseElement, TreeHouseElements and TreeHouseMenu
	/// read data, menu and treeHouseElements through it.
	/// </summary>
	public static TreeHouseController instance;

	const float MIN_SCALE = 0.4f;
	const float MAX_SCALE = 1.3f;

	public TreeHouseMenu menu;

	public TreeHouseElements treeHouseElements;

	private ElementMover elementMover;

	public TreeHouseData data { get; set; }

	public int windowsOfSelectedElement;

	public int numSelectedElement;
	float _startTime;
	private void Awake () {
		instance = this;
		this.data = GetComponent<TreeHouseData>();
		this.elementMover = GetComponent<ElementMover>();
		
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(Common.functionWithDelay(showMenu, 4f));
		this.loadElements();
		// Clears the flag that gainNewElement raises when a new item is won.
		PlayerPrefs.SetInt("TreeHouseNotification", 0);
		_startTime= Time.time;
	}

	void backButton () {
		TransitionScreen.simpleTransition("Menu");
		Flurry.logEvent("TreeTime", new System.Collections.Generic.Dictionary< string, string>{{"time",Util.getTimeRange(Time.time -_startTime)}});
	}

	private void showMenu() {
		this.menu.GetComponent<LinearMovement>().startMovement(new Vector3(0, -6, 0), Vector3.zero, 2, true);
		StartCoroutine(Common.functionWithDelay(TreeHouseVoices.playAwardVoice, 2f));
	}

	// Update is called once per frame
	private void Update () {
		this.checkElementMover();
		this.checkRotation();
	}

	private void checkElementMover() {
		if (this.elementMover.elementTaken == null) return;
		TreeHouseElement ele = this.elementMover.elementTaken.GetComponent<TreeHouseElement>();
		// Saves the held item every frame so its stored place is current when it is let go.
		this.data.updateData((ElementsGroup)ele.numWindows, ele.numElement, ele.transform.position.x, ele.transform.position.y, ele.transform.localScale.x, ele.transform.eulerAngles.z);
	}

	private void takeElement (GameObject element) {
		element.GetComponent<TreeHouseElement>().front(true);

		TreeHouseElement ele = element.GetComponent<TreeHouseElement>();
		AudioClip audioElement = this.getElementSound((ElementsGroup)ele.numWindows, ele.numElement);
		this.audio.PlayOneShot(audioElement);
	}

	private void dropElement (GameObject element) {
		element.GetComponent<TreeHouseElement>().front(false);
	}

	private void loadElements () {
		float x, y, scale, angle;
		// Tries all 4 groups of 5 slots. Only slots whose stored info carries a position are
		// rebuilt, so owned but unplaced items stay in the menu.
		for (int i = 0; i < 4; i++) 
			for (int j = 0; j < 5; j++) 
				if (this.data.elementPosition(elementsType : (ElementsGroup)i, element : j, x : out x, y : out y, scale : out scale, angle : out angle)) this.loadElement((ElementsGroup)i, j, x, y, scale, angle);
	}

	private void loadElement (ElementsGroup group, int numElement, float x, float y, float scale, float angle) {
		TreeHouseElement element = this.createElement((int)group, numElement);
		Vector3 elementPosition = element.transform.position;
		elementPosition.x = x;
		elementPosition.y = y;
		element.transform.position = elementPosition;
		element.transform.localScale = new Vector3(scale, scale, scale);
		element.transform.eulerAngles = new Vector3(0, 0, angle);
	}

	public TreeHouseElement createElement (int numWindows, int numItem) {
		GameObject element = Resources.Load<GameObject>("ShakeIt/TreeHouse/element");
		GameObject elementCreated = (GameObject)Instantiate(element);
		// New items start at scale 0.65 on top of menu marker numItem; loadElement then overrides
		// position, scale and angle.
		elementCreated.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
		elementCreated.transform.localPosition = this.treeHouseElements.elements[numItem].transform.position;
		elementCreated.transform.eulerAngles = Vector3.zero;

		elementCreated.GetComponent<SpriteRenderer>().sprite = this.getMoveElementSprite((ElementsGroup)numWindows, numItem);
		TreeHouseElement treeHouseElement = elementCreated.GetComponent<TreeHouseElement>();
		treeHouseElement.numElement = numItem;
		treeHouseElement.numWindows = numWindows;
		return treeHouseElement;
	}

	private Sprite getMoveElementSprite (ElementsGroup elementsGroup, int numElement) {
		// The path is TreeHouse/, then the group name passed through Util.upperFirstLeter, then
		// the item's name in that group's enum.
		string spritePath = "TreeHouse/" + Util.upperFirstLeter(elementsGroup.ToString()) + "/";
		switch (elementsGroup) {
			case ElementsGroup.instruments:
				spritePath += ((EGame1Instrument)numElement).ToString();
				break;
			case ElementsGroup.fruits:
				spritePath += ((EGame3Fruits)numElement).ToString();
				break;
			case ElementsGroup.toys:
				spritePath += ((EToys)numElement).ToString();
				break;
			case ElementsGroup.animals:
				spritePath += ((EGame4Animals)numElement).ToString();
				break;
		}
		
		return Resources.Load<Sprite>(spritePath);
	}

	public AudioClip getElementSound (ElementsGroup elementsGroup, int numElement) {
		// Fruits and animals share one clip per group, while instruments and toys have one clip
		// per item, named by enum value.
		string pathAudio = "TreeHouse/";
		switch (elementsGroup) {
			case ElementsGroup.fruits:
				pathAudio += "Fruits/fruit";
				break;
			case ElementsGroup.instruments:
				pathAudio += "Instruments/" + ((EGame1Instrument)numElement);
				break;
			case ElementsGroup.toys:
				pathAudio += "Toys/" + ((EToys)numElement);
				break;
			case ElementsGroup.animals:
				pathAudio += "Animals/animal";
				break;
		}
		
		return Resources.Load<AudioClip>(pathAudio);
	}

	private void OnDestroy () {
		instance = null;
	}

	Transform _transformElement;

	public void checkRotation()
	{
		// The last held item is kept after release, so gestures keep turning or scaling it until
		// another item is taken.
		if(elementMover.elementTaken != null)
			_transformElement = elementMover.elementTaken;

		if(_transformElement == null) return;

		if(Controls.rotacion != 0 || Controls.scale != 0)
		{
			// Rotation wins when twice its value beats the pinch. For example, rotacion 1 against
			// scale 1.5 gives 2 > 1.5, so the item turns by -2.5 degrees.
			if(Mathf.Abs(Controls.rotacion*2) > Mathf.Abs(Controls.scale))
			{
				Debug.Log("ROTATION: " + Controls.rotacion + " scale: " + Controls.scale);
				_transformElement.Rotate(new Vector3(0, 0, -Controls.rotacion*2.5f));
			}
			else
			{
				Debug.Log("rotation: " + Controls.rotacion + " SCALE: " + Controls.scale);
				// Scale
				float incScale = Controls.scale * 0.01f;
				
				Vector3 scale = _transformElement.localScale;
				// A pinch of 10 gives incScale 0.1 and a 10% larger item. Abs keeps the size
				// positive if a pinch below -100 flips the factor's sign, and the result is then
				// clamped to 0.4 to 1.3.
				scale.x = scale.x * (1f + incScale);
				scale.x = Mathf.Abs(scale.x);
				
				if (scale.x < MIN_SCALE)
				{
					scale.x = MIN_SCALE;
				}
				else if (scale.x > MAX_SCALE)
				{
					scale.x = MAX_SCALE;
				}
				
				
				// Only x and y follow the new size; z keeps its old value.
				scale.y = scale.x;
				_transformElement.localScale = scale;
				
				// The detector child gets the inverse scale so its x and y size stays fixed. At
				// scale 1.3 the child gets 0.5, and 1.3 × 0.5 = 0.65, the size at creation.
				float collisionScale = 0.65f/scale.x;
				_transformElement.GetComponentInChildren<TreeHouseDetectCollision>().transform.localScale 
				= new Vector3(collisionScale, collisionScale, collisionScale);
			}
			// Saved here too, as a released item turns or scales without being held.
			TreeHouseElement ele = _transformElement.GetComponent<TreeHouseElement>();
			this.data.updateData((ElementsGroup)ele.numWindows, ele.numElement, _transformElement.position.x, _transformElement.position.y, _transformElement.localScale.x, _transformElement.eulerAngles.z);
		}
	}
}

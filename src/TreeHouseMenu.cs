/*
 * Runs the four-window item menu. show selects a window, brings it forward, tints the shared parts
 * with its colour and calls that group's loader in TreeHouseElements. Touching the marker of an
 * owned, unplaced item creates the item in the scene through TreeHouseController and saves its
 * place.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeHouseMenu : MonoBehaviour {

	public TreeHouseWindow[] treeHouseWindow;

	public SpriteRenderer[] partsChangeColor;

	public TreeHouseElements treeHouseElements;

	private Dictionary<int, SimpleFunction> _dicLoadFuncs;

	public int _windowSelected { get; set; }

	private void Awake () {
		this._dicLoadFuncs = new Dictionary<int, SimpleFunction>{
			{(int)ElementsGroup.instruments, this.treeHouseElements.loadInstruments},
			{(int)ElementsGroup.toys, this.treeHouseElements.loadToys},
			{(int)ElementsGroup.fruits, this.treeHouseElements.loadFruits},
			{(int)ElementsGroup.animals, this.treeHouseElements.loadAnimals}
		};
	}

	private TreeHouseData data;

	private void Start () {
		this.data = TreeHouseController.instance.data;
		// Random.Range(0, 3) starts on window 0, 1 or 2, never 3.
		this.show(Random.Range(0, 3));
	}

	private void show (int numWindow) {
		this._windowSelected = numWindow;
		for (int i = 0; i < treeHouseWindow.Length; i++) {
			this.treeHouseWindow[i].front (numWindow == i);
		}

		Color windowColor = this.treeHouseWindow[numWindow].color;
		foreach (SpriteRenderer part in this.partsChangeColor) part.color = windowColor;

		// Window indices must match ElementsGroup values, because they key _dicLoadFuncs.
		this._dicLoadFuncs[numWindow]();
	}

	private void windowClick (int numWindow) {
		this.show(numWindow);
	}

	private void touchMenuItem (int numItem) {
		float x, y, scale, angle;
		if (!this.data.existsElement((ElementsGroup)this._windowSelected, numItem)) return;
		// Only OK items get past this line, since a stored position returns here. For OK, the out
		// values are the defaults, scale 0.65 and angle 0, which are applied below.
		if (this.data.elementPosition((ElementsGroup)this._windowSelected, numItem, x : out x, y : out y, scale : out scale, angle : out angle)) return;

		TreeHouseElement treeHouseElement = TreeHouseController.instance.createElement(_windowSelected, numItem);

		// Saved before the marker refresh so that loadElementStatus sees the item as placed.
		TreeHouseController.instance.data.updateData((ElementsGroup)this._windowSelected, numItem, treeHouseElement.transform.position.x, treeHouseElement.transform.position.y);

		treeHouseElements.loadElementStatus((ElementsGroup)this._windowSelected, numItem);

		treeHouseElement.transform.localScale = 	new Vector3(scale, scale, scale);
		treeHouseElement.transform.eulerAngles = 	new Vector3(0, 0, angle);

			AudioClip audioElement = TreeHouseController.instance.getElementSound((ElementsGroup)this._windowSelected, numItem);
			TreeHouseController.instance.audio.PlayOneShot(audioElement);

		Debug.Log("CreateElement: " + treeHouseElement.transform.eulerAngles + " " +  treeHouseElement.name);
	}
}

/*
 * Keeps the saved state of twenty tree house items, five slots in each of four groups, as
 * PlayerPrefs strings keyed by group prefix and slot, such as FRUIT_3. A value is empty when the
 * item is not owned, OK when it is owned but not placed, x&y when placed, or x&y&scale&angle with
 * size and turn. Awake loads all twenty into per-group arrays that the instance methods read and
 * update. The static gainNewElement and clearData work on PlayerPrefs directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeHouseData : MonoBehaviour {

	static Dictionary<ElementsGroup, string> dicPrefsCode;

	string[] instrumentsInfo;
	string[] toysInfo;
	string[] fruitsInfo;
	string[] animalsInfo;

	Dictionary<ElementsGroup, string[]> dicInfo;


	static TreeHouseData () {
		dicPrefsCode = new Dictionary<ElementsGroup, string>  {
			{ElementsGroup.instruments, "INSTRUMENT_"},
			{ElementsGroup.toys, "TOY_"},
			{ElementsGroup.fruits, "FRUIT_"},
			{ElementsGroup.animals, "ANIMAL_"}
		};
	}

	private void Awake(){
		this.instrumentsInfo = new string[5];
		this.toysInfo = new string[5];
		this.fruitsInfo = new string[5];
		this.animalsInfo = new string[5];

		// dicInfo holds the same array objects, so writes from loadData show through it.
		this.dicInfo = new Dictionary<ElementsGroup, string[]> {
			{ElementsGroup.instruments, this.instrumentsInfo},
			{ElementsGroup.toys, this.toysInfo},
			{ElementsGroup.fruits, this.fruitsInfo},
			{ElementsGroup.animals, this.animalsInfo}
		};

		this.loadData();
	}

	private void randomData () {
		for (int j = 0; j < 4; j++){ //Windows
			string prefCode = dicPrefsCode[(ElementsGroup)j];
			for (int i = 0; i < 5; i++){ //Elements (0-4) 
				// Picks one of the four stored forms for each slot, from 0 to 3.
				int val = Random.Range(0, 4);
				switch(val) {
				case 0://Empty
					PlayerPrefs.SetString(prefCode + i, string.Empty);
					break;
				case 1://Exist
					PlayerPrefs.SetString(prefCode + i, "OK");
					break;
				case 2://Exist position
					PlayerPrefs.SetString(prefCode + i, Random.Range(- 3.5f, 3.5f) + "&" + Random.Range(1.5f, 7f));
					break;
				case 3://Exist position - Scale - Rotation
					PlayerPrefs.SetString(prefCode + i, Random.Range(- 3.5f, 3.5f) + "&" + Random.Range(1.5f, 7f) + "&" + Random.Range(0.4f, 1.3f) + "&" + Random.Range(0, 360));
					break;
				}
			}
		}
	}

	public void loadData () {
		for (int i = 0; i < 5; i++) {
			// A missing key reads as an empty string, which means the item is not owned.
			this.instrumentsInfo[i] = PlayerPrefs.GetString(dicPrefsCode[ElementsGroup.instruments] + i);
			this.toysInfo[i] = PlayerPrefs.GetString(dicPrefsCode[ElementsGroup.toys] + i);
			this.fruitsInfo[i] = PlayerPrefs.GetString(dicPrefsCode[ElementsGroup.fruits] + i);
			this.animalsInfo[i] = PlayerPrefs.GetString(dicPrefsCode[ElementsGroup.animals] + i);
		}
	}

	public void updateData (ElementsGroup group, int element, float x = 0, float y = 0, float scale = 0, float angle = 0) {
		string prefCode = dicPrefsCode[group] + element;
		string info = x + "&" + y;
		// All zeros, which are the defaults, store OK and put the item back in the menu as owned.
		// x = 1.5, y = 2, scale 0.8 and angle 45 store 1.5&2&0.8&45, while a scale of 0 drops the
		// last two parts.
		if (x == 0 && y == 0 && scale == 0 && angle == 0) info = "OK";
		if (scale != 0) {
			info += "&" + scale + "&" + angle;
		}
		PlayerPrefs.SetString(prefCode, info);
		this.dicInfo[group][element] = info;
	}

	public bool existsElement (ElementsGroup elementsType, int element) {
		return !string.IsNullOrEmpty(this.dicInfo[elementsType][element]);
	}

	private bool elementPosition (string info, out float x, out float y, out float scale, out float angle) {
		string[] parts = info.Split('&');
		// Empty and OK both split into one part, so they return false with scale 0.65 and angle 0
		// as the outputs.
		x = y = angle = 0;
		scale = 0.65f;
		if (parts.Length < 2) return false;
		x = float.Parse(parts[0]);
		y = float.Parse(parts[1]);
		// Three parts would throw at parts[3]; writers only store two or four.
		if (parts.Length < 3) return true;
		scale = float.Parse(parts[2]);
		angle = float.Parse(parts[3]);
		return true;
	}

	public bool elementPosition (ElementsGroup elementsType, int element, out float x, out float y, out float scale, out float angle) {
		return this.elementPosition(this.dicInfo[elementsType][element], x : out x, y : out y, scale : out scale, angle : out angle);
	}

	public static int gainNewElement (ElementsGroup group, out bool error) {
		int start = Random.Range(0, 5);
		int element = -1;
		// Scans from a random slot and wraps around, taking the first empty one. For example,
		// start 3 checks 3, 4, 0, 1, 2.
		for (int i = start; i < start + 5; i++) {
			int actualElement = i % 5;
			string elementInfo = PlayerPrefs.GetString(dicPrefsCode[group] + actualElement);
			if (string.IsNullOrEmpty(elementInfo)) {
				element = actualElement;
				break;
			}
		}
		// When all five are owned, error is true and -1 is returned; SetNewAward still runs.
		error = element == -1;

		if (!error) {
			PlayerPrefs.SetString(dicPrefsCode[group] + element, "OK");
			PlayerPrefs.SetInt("TreeHouseNotification", 1);
		}
		TreeHouseVoices.SetNewAward(group);

		return element;
	}

	public static void clearData () {
		// Loops over the four groups, deleting their keys.
		for (int j = 0; j < 4; j++){ //Windows
			string prefCode = dicPrefsCode[(ElementsGroup)j];
			for (int i = 0; i < 5; i++){ //Elements (0-4)
				PlayerPrefs.DeleteKey(prefCode + i);
			}
		}
	}
}

/*
 * Sets the game background materials from the menu's current level.
 */
using UnityEngine;

public class MenuBlock : MonoBehaviour {

	public SpriteRenderer[] gamesBackground;
	public GameObject[] padlocks;
	public Material blockMaterial;
	public Material normalMaterial;

	void Start () {
		int currentLevel = MenuController.instance.currentLevel;
		// Only indices from currentLevel onward get the normal material; earlier ones keep their
		// assigned material.
		for(int i = currentLevel; i < gamesBackground.Length; i++) {
			gamesBackground[i].material = normalMaterial;
		}
	}

	public void unlockAllLevels() {
		for(int i = 0; i < gamesBackground.Length; i++) {
			gamesBackground[i].material = normalMaterial;
		}
	}
}

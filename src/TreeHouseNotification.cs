/*
 * Shows the tree house notification animation once each time the PlayerPrefs flag is set to 1.
 */
using UnityEngine;

public class TreeHouseNotification : MonoBehaviour {

	public int treeHouseValue;

	private Animator animatorController;

	void Start () {
		this.treeHouseValue = PlayerPrefs.GetInt("TreeHouseNotification");
		this.animatorController = this.GetComponent<Animator>();
		if(this.treeHouseValue == 1) {
			// The flag is cleared right away, so the notification plays only on this visit.
			PlayerPrefs.SetInt("TreeHouseNotification", 0);
			this.animatorController.SetBool("Notification", true);
		}
		else {
			this.animatorController.SetBool("Notification", false);
		}
	}
}

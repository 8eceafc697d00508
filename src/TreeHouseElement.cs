/*
 * Represents a placed item that falls under gravity while its detector touches something. Below
 * local y -3 it removes itself and stores its slot as owned but unplaced, refreshing the marker if
 * its group is shown.
 */
using UnityEngine;

public class TreeHouseElement : MonoBehaviour {

	private float z;
	
	public int numWindows {get;set;}
	public int numElement {get;set;}

	private void Awake()
	{
		this.z = this.transform.position.z;
	}

	public void triggerEnter () {
		this.rigidbody2D.gravityScale = 1f;
		this.rigidbody2D.drag = 0;
	}

	public void triggerExit () {
		this.rigidbody2D.gravityScale = 0;
		this.rigidbody2D.drag = 3f;
	}

	private void Update(){
		if (this.transform.localPosition.y > -3) return;
		Destroy(this.gameObject);
		TreeHouseController.instance.data.updateData((ElementsGroup)this.numWindows, this.numElement);
		if (TreeHouseController.instance.menu._windowSelected == this.numWindows) TreeHouseController.instance.treeHouseElements.loadElementStatus((ElementsGroup)this.numWindows, this.numElement);
	}

	public void front (bool front) {
		Vector3 pos = this.transform.position;
		// Held items, and any below y 1.33, sit 11 units lower in z than their starting depth.
		pos.z = this.z - ((front || this.transform.position.y < 1.33f)? 11 : 0);
		this.transform.position = pos;
	}
}

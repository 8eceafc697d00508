using UnityEngine;

/// <summary>
/// A tab of the tree-house menu. color tints the menu while the tab is selected; the selected tab
/// comes one unit nearer the camera, in front of the menu and the other tabs.
/// </summary>
public class TreeHouseWindow : MonoBehaviour {
	public Color color;

	private float _z;

	void Awake() {
		_z = transform.localPosition.z;
	}

	public void front(bool front) {
		Vector3 pos = transform.localPosition;
		pos.z = _z - (front ? 1 : 0);
		transform.localPosition = pos;
	}
}

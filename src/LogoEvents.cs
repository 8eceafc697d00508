using UnityEngine;

public class LogoEvents : MonoBehaviour {
	/// <summary>
	/// Needs a parent object that has a loadFirstScene receiver, or SendMessage logs an error.
	/// </summary>
	void logoFinish() {
		transform.parent.SendMessage("loadFirstScene");
	}
}

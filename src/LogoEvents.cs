using UnityEngine;
using Eppy;

public class LogoEvents : MonoBehaviour {
	/// <summary>
	/// Needs a parent object that has a loadNextScene receiver, or SendMessage logs an error.
	/// </summary>
	void logoFinish() {
		transform.parent.SendMessage("loadNextScene");
	}
}

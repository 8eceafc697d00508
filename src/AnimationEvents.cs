/*
 * Forwards a finishShowAnimation animation event to Util.currentController through SendMessage.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {

	void finishShowAnimation() {
		Util.currentController.SendMessage("finishShowAnimation");
	}
}

using UnityEngine;

/// <summary>
/// Moves the object from startPosition to endPosition (local) in time seconds, then starts over.
/// </summary>
public class CloudMovement : MonoBehaviour {

	public Vector3 startPosition;
	public Vector3 endPosition;
	public float time = 60f;

	/// <summary>
	/// Progress along the path, 0 to 1; its value in the scene is where the object starts.
	/// </summary>
	public float pos;

	void Update () {
		pos += Time.deltaTime / time;
		if (pos > 1f) {
			pos -= 1f;
		}
		transform.localPosition = Vector3.Lerp(startPosition, endPosition, pos);
	}
}

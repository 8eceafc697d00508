/*
 * Draws a two-point LineRenderer line each frame from the from transform to this object.
 */
using UnityEngine;

public class RopeLineRender : MonoBehaviour {

	public Transform from;
	private LineRenderer lineRenderer;

	void Awake () {
		lineRenderer = GetComponent<LineRenderer>();
	}
	
	void Update () {
		lineRenderer.SetPosition(0, from.position);
		lineRenderer.SetPosition(1, transform.position);
	}
}

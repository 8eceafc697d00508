using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

	/// <summary>
	/// Seconds the object lives; read in Start, so it may be set right after AddComponent.
	/// </summary>
	public float time;

	void Start () {
		Destroy(gameObject, time);
	}
}

/*
 * Reparents the object under Game4Controller's vehicleParent at Start and reapplies its old local
 * position, so the offset carries over to the new parent.
 */
using UnityEngine;

public class Game4Animal : MonoBehaviour
{
	public EAnimals type;

	private void Awake()
	{
	}

	private void Start()
	{
		Vector3 pos = transform.localPosition;
		transform.parent =  Game4Controller.instance.vehicleParent;
		transform.localPosition = pos;
	}

	private void Update()
	{
	}
}

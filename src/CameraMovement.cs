/*
 * Lifts the main camera at the start of each round, then has it follow the falling toy. firstStart
 * and resetMovement start a coroutine that sets waited after a delay. LateUpdate then calls
 * doMovement each frame, which raises the camera until it reaches maximumCameraHeight and then
 * parents the marker to it. While Game2Controller is in the playing state, the camera tracks the
 * toy's height instead. Game2Controller clears waited in finish, which halts all movement until
 * the next reset.
 */
using UnityEngine;
using System.Collections;

public class CameraMovement : MonoBehaviour {

	public GameObject marker;
	public float maximumCameraHeight = 9.5f;
	public float cameraSpeed = 2;
	private const float WAIT_SECONDS_INIT_FIRST_TIME = 2.0f;
	private const float WAIT_SECONDS_INIT = 0.5f;
	public bool waited = false;
	public bool cameraIsOnTop = false;
	public Vector3 offsetCamera = Vector3.zero;
	public bool calledAFKCounting = true; 

	private Transform cameraTransform;
	private bool firstTime;

	void Awake()
	{
		firstTime = true;
	}
	
	public void firstStart()
	{
		StartCoroutine(waitFor());
	}
	
	void Update()
	{
		CallAFK();
	}
	
	void LateUpdate () 
	{
		doMovement();
	}
	
	private IEnumerator waitFor()
	{
		// The first wait lasts 2 seconds and every later one lasts 0.5 seconds, because firstTime
		// is cleared after the first wait ends.
		yield return new WaitForSeconds(firstTime?WAIT_SECONDS_INIT_FIRST_TIME:WAIT_SECONDS_INIT);
		firstTime = false;
		waited = true;
	}
	
	public void doMovement()
	{
		if(!waited) return;

		if(!cameraIsOnTop)
		{
			cameraTransform = Camera.main.transform;
			// The climb depends on frame time, so with cameraSpeed 2 the camera rises 2 units per
			// second until y reaches at least 9.5.
			cameraTransform.position += new Vector3(0,cameraSpeed*Time.deltaTime,0);
			if(cameraTransform.position.y >= maximumCameraHeight)
			{
				cameraIsOnTop = true;
				marker.transform.parent = cameraTransform;
			}
		}

		// This runs after the rise step in the same frame, so while playing, the follow position
		// overwrites any climb. The y value is the toy's y plus offsetCamera.y, held between 0 and
		// 10.
		if(Game2Controller.instance.state == Game2Controller.EState.playing)
		{
			cameraIsOnTop = false;
			cameraTransform.position = new Vector3(offsetCamera.x,Mathf.Clamp(Game2Controller.instance.toy.transform.position.y+offsetCamera.y,0,10),-50);
		}

	}

	public void CallAFK()
	{
		// If the camera is on top and the flag is already false, the flag stays false; in every
		// other case it becomes true.
		if(cameraIsOnTop && !this.calledAFKCounting)
			return;
		this.calledAFKCounting = true;
	
	}

	public void resetMovement()
	{
		cameraIsOnTop = false;
		StartCoroutine(waitFor());
	}
}

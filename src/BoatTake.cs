using UnityEngine;
using System.Collections.Generic;

public class BoatTake : MonoBehaviour
{
	private const float RAYCAST_MAX_DISTANCE = 999;
	private static Vector3 RAYCAST_DIRECTION = new Vector3(0, 0, 1);

	public delegate void Funcion();

	public LayerMask layer;
	public Boat boat;
	
	enum EState { 
		normal, 
		taking 
	}

	private float _timeFinishWait = 0;

	private Funcion _stateFunction = null;

	private Dictionary<EState, Funcion> _stateFunc;

	private EState state { get; set; }

	
	/// <summary>
	/// Update calls the function mapped to the current state, so every EState needs an entry here.
	/// </summary>
	void Start()
	{
		state = EState.normal;
		_stateFunc = new Dictionary<EState, Funcion>() {
			{ EState.normal, normalState },
			{ EState.taking, takingState },
		};
	}
	
	void Update()
	{
		_stateFunc[state]();
	}
	
	void normalState()
	{
		// Si no toca no haga nada
		if (!Input.GetMouseButton(0))
		{
			boat.fingerMoving(0);
			return;
		}

		// si toca..
		// Calcule punto donde toca
		Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		// Dispara un rayo en ese punto en la dirección Z (hacia el fondo)
		RaycastHit2D hit = Physics2D.Raycast(touchPos, RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, layer);
		
		// Si no le ha dado a nada
		if (!hit)
			return;
		
		// Si del rayo el punto de colisión es el mismo hijo que antes
		if (hit.collider.gameObject == gameObject)
		{
			// Preparamos el codigo para coger el hijo
			state = EState.taking;
			// Where the drag started; takingState measures the finger offset from this x.
			takePositionX = Input.mousePosition.x;
			
		}

		// No es el mismo (otro lado de la barca)
		else {
			// Any collider other than this one not named "left" steers right.
			if(hit.collider.gameObject.name.Equals("left"))
				boat.fingerMoving(-1);
			else
				boat.fingerMoving(1);


		}
	}

	private float takePositionX;

	void takingState()
	{
		// Si ha dejado de tocar pasa al estado normal
		if (!Input.GetMouseButton(0) || Game1Controller.instance.state == Game1Controller.EState.wait) {
			state = EState.normal;
			boat.fingerMoving(0);
		}
		else {
			// Offset as a fraction of screen width, doubled: half a screen dragged gives 1, the
			// value Boat clamps to.
			float distance = (Input.mousePosition.x - takePositionX) / Screen.width;
			boat.fingerMoving(distance * 2);
		}

	}
}

/*
 * Drives one toy. It plays a hit sound scaled by impact speed and reports finish-collider hits to
 * Game2Controller. While the component is enabled, it sets global gravity each frame from device
 * tilt. Toys start disabled through restart, so only the toy the player drops steers gravity.
 */
using UnityEngine;


public class Toy : MonoBehaviour 
{
	public bool isCorrect { get; set; }
	private const float MAX_INVERSE_TIME = 1.5f;
	private float maxInverseGravity;
	public bool allowMove;
	public EToys type;
	
	public void OnCollisionEnter2D(Collision2D collision2D)
	{
		
		// Volume is impact speed over 5, so a 2.5 impact plays at 0.5. Impacts under 0.2 make no
		// sound.
		float volume =  collision2D.relativeVelocity.magnitude / 5;
		if(collision2D.relativeVelocity.magnitude < 0.2f) return;
		
		
		string clipName = string.Empty;
		if (type == EToys.ball)
		{
			clipName = "bearDollHit";
		}
		else if (type == EToys.bike)
		{
			clipName = "bikeHit";
		}
		else if (type == EToys.doll)
		{
			clipName = "bearDollHit";
		}
		else if (type == EToys.teddy)
		{
			clipName = "bearDollHit";
		}
		else if (type == EToys.train)
		{
			clipName = "trainHit";
		}
		
		AudioClip sound = Resources.Load<AudioClip>(clipName);	
		UtilSound.instance.playSound(new UtilSound.GameSound(sound, SoundPriority.eReduceVolume, volume));
	}

	void Awake()
	{
		// The Ignore Raycast layer keeps MoveToyWithFinger's raycast, which starts at the toy,
		// from hitting the toy itself.
		transform.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
	}

	void OnEnable()
	{
		maxInverseGravity = 0;
	}

	void OnTriggerEnter2D(Collider2D collider2D)
	{
		if(collider2D.gameObject.name == "Bottom Collision")
		{
			Game2Voices.instance.bottomPartVoice();
		}

		if(collider2D.gameObject.tag == "Collision Finish Desert")
		{
			int finishPosition = 0;
			
			// The collider name maps to a column matching animalPosition. Any other name counts as
			// column 0.
			switch(collider2D.gameObject.name)
			{
				case("Collision Left"): finishPosition = 0; break;
				case("Collision Middle"): finishPosition = 1; break;
				case("Collision Right"): finishPosition = 2; break;
			}
			
			
			bool correct = Game2Controller.instance.toyCorrect == Game2Controller.instance.toy;
			
			Game2Controller.instance.finish(correct, finishPosition);
		}
	}
	
	void Update () 
	{
		controlUpdate();
	}

	public void restart(bool left)
	{

		allowMove = true;
		enabled = false;

		// Places the toy above its platform at x -1.85 or 1.85 and y 11.3, kinematic and
		// unrotated. It stays disabled until the controller drops it.
		transform.position = new Vector3(left?-1.85f:1.85f  ,11.3f,0);
		rigidbody2D.isKinematic = true;
		transform.eulerAngles = Vector3.zero;

	}

	private void controlUpdate()
	{
		// Tilt times 10 becomes gravity. maxInverseGravity is a time budget for upward gravity. A
		// downward or level tilt refills it up to 1.5 and fixes y at -2. An upward tilt spends it,
		// faster when y is above 1. Once it is below zero, y is forced to -2. Example: from 1.5, y
		// = 3 spends 3 per second, giving about 0.5 s of upward gravity.
		Vector3 ac = Input.acceleration*10;
		if(ac.y > 0)
		{
			if(maxInverseGravity < 0)
				ac.y = -2;
			else if(ac.y  > 1)
				maxInverseGravity -= Time.deltaTime* ac.y;
			else 
				maxInverseGravity -= Time.deltaTime;
		} else {
			maxInverseGravity += Time.deltaTime;
			if(maxInverseGravity > MAX_INVERSE_TIME) maxInverseGravity = MAX_INVERSE_TIME;
			ac.y = -2;
		}

		if(!allowMove)
			ac.x = 0;

		Physics2D.gravity = ac;
	}

	public int getNumColumn()
	{
		// Example: x -1.85 gives column 0, x 1.85 gives column 2 and x 0 gives column 1.
		if(transform.position.x < -1.5f)
		{
			return 0;
		}
		else
			return transform.position.x > 1.5f? 2: 1;
	}

	private void enableCanDrop(){
		
	}
}

/*
 * At Start, moves Game4Controller's current vehicle animal into the cesta basket and sets its
 * local position to a fixed offset for its animal type.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirBallonGame4 : MonoBehaviour
{
		private Camera cameraBallon;
		private Vector3 cameraPos;

		public Transform cesta;

		void Awake ()
		{
		}

		void Start ()
		{
				Transform vehicleAnimal = Game4Controller.instance.vehicleAnimal.transform;
				vehicleAnimal.parent = cesta;
				EAnimals animalType = vehicleAnimal.GetComponent<Game4Animal>().type;

				Dictionary<EAnimals,Vector2> posAnimals = new Dictionary<EAnimals, Vector2>()
				{
					{EAnimals.cowy,new Vector2(0,0)},
					{EAnimals.lisa,new Vector2(-0.4f,0.85f)},
					{EAnimals.billy,new Vector2(0.1f,0.72f)},
				};
				// Only cowy, lisa and billy have entries, so any other EAnimals value makes the
				// dictionary indexer throw KeyNotFoundException.
				Vector3 posAnimal = posAnimals[animalType];
				// This assigns z = 0.1 rather than adding to it, so every animal ends up at the
				// same depth inside the basket.
				posAnimal.z = +0.1f;
				vehicleAnimal.localPosition = posAnimal;
		}

		void Update ()
		{

		}
}

/*
 * Moves the controller's chosen animal horizontally to one of posiblePositions, keeping its y and
 * z. The index, 0 to 2, comes from Game2Controller.
 */
using UnityEngine;

public class RandomAnimalPosition : MonoBehaviour 
{
	public Transform[] posiblePositions;

	public void setPosition(int position)
	{
		Vector3 newPosition = Game2Controller.instance.animal.transform.position;
		newPosition.x = posiblePositions[position].position.x;
		Game2Controller.instance.animal.transform.position = newPosition;
	}
}

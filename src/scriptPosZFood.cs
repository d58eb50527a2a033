/*
 * Each LateUpdate sets z to (y-480)/10, or to -200 while isMoving; the food scripts set isMoving
 * during a drag.
 */
using UnityEngine;

public class scriptPosZFood : MonoBehaviour
{
	private float posX;
	private float posY;
	private float posZ;
	public bool isMoving;
	

	void Start()
	{
		isMoving = false;
	}
	void LateUpdate ()
		
	{
		posX = transform.position.x;
		posY = transform.position.y;
		if (isMoving) 
		{
			posZ = -200;
		} else {
			posZ = (posY - 480) / 10;
		}
		transform.position = new Vector3(posX,posY,posZ);

		
	}
}

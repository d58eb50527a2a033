/*
 * Each LateUpdate sets z from y as (y-480)/10, so y 280 gives -20, or sets it to -200 while
 * isMoving, and keeps the shadow at the same x,y with z 0.
 */
using UnityEngine;

public class scriptPosZ : MonoBehaviour
{
	public GameObject shadow;
	private float posX;
	private float posY;
	private float posZ;
	private float scnHeightY;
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
		shadow.transform.position = new Vector3(posX,posY,0);		

	}
}

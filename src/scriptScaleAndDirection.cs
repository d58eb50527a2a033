using UnityEngine;
// Applies the direction and the scale to the object's local scale. Both are set to 1 at start.
public class scriptScaleAndDirection : MonoBehaviour
{
	public int direction;
	public float scaleXY;

	void Start()
	{
		direction = 1;
		scaleXY = 1; 
	}
	void LateUpdate () 	
	{
		// Direction -1 flips horizontally without changing the size.
		transform.localScale = new Vector3 (direction * scaleXY, scaleXY, 1);	
	}
}

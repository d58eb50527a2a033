/*
 * Each frame, places this object at a per-level local offset, mirrored in X by the animal's facing
 * direction. The level comes from scriptLevelControler on the same GameObject.
 */
using UnityEngine;

public class scriptEatArea : MonoBehaviour 
{
	public GameObject animal;
	public int currentLevel;
	public float[,] posXY;
	public float direction;
	// Use this for initialization
	void Awake()
	{
		// Row is level minus one and the columns are X and Y; Update derives Z as (X − 480) / 10,
		// so row 1 gives Z −48.5.
		posXY = new float[12,2]{{-5, 132},{-5, 130},{-4, 130},{-10, 123},{10, 120},{10, 125},
									{30, 130},{-5, 70},{-5, 237},{-48, 69},{100, 155},{-15, -15 + 85}};
	}
	void Start () 
	{
	 	scriptLevelControler lv=gameObject.GetComponent<scriptLevelControler>();
		currentLevel=lv.currentLevel;
		
		scriptScaleAndDirection scalend=animal.GetComponent<scriptScaleAndDirection>();
		direction = scalend.direction;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		scriptLevelControler lv=gameObject.GetComponent<scriptLevelControler>();
		currentLevel=lv.currentLevel;
		
		scriptScaleAndDirection scalend=animal.GetComponent<scriptScaleAndDirection>();
		// Negated so the offset sits opposite the facing sign; for example, direction 1 at level 1
		// gives X 5. currentLevel must be 1–12.
		direction = -1.0f * scalend.direction;

		transform.localPosition=new Vector3(posXY[currentLevel - 1, 0]*direction, posXY[currentLevel - 1, 1], (posXY[currentLevel - 1, 0] - 480)/10);
	}
}

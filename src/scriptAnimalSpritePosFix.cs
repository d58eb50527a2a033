/*
 * Keeps this object's local Y offset matched to its PackedSprite's current animation index. Update
 * picks the offset from fixAmount and LateUpdate applies it.
 */
using UnityEngine;

public class scriptAnimalSpritePosFix : MonoBehaviour {

	public GameObject animal;
	public int currentState;
	public float posFixY;
	/// <summary>
	/// Indexed by the sprite's animation index, which must stay below the array length.
	/// </summary>
	public float[] fixAmount = new float[4];
	// Use this for initialization
	void Start () 
	{
		currentState = gameObject.GetComponent<PackedSprite>().CurAnimIndex;
		posFixY = fixAmount[currentState];
		transform.localPosition = new Vector3(0, posFixY, 0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		currentState = gameObject.GetComponent<PackedSprite>().CurAnimIndex;
		posFixY = fixAmount[currentState];
	}
	
	void LateUpdate()
	{
		transform.localPosition = new Vector3(0, posFixY, 0);
	}
}

using UnityEngine;

public class scriptShadowFood : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// z is forced to 0 on every frame so that food shadows stay on the ground plane.
		transform.position = new Vector3 (transform.position.x, transform.position.y, 0);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3 (transform.position.x, transform.position.y, 0);
	}
}

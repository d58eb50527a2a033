using UnityEngine;

public class scriptExpBar : MonoBehaviour 
{
	public GameObject centerCtrl;
	public UIProgressBar bar;
	// Use this for initialization
	void Start () 
	{
		bar=gameObject.GetComponent<UIProgressBar>();
		bar.Value = 0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float value = centerCtrl.GetComponent<scriptLevelControler>().expRatio();
		
		// Rises at most 1.0 per second so gains animate, but drops at once, for example to 0 after
		// a level up.
		if(value > bar.Value)
			bar.Value += 1.0f*Time.deltaTime;
		else
			bar.Value =value;	
	}
}

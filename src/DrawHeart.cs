using UnityEngine;

public class DrawHeart : MonoBehaviour {

	public GameObject heart;
	public float timeBetween;
	float chrono;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// One heart spawns each time chrono passes timeBetween. Any overshoot is dropped when
		// chrono resets to 0.
		if(chrono < timeBetween)
			chrono += Time.deltaTime;
		else
		{
			Instantiate(heart, transform.position, Quaternion.identity);
		
			chrono = 0;
		}
	}
}

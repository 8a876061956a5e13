using UnityEngine;

public class BloodPixel : MonoBehaviour {

	SpriteRenderer sr;
	Color col;
	// Use this for initialization
	void Start () 
	{
		
		sr = GetComponent<SpriteRenderer>();
		col = sr.color;
		
		col.r = Random.Range(.3f, .8f);
		
		sr.color = col;
		
		// The launch force is 500 to 1499. Pixels falling below y -15 are destroyed.
		rigidbody2D.AddForce(transform.up * (Random.Range(500, 1500)));
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(transform.position.y < -15)
			Destroy(gameObject);
	}
}

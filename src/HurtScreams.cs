/*
 * Owns the sounds and lifetime of one target figure. Awake places it at a random point within the
 * theX and theY ranges. Once a hit sets pos and isDestroy, Update counts life down, spawns an
 * explosion at pos and destroys the figure.
 */
using UnityEngine;
using System.Collections.Generic;

public class HurtScreams : MonoBehaviour {

	public List<AudioClip> screams = new List<AudioClip>();
	public AudioClip smash, wrong, blok, tada, boo, yeah;
	public AudioSource audio;
	public Vector2 theY, theX;

	public GameManager manager;

	public GameObject head;
	
	public GameObject explosion, xObj, corObj;
	 
	public float life;

	public bool isDestroy;
	public Transform pos;

	void Awake()
	{
		audio = GetComponent<AudioSource>();

		transform.position = new Vector3(Random.Range(theX.x, theX.y), Random.Range(theY.x, theY.y), transform.position.z);
	}

	void Start () 
	{
		audio.PlayOneShot(blok, 1.0f);
	}
	
	void Update () 
	{
		if(isDestroy)
		{
			life -= Time.deltaTime;

			// pos must already be set when isDestroy turns true, as HurtBehavior does, because it
			// is read here.
			if(life <= 0)
			{
				Instantiate(explosion, pos.position, Quaternion.identity);

				Destroy(gameObject);
			}
		}

	}


}

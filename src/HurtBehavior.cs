/*
 * Reacts when a body part is struck by an object whose tag contains asteroid. It pauses the
 * manager's music, starts blood, frees the head hinge, plays sounds through the parent's
 * HurtScreams and pins the projectile to the part. A head hit scores and restores attempts, while
 * any other part shows the wrong mark. HurtScreams then removes the figure after its life timer.
 */
using UnityEngine;

public class HurtBehavior : MonoBehaviour {

	SpriteRenderer sr;
	public Sprite nor, hurt;
	public bool isHead;

	BloodEmitter blood;

	public Vector2 range;

	HurtScreams scream;

	GameManager manager;

	void Awake()
	{
		sr = GetComponent<SpriteRenderer>();

		blood = GetComponent<BloodEmitter>();

		// Requires a parent that carries HurtScreams.
		scream = transform.parent.GetComponent<HurtScreams>();

		manager = GameObject.FindWithTag("Manager").GetComponent<GameManager>();
	}
	
	void Start () 
	{

	}
	
	void Update () 
	{

	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag.Contains("asteroid"))
		{
			manager.audio.Pause();

			blood.canSend = true;

			scream.head.GetComponent<HingeJoint2D>().enabled = false;

			scream.audio.PlayOneShot(scream.smash, 1.0f);

			int _id = Random.Range(0, scream.screams.Count);

			scream.audio.PlayOneShot(scream.screams[_id], 1.0f);

			scream.pos = transform;
			scream.isDestroy = true;

			sr.color = new Color(1, .5f, .5f, 1);
			
			// Making the projectile kinematic, parenting it and disabling its colliders pins it so
			// it moves with the part.
			coll.gameObject.rigidbody2D.isKinematic = true;
			
			coll.transform.parent = transform;

			coll.gameObject.GetComponent<CircleCollider2D>().enabled = false;
			coll.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			
			foreach(Transform t in coll.transform)
				Destroy(t.gameObject);

			if(isHead)
			{
				scream.audio.PlayOneShot(scream.yeah, 1.0f);

				sr.sprite = hurt;
				blood.canSend = true;
				
				scream.corObj.SetActive(true);
				
				// Adds 50 to 99, since the int Random.Range excludes its maximum.
				manager.score += Random.Range(50, 100);

				manager.attempts = 3;
			}
			else
			{
				scream.audio.PlayOneShot(scream.wrong, 1.0f);

				scream.xObj.SetActive(true);
			}
		}
	}
}

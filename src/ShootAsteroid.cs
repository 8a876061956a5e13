/*
 * While the manager allows shooting, holding the mouse moves the tagged target to the pointer, and
 * releasing throws one asteroid copy toward it, spending the shot and an attempt. When that
 * asteroid turns kinematic or falls below y -15, the manager is flagged to reinitiate; only a
 * fallen asteroid is destroyed.
 */
using UnityEngine;

public class ShootAsteroid : MonoBehaviour {

	public GameObject asteroidPref;
	public float force;

	GameManager manager;
	Transform target;
	GameObject asteroid;

	void Start () 
	{
		manager = GameObject.FindWithTag("Manager").GetComponent<GameManager>();

		target = GameObject.FindWithTag("target").transform;
	}
	
	void Update () 
	{
		if(manager.canShoot && Input.GetMouseButton(0))
		{
			Vector3 _p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			_p.z = 0;
			target.position = _p;
		}

		if(manager.canShoot && Input.GetMouseButtonUp(0))
		{
			asteroid = Instantiate(asteroidPref, transform.position, Quaternion.identity) as GameObject;
			asteroid.rigidbody2D.AddForce((target.position - transform.position).normalized * force);

			manager.canShoot = false;
			manager.attempts--;
		}

		if(asteroid != null && (asteroid.rigidbody2D.isKinematic || asteroid.transform.position.y < -15))
		{
			if(!asteroid.rigidbody2D.isKinematic)
				Destroy(asteroid);

			manager.reintiate = true;
			asteroid = null;
		}
	}
}

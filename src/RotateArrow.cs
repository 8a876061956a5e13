/*
 * Turns the object's x axis toward the object tagged target, once at start and again on every
 * frame the primary mouse button is held.
 */
using UnityEngine;

public class RotateArrow : MonoBehaviour {

	Transform target;
	public float speed;

	void Awake()
	{

	}
	
	void Start () 
	{
		target = GameObject.FindWithTag("target").transform;

		Vector3 _d = target.position - transform.position;

		// Atan2(y, x) measures from +x, so a target offset of (1, 1) gives 45 degrees.
		float _ang = Mathf.Atan2(_d.y, _d.x) * Mathf.Rad2Deg;
		transform.eulerAngles = new Vector3(0, 0, _ang);
	}
	
	void Update () 
	{
		if(Input.GetMouseButton(0))
		{
			Vector3 _d = target.position - transform.position;

			float _ang = Mathf.Atan2(_d.y, _d.x) * Mathf.Rad2Deg;
			transform.eulerAngles = new Vector3(0, 0, _ang);
		}
	}
}

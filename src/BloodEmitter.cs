/*
 * Spawns one burst of blood prefabs each time canSend is set. HurtBehavior raises the flag on a
 * hit, Update fires the burst, and sendBlood clears the flag.
 */
using UnityEngine;

public class BloodEmitter : MonoBehaviour {
	public GameObject bloodPref;

	public bool canSend;
	public int num;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(canSend)
			sendBlood(num, transform.position, transform.eulerAngles);
	}

	public void sendBlood(int num, Vector3 pos, Vector3 rot)
	{
		for(int i = 0; i < num; i++)
		{
			GameObject _pix = Instantiate(bloodPref, pos, transform.rotation) as GameObject;
			_pix.transform.eulerAngles = rot;
			
			Vector3 _r = _pix.transform.eulerAngles;
		
			// The int Random.Range excludes its maximum, so the tilt is a whole number from -5 to
			// 4 degrees.
			_r.z += Random.Range(-5, 5);
		
			_pix.transform.eulerAngles = _r;
		}
		
		canSend = false;
	}
}

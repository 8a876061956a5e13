/*
 * Destroys its own object, then asks the Manager-tagged object to run ReintiateGuy if that object
 * has it.
 */
using UnityEngine;

public class DestroyWhenDone : MonoBehaviour {

	void DestroyThis() 
	{
		Destroy(gameObject);
		
		GameObject.FindWithTag("Manager").SendMessage("ReintiateGuy", SendMessageOptions.DontRequireReceiver);
	}

}

/*
 * Spawns the fxWater effect where any collider tagged ice enters this trigger.
 */
using UnityEngine;

public class water : MonoBehaviour 
{
	public GameObject fxWater;

	private void OnTriggerEnter (Collider other) 
	{
		if (other.tag == "ice") 
		{
			Instantiate (fxWater, other.transform.position, Quaternion.identity);
		}
	}
}

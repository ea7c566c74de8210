/*
 * Removes any object that enters this trigger volume.
 */
using UnityEngine;

public class destroyBox : MonoBehaviour{
	void OnTriggerEnter(Collider other){
		Destroy(other.gameObject);
	}
}

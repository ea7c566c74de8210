/*
 * Destroys its own object eTime seconds after Start.
 */
using UnityEngine;

public class existTime : MonoBehaviour{
	public float eTime=2.0f;
	void Start(){
		Destroy(gameObject,eTime);
	}
}

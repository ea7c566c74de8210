/*
 * Moves a glass sideways and turns it back at ±edgeX, a value read from the create component on
 * the object tagged scenes. Before Start runs, create sets the glass's speed. With a GLiceInGlass
 * percent chance, the glass also spawns an iceInGlass at its icePoint.
 */
using UnityEngine;
using System.Collections;

public class glass : MonoBehaviour{
	[HideInInspector]
	public float speed;
	bool moveDO=true;
	float edgeX;
	float speedTemp;
	public int glassNum;
	public float GLiceInGlass;

	void Start(){
		StartCoroutine(waitBegin());
		if(Random.Range(0,100)<GLiceInGlass){
			Instantiate(Resources.Load("iceInGlass"),transform.Find("icePoint").position,Quaternion.identity);
		}
		edgeX=GameObject.FindGameObjectWithTag("scenes").GetComponent<create>().edgeX;
	}

	IEnumerator waitBegin(){
		yield return new WaitForSeconds(1.0f);
		// After one second the speed varies by up to a third either way, e.g. speed 3 gives 2 to
		// 4, and gets a random sign; until then speedTemp is 0 and the glass stands still.
		speedTemp=speed+Random.Range(-speed/3,speed/3);
		speedTemp=speedTemp*Mathf.Sign(Random.Range(-100,100));
	}
	
    void Update(){
    	transform.Translate(Vector3.left*speedTemp*Time.deltaTime);
    	if(transform.position.x>edgeX || transform.position.x<-edgeX){
    		// moveDO lets the direction flip only once per half second, so a glass still outside
    		// the edge is not turned back again on every frame.
    		if(moveDO){
    			speedTemp=-speedTemp;
    			moveDO=false;
				StartCoroutine(waitMove());
    		}
    	}
    }

    IEnumerator waitMove(){
    	yield return new WaitForSeconds(0.5f);
    	moveDO=true;
    }
}

/*
 * Drives an ice cube. While activeDO is set, a tap on the touch plane makes it jump, and it can
 * jump once per landing in a glass. It reports mission progress and coins to gameManage. It also
 * keeps the last glass it landed in, which gameManage uses for revives.
 */
using UnityEngine;

public class ice : MonoBehaviour{
	public bool isPlayer;
	public float power;
	public bool activeDO;
	Rigidbody rig;
	float posY;
	bool checkDO;
	bool jumpDO;
	gameManage gm;
	[HideInInspector]
	public GameObject glassObj;
	Camera cameraObj;
    void Start(){
    	rig=GetComponent<Rigidbody>();
    	gm=GameObject.FindGameObjectWithTag("gameManage").GetComponent<gameManage>();
        cameraObj=GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }
    
    void FixedUpdate(){
    	// The collider stays off while the cube rises and comes back once y drops below the
    	// previous step, so the cube passes up through objects and lands on the way down.
    	if(checkDO){
    		if(posY>transform.position.y){
    			GetComponent<Collider>().enabled=true;
    			checkDO=false;
    		}posY=transform.position.y;
    	}
    }

    public void jump(){
    	if(!jumpDO){return;}
    	jumpDO=false;
    	rig.isKinematic=true;
    	rig.isKinematic=false;
    	rig.AddForce(Vector3.up*power);
    	rig.AddTorque(Vector3.forward*Random.Range(-50,50));
    	GetComponent<Collider>().enabled=false;
    	posY=transform.position.y;
        checkDO=true;

        // Snaps to the 2.2 step at or below the ice, e.g. y 5.0 gives 4.4, to place the hand
        // effect.
        float crashY=2.2f*Mathf.Floor(transform.position.y/2.2f);
        Vector3 pos=new Vector3(0.82f,crashY,0.0f);
        Instantiate(Resources.Load("handCrash"),pos,Quaternion.identity);

        if(glassObj){
            glassObj.transform.Find("glass_ani").gameObject.GetComponent<Animator>().SetTrigger("jump");
        }
    }

    void Update(){
    	if(!activeDO){return;}
    	if(Input.GetMouseButtonDown(0)){
            Ray ray=cameraObj.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if(Physics.Raycast(ray,out hit)) {
                if(hit.transform.tag=="touchPlane"){
                    jump();
                }
            }
        }
    }

    void OnCollisionEnter(Collision collision){
    	if(!activeDO){return;}
    	if(collision.gameObject.tag=="ice"){
    		// Touching another ice wakes it; the player's touch counts one type 3 mission step,
    		// and untagging the other ice stops it from matching again.
    		collision.gameObject.GetComponent<ice>().activeDO=true;
    		if(isPlayer){
                gm.missionCheck(1,3);
    			collision.gameObject.tag="Untagged";
    		}
    	}else if(collision.gameObject.tag=="glass" && !jumpDO){
            jumpDO=true;
            // The glass component sits two levels above the hit collider. Landing again in the
            // same glass reports nothing, and so does the first landing, since glassObj is still
            // empty then.
            if(glassObj && glassObj!=collision.transform.parent.parent.gameObject){
                int num=4+(collision.transform.parent.parent.gameObject.GetComponent<glass>().glassNum);
                gm.missionCheck(1,num);
            }
            glassObj=collision.transform.parent.parent.gameObject;
        }
    }

    void OnTriggerEnter(Collider other){
        if(!activeDO){return;}
        if(other.tag=="coin"){
            gm.coinAdd();
            Instantiate(Resources.Load("FX/FX_coin"),other.transform.position,Quaternion.identity);
            Destroy(other.gameObject);
        }
    }
}

/*
 * Builds the climbing course. Start lays a column of platforms, each carrying a glass. FixedUpdate
 * then adds one platform whenever the ice rises past the next platform height, so a fixed number
 * of platforms stays ahead of the ice. Glass speed grows by speedAdd each time the score gains
 * more than speedAddDist, and only glasses made after that get the new speed.
 */
using UnityEngine;

public class create : MonoBehaviour{
	public float platformHeight=15.0f;
	public float edgeX=2.5f;
	public GameObject platformObj;
	public GameObject[] glass;
	public float speedGlass;
	public float speedAdd;
	public float speedAddDist;
	public float createDistInStart;//1й лёд достигает этой дистанции при создании локации.
	public float glCoin;
	float distTemp;
	float timeTemp;
	public Transform ice;
	float icePosY;
	bool glassStopDO;
	gameManage gm;
	int level;

	void Start(){
		level=PlayerPrefs.GetInt("level");
		gm=GameObject.FindGameObjectWithTag("gameManage").GetComponent<gameManage>();
		// With createDistInStart 60 and platformHeight 15, rows is 4, and the loop makes platforms
		// at 15, 30 and 45.
		float platformRows=Mathf.Floor(createDistInStart/platformHeight);
		for(int i=1;i<platformRows;i++){
			GameObject go=Instantiate(platformObj,new Vector3(0,i*platformHeight,0),Quaternion.identity);
			go.transform.SetParent(transform);
			go.GetComponent<platform>().level=level;
			createGlass(go);
		}
		icePosY=platformHeight;
		distTemp=gm.score;
	}

	void FixedUpdate(){
		if(!ice){return;}
		if(ice.position.y>icePosY){
			// In the same example the offset is 45, so ice at y 16 gives floor(61/15)*15 = 60,
			// just above the last platform; icePosY then becomes 30.
			float platformY=Mathf.Floor((ice.position.y+(Mathf.Floor((createDistInStart-platformHeight)/platformHeight)*platformHeight))/platformHeight)*platformHeight;
			GameObject go=Instantiate(platformObj,new Vector3(0,platformY,0),Quaternion.identity);
			go.transform.SetParent(transform);
			go.GetComponent<platform>().level=level;
			createGlass(go);
			icePosY=Mathf.Floor((ice.position.y+platformHeight)/platformHeight)*platformHeight;
		}
		if(gm.score-distTemp>speedAddDist){
			speedGlass+=speedAdd;
			distTemp=gm.score;
		}
	}

	void createGlass(GameObject platform){
		Vector3 pos=new Vector3(platform.transform.position.x+Random.Range(-edgeX,edgeX),platform.transform.position.y,platform.transform.position.z);
		// Score 0 allows the first 2 glass types and score 7 allows 4; the int Random.Range upper
		// bound is exclusive.
		int glassTypeCount=Mathf.FloorToInt(gm.score/3)+2;
		if(glassTypeCount>glass.Length){glassTypeCount=glass.Length;}
		GameObject go=Instantiate(glass[Random.Range(0,glassTypeCount)],pos,Quaternion.identity);
		go.transform.SetParent(transform);
		glass gl=go.GetComponent<glass>();
		gl.speed=speedGlass;
		// A stopped glass is always followed by a moving one; otherwise 49 of 100 rolls stop the
		// glass.
		if(glassStopDO){
			glassStopDO=false;
		}else{
			if(Random.Range(0,100)>50){
				gl.speed=0;
				glassStopDO=true;
			}	
		}
		if(Random.Range(0,100)<glCoin){
			Vector3 posCoin=new Vector3(go.transform.position.x,go.transform.position.y+1.5f,go.transform.position.z);
			GameObject coin=Instantiate(Resources.Load("coin") as GameObject,posCoin,Quaternion.identity);
			coin.transform.SetParent(go.transform);
		}
	}
}

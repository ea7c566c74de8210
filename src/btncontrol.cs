using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class btncontrol : MonoBehaviour{
	public int levelNum;
	public bool unLockDO;
	public Text levelText;
	public GameObject lockObj;

	public void begin(){
		levelText.text=""+levelNum;
		lockObj.SetActive(!unLockDO);
	}

	public void btnClick(){
		// A locked level does nothing. An open one starts as btnPlay starts level 0.
		if(!unLockDO){return;}
		PlayerPrefs.SetInt("level",levelNum);
		SceneManager.LoadScene("game");
	}
}

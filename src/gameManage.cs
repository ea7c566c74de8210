/*
 * Runs a play session: it turns the ice's highest point into a score, counts coins, tracks the
 * current level's mission, and handles losing, reviving, pausing and scene changes. Start
 * subscribes to rewarded-video events and spawns the chosen ice skin at iceTran's icePoint. For
 * any level above 0 it also parses that level's "type_count" mission. FixedUpdate ends the run
 * when the ice falls more than 7 units below its peak: level 0 goes to gameOver and the best-score
 * screen, other levels to the mission lose screen. Other scripts report progress through
 * missionCheck and coinAdd, and a revive puts the ice back in the last glass it landed in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

public class gameManage : MonoBehaviour{
	[HideInInspector]
	public float score;
    public Text scoreText;
	public Text coinText;
	public Transform iceTran;
	public GameObject gameOverUI;
	public GameObject gameLoseUI;
	public GameObject gameWinUI;
	public GameObject reliveUI;
	public GameObject btnReliveObj;
	public GameObject btnNextObj;
    public Image reliveTime;
    public Text gameLoseText;
    /// <summary>
    /// Highest y the ice has reached since the run began or the last revive; the fall check and the
    /// score both use it.
    /// </summary>
    float posY;
    int coinCount;
    public Text scoreTextOver;
    public Text bestScoreText;
    public GameObject[] iceObj;
    public GameObject touchPlane;
    public string[] levelMission;
    int level;
    public Text missionText;
    /// <summary>
    /// Units still needed for the mission; it counts down, and zero or less wins the level.
    /// </summary>
    int missionCount;
    string[] missionParts;
    /// <summary>
    /// Set once the run is won or lost; it stops height tracking and mission updates until a revive
    /// clears it.
    /// </summary>
    bool gameOverDO;
    /// <summary>
    /// Last score already reported to missionCheck, so each new score step counts once.
    /// </summary>
    float scoreTemp;
    /// <summary>
    /// While set, FixedUpdate fills the revive timer.
    /// </summary>
    bool reliveTimeDO;

    //Ads
    public GoogleMobileAds.Api.RewardBasedVideoAd rewardVideo;
    private const string _adUnitId="YOUR_INTERSTITIAL_AD_UNIT_ID";
    private GoogleMobileAds.Api.InterstitialAd _ad;


    void Start () {
        //Ads
        rewardVideo=GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
        rewardVideo.OnAdRewarded+=new System.EventHandler<GoogleMobileAds.Api.Reward>(HandleRewardVideoRewarded);
        rewardVideo.OnAdFailedToLoad+=new System.EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs>(HandleOnAdFailedToLoad);
        rewardVideo.OnAdClosed+=new System.EventHandler<EventArgs>(HandleRewardVideoClosed);
        RequestRewardVideoo();

        coinCount = PlayerPrefs.GetInt("coin");
        coinText.text = string.Empty + coinCount;
        int iceNum=PlayerPrefs.GetInt("iceNum");
        Transform icePoint=iceTran.Find("icePoint");
        // PlayerPrefs iceNum selects the skin and must be a valid index into iceObj.
        GameObject iceGo=Instantiate(iceObj[iceNum],icePoint.position,icePoint.rotation);
        iceGo.transform.SetParent(icePoint);

        levelMissionCount();
        level=PlayerPrefs.GetInt("level");
        if(level!=0){
            // An entry such as "4_3" splits into mission type 4 and count 3.
            missionParts=levelMission[level].Split('_');
            missionCount=int.Parse(missionParts[1]);
            // Style 0 matches no mission type, so this call only writes the starting mission text.
            missionCheck(0,0);
        }

    }

    void OnDestroy(){
        // The video object outlives the scene, so its handlers are removed with this object.
        rewardVideo.OnAdRewarded-=HandleRewardVideoRewarded;
        rewardVideo.OnAdFailedToLoad-=HandleOnAdFailedToLoad;
        rewardVideo.OnAdClosed-=HandleRewardVideoClosed;
        // The interstitial of this scene is released with it.
        if(_ad!=null){_ad.Destroy();}
    }

    /// <summary>
    /// The index is the level number, from 0 to 100; only levels above 0 read their entry.
    /// </summary>
    void levelMissionCount(){
        levelMission=new string[101];
        levelMission[0]="1-1";
        levelMission[1]="1_3";
        levelMission[2]="1_5";
        levelMission[3]="2_1";
        levelMission[4]="4_3";
        levelMission[5]="5_1";
        levelMission[6]="3_1";
        levelMission[7]="6_1";
        levelMission[8]="1_7";
        levelMission[9]="2_3";
        levelMission[10]="3_2";
        levelMission[11]="4_5";
        levelMission[12]="5_4";
        levelMission[13]="1_8";
        levelMission[14]="7_1";
        levelMission[15]="1_9";
        levelMission[16]="2_4";
        levelMission[17]="4_6";
        levelMission[18]="5_5";
        levelMission[19]="8_1";
        levelMission[20]="3_3";
        levelMission[21]="6_2";
        levelMission[22]="1_10";
        levelMission[23]="2_5";
        levelMission[24]="4_7";
        levelMission[25]="5_6";
        levelMission[26]="1_11";
        levelMission[27]="7_2";
        levelMission[28]="2_6";
        levelMission[29]="4_8";
        levelMission[30]="5_6";

        levelMission[31]="6_3";
        levelMission[32]="1_12";
        levelMission[33]="2_7";
        levelMission[34]="3_5";
        levelMission[35]="4_11";
        levelMission[36]="5_7";
        levelMission[37]="1_13";
        levelMission[38]="7_2";
        levelMission[39]="2_8";
        levelMission[40]="4_10";
        levelMission[41]="5_8";

        levelMission[42]="6_5";
        levelMission[43]="1_14";
        levelMission[44]="2_9";
        levelMission[45]="4_12";
        levelMission[46]="5_8";
        levelMission[47]="1_15";
        levelMission[48]="7_3";
        levelMission[49]="2_10";
        levelMission[50]="3_6";
        levelMission[51]="4_13";
        levelMission[52]="8_2";

        levelMission[53]="5_9";
        levelMission[54]="6_5";
        levelMission[55]="7_4";
        levelMission[56]="1_16";
        levelMission[57]="2_11";
        levelMission[58]="3_7";
        levelMission[59]="4_14";
        levelMission[60]="5_10";
        levelMission[61]="6_6";

        levelMission[62]="7_5";
        levelMission[63]="1_17";
        levelMission[64]="2_12";
        levelMission[65]="3_8";
        levelMission[66]="4_15";
        levelMission[67]="5_11";
        levelMission[68]="6_7";

        levelMission[69]="1_18";
        levelMission[70]="2_13";
        levelMission[71]="3_9";
        levelMission[72]="8_3";
        levelMission[73]="4_16";
        levelMission[74]="5_12";
        levelMission[75]="6_8";
        levelMission[76]="7_6";

        levelMission[77]="1_19";
        levelMission[78]="5_13";
        levelMission[79]="6_9";

        levelMission[80]="1_20";
        levelMission[81]="2_14";
        levelMission[82]="3_10";
        levelMission[83]="4_17";

        levelMission[84]="2_15";
        levelMission[85]="3_11";
        levelMission[86]="4_18";
        levelMission[87]="5_14";
        levelMission[88]="6_10";

        levelMission[89]="1_21";
        levelMission[90]="8_4";

        levelMission[91]="2_16";
        levelMission[92]="3_12";
        levelMission[93]="4_19";

        levelMission[94]="2_17";
        levelMission[95]="3_14";
        levelMission[96]="4_20";
        levelMission[97]="5_15";
        levelMission[98]="6_11";

        levelMission[99]="1_22";
        levelMission[100]="8_5";
    }

    /// <summary>
    /// levelStyle codes are 1 for a score step, 2 for a coin, 3 for ice in a glass, and 4 to 8 for
    /// touching a glass (4 plus glassNum).
    /// </summary>
    public void missionCheck(int count,int levelStyle){
        if(level==0 || gameOverDO){return;}
        // The count applies only when the reporter's style equals the mission type; e.g. mission
        // "5_4" needs four style 5 reports, which come from touching the glass with glassNum 1.
        if(levelStyle==int.Parse(missionParts[0])){
            missionCount-=count;
        }
        // Winning stores levelComplete plus the level number in PlayerPrefs and opens the win
        // screen a second later.
        if(missionCount<=0){
            missionText.text="Уровень пройден";
            gameOverDO=true;
            PlayerPrefs.SetInt("levelComplete"+level,1);
            StartCoroutine(waitGameWinUI());
        }else{
            if(missionParts[0]=="1"){missionText.text=missionCount+" jumps";}
            if(missionParts[0]=="2"){missionText.text="Собери "+missionCount+" crystall";}
            if(missionParts[0]=="3"){missionText.text="Коснись льда в бокале "+missionCount;}
            if(missionParts[0]=="4"){missionText.text="Коснись красного бокала "+missionCount;}
            if(missionParts[0]=="5"){missionText.text="Коснись синего бокала "+missionCount;}
            if(missionParts[0]=="6"){missionText.text="Коснись жёлтого бокала "+missionCount;}
            if(missionParts[0]=="7"){missionText.text="Коснись фиолетового бокала "+missionCount;}
            if(missionParts[0]=="8"){missionText.text="Коснись зелёного бокала "+missionCount;}
        }
    }

    IEnumerator waitGameWinUI(){
        yield return new WaitForSeconds(1.0f);
        // Level 100 is the last entry in levelMission, so no next level is offered.
        if(level==100){btnNextObj.SetActive(false);}
        gameWinUI.SetActive(true);
    }

    IEnumerator waitGameLoseUI(){
        yield return new WaitForSeconds(1.0f);
        // A revive is offered only above score 2; otherwise the lose screen follows at once.
        if(score>2){
            reliveTimeDO=true;
            reliveTime.fillAmount=0.0f;
            reliveUI.SetActive(true);
        }else{
            cancelRelive();
        }
    }

    public void btnRelive(){
        ShowRewardAD();
        // The ice goes back to the icePoint of the glass it last landed in, which the ice script
        // keeps in glassObj.
        iceTran.position=iceTran.gameObject.GetComponent<ice>().glassObj.transform.Find("icePoint").position;
        // The fall is measured from the glass again, else the run is lost again at once.
        posY=iceTran.position.y;
        // Toggling isKinematic on and off puts the body back under physics after FixedUpdate froze
        // it when the fall was detected.
        iceTran.gameObject.GetComponent<Rigidbody>().isKinematic=true;
        iceTran.gameObject.GetComponent<Rigidbody>().isKinematic=false;
        reliveUI.SetActive(false);
        // Clearing gameOverDO resumes height tracking and mission counting.
        gameOverDO=false;
        reliveTimeDO=false;
    }

    public void cancelRelive(){
        // The loos counter in PlayerPrefs cycles 0, 1, 2, 3 across losses; on the fourth loss it
        // reads 3, so an interstitial is requested and the count restarts at 0.
        if(PlayerPrefs.GetInt("loos")==3){
            StartAds();
            PlayerPrefs.SetInt("loos",0);
        }else if(PlayerPrefs.GetInt("loos")==0){
            PlayerPrefs.SetInt("loos",1);
        }else if(PlayerPrefs.GetInt("loos")==1){
            PlayerPrefs.SetInt("loos",2);
        }else if(PlayerPrefs.GetInt("loos")==2){
            PlayerPrefs.SetInt("loos",3);
        }
        Debug.Log(PlayerPrefs.GetInt("loos"));
        reliveTimeDO=false;
        reliveUI.SetActive(false);
        gameLoseUI.SetActive(true);
        // The lose screen repeats the mission text, showing what was still left to do.
        gameLoseText.text=missionText.text;
    }

    void ShowRewardAD(){
        if (rewardVideo.IsLoaded()) {
            rewardVideo.Show();
        }
    }

    public void Success(string str){
    }

    public void Fail(){
    }

    void FixedUpdate(){
    	if(iceTran && !gameOverDO){
	        if(posY<iceTran.position.y){
	            posY=iceTran.position.y;
	        }else if(iceTran.position.y<posY-7.0f){
	            if(level==0){
                    gameOver();
                }else{
                    StartCoroutine(waitGameLoseUI());
                    gameOverDO=true;
                }
	            // The ice stays frozen in place while the lose or revive screens show.
	            iceTran.gameObject.GetComponent<Rigidbody>().isKinematic=true;
	        }
	        // The score never drops, even when a revive lowers posY. posY 9.0 gives score 4.
	        score=Mathf.Max(score,Mathf.Floor(posY/2.2f));
	        scoreText.text=string.Empty+score; 
	        // Each change of score counts as one step toward a type 1 mission.
	        if(scoreTemp!=score){
	            scoreTemp=score;
	            missionCheck(1,1);
	        }
    	}
        if(reliveTimeDO){
            // The fill grows 0.25 per second, so the revive offer runs out after four seconds;
            // fillAmount is clamped to 1, so the equality is reached.
            reliveTime.fillAmount+=0.25f*Time.deltaTime;
            if(reliveTime.fillAmount==1.0f){
                reliveTimeDO=false;
                // Levels go to the mission lose screen, and level 0 goes to the best-score screen.
                if(level!=0){
                    cancelRelive();
                }else{
                    cancelRelive2();
                }
            }
        }
    }

    public void btnRestart(){
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void btnNext(){
        // The scene is reloaded, and Start reads the new level from PlayerPrefs.
        PlayerPrefs.SetInt("level",level+1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void btnPause(){
        Time.timeScale=0.0f;
        // Hiding the touch plane keeps taps from triggering jumps while paused.
        touchPlane.SetActive(false);
    }

    public void btnResume(){
        Time.timeScale=1.0f;
        // The touch plane returns after a short delay rather than on the resume tap itself.
        StartCoroutine(waitTouchPlane());
    }

    IEnumerator waitTouchPlane(){
        yield return new WaitForSeconds(0.2f);
        touchPlane.SetActive(true);
    }

    public void btnMain(){
        // timeScale is global and outlives the scene, so it is reset before leaving a paused game.
        Time.timeScale=1.0f;
        SceneManager.LoadScene("main");
    }

    /// <summary>
    /// Used for level 0; a revive is offered above score 2, as in waitGameLoseUI, but without the
    /// one-second delay.
    /// </summary>
    public void gameOver(){
        gameOverDO=true;
        if(score>2){
            reliveTimeDO=true;
            reliveTime.fillAmount=0.0f;
            reliveUI.SetActive(true);
        }else{
            cancelRelive2();
        }
    }

    public void cancelRelive2(){
        reliveTimeDO=false;
        reliveUI.SetActive(false);
        gameOverUI.SetActive(true);
        if(scoreTextOver){
            scoreTextOver.text=string.Empty+score;
        }
        // The best score shown is the stored one, read before this run's score is saved.
        int bestScore=PlayerPrefs.GetInt("bestScore");
        if(bestScoreText){bestScoreText.text=string.Empty+bestScore;}
        if(score>bestScore){
        	PlayerPrefs.SetInt("bestScore",Mathf.FloorToInt(score));
        }
    }

    public void coinAdd(){
        coinCount++;
        coinText.text=string.Empty+coinCount;
        // Coins are saved on every pickup, not only at the end of the run.
        PlayerPrefs.SetInt("coin",coinCount);
        missionCheck(1,2);
    }


    //Ads
    public void RequestRewardVideoo()
    {
        string REWARDED_UNIT_ID = "YOUR_REWARDED_AD_UNIT_ID";
        GoogleMobileAds.Api.AdRequest adRequest=new GoogleMobileAds.Api.AdRequest.Builder().Build();
        rewardVideo.LoadAd(adRequest,REWARDED_UNIT_ID);
    }
 
    public void HandleRewardVideoRewarded(object sender,GoogleMobileAds.Api.Reward args)
    {
        // The reward starts the same revive path as the revive button.
        btnRelive();
    }
 
    public void HandleOnAdFailedToLoad(object sender,GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {MonoBehaviour.print("Rewarded video ad failed to load");
        // A new load is requested after a failure and after each close, so a video may be ready
        // for the next revive.
        RequestRewardVideoo();
    }
 
    public void HandleRewardVideoClosed(object sender,EventArgs args)
    {
        RequestRewardVideoo();
    }

    public void StartAds(){
        // Each call makes a new interstitial, which is shown as soon as it loads; the last one
        // made is released in OnDestroy.
        _ad=new GoogleMobileAds.Api.InterstitialAd(_adUnitId);
        GoogleMobileAds.Api.AdRequest adRequest=new GoogleMobileAds.Api.AdRequest.Builder().Build();
        _ad.OnAdLoaded+=new EventHandler <EventArgs>(HandleOnAdLoaded);
        _ad.LoadAd(adRequest);
    }

    public void HandleOnAdLoaded(object sender,EventArgs args){
        if(_ad.IsLoaded()){
            _ad.Show();
        }
    }
}

/*
 * Runs the main menu: a shop carousel of ice objects bought with coins, a grid of level buttons
 * unlocked by saved progress, and a rewarded video ad that grants coins. State is kept in
 * PlayerPrefs: "coin" holds the balance, "iceNum" the chosen item, and "ice" plus an index holds 0
 * for not owned, 1 for owned and 2 for selected. Start wires the ad events, requests the first ad
 * and builds the menu. The arrow buttons move iceNum and call check to redraw the preview and buy
 * button, and btnBuy spends coins or changes the selection before redrawing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Timers;
using GoogleMobileAds.Api;

public class mainManage : MonoBehaviour 
{
	public glass glassScript;
	public ice iceScript;
	public Text coinText;
	public Text pieceText;
	public Text succesText;
	public GameObject[] iceObj;
	public int[] pieceCount;
	public Text btnBuyText;
	public GameObject noMoneyUI;
	public Transform icePoint;
	private int iceNum;
	private GameObject iceTemp;

	[HideInInspector]
	public int coinCount;
	public int freeCoinCount;
	public GameObject[] freeCoinBtn;
	public Text[] freeCoinText;

	public GameObject levelSelectUI;
	public GameObject btnLevel;
	public int levelCount;
	public Slider levelSlider;
	public Transform levelObj;
	private float levelHeight;
	private int unLockNum;

	//реклама
	public RewardBasedVideoAd rewardVideo;

	/// <summary>
	/// Taps while no video is loaded do nothing; new loads are started from the failure and close
	/// handlers.
	/// </summary>
	public void ShowRewardAD()
	{
		if (rewardVideo.IsLoaded()) 
		{
			rewardVideo.Show();
		}
	}

	/// <summary>
	/// Each pass starts a fresh coroutine instead of looping, so the preview jumps every five
	/// seconds for as long as this object runs.
	/// </summary>
	IEnumerator iceJump()
	{
		yield return new WaitForSeconds (5f);
		iceScript.jump ();
		StartCoroutine (iceJump ());
	}
		
	void Start () 
	{
		rewardVideo = RewardBasedVideoAd.Instance;
		rewardVideo.OnAdRewarded += HandleRewardVideoRewarded;
		rewardVideo.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		rewardVideo.OnAdClosed += HandleRewardVideoClosed;
		RequestRewardVideoo ();

		StartCoroutine (iceJump ());
		glassScript.speed = 0;
		// A fresh save gets item 0 as the selected item.
		if (PlayerPrefs.GetInt ("ice0") == 0) 
		{
			PlayerPrefs.SetInt ("ice0", 2);
		}
		coinCount = PlayerPrefs.GetInt ("coin");
		coinText.text = "" + coinCount;
		iceNum = PlayerPrefs.GetInt ("iceNum");
		check ();
		for (int a = 0; a < freeCoinBtn.Length; a++) 
		{
			if (freeCoinText [a]) 
			{
				freeCoinText [a].text = "+" + freeCoinCount;
			}
		}
		// Finds the highest level from 100 down to 1 whose levelComplete flag is 1; unLockNum
		// stays 0 if there is none.
		for (int a = 100; a > 0; a--) 
		{
			if (PlayerPrefs.GetInt ("levelComplete" + a) == 1) 
			{
				unLockNum = a;
				break;
			}
		}
		for (int a = 0; a < levelCount; a++) 
		{
			btncontrol bCon = Instantiate (btnLevel, btnLevel.transform.position, Quaternion.identity).GetComponent<btncontrol> ();
			bCon.levelNum = a + 1;
			bCon.gameObject.transform.SetParent (btnLevel.transform.parent); 
			bCon.gameObject.transform.localScale = new Vector3 (1, 1, 1);
			bCon.gameObject.SetActive (true);
			// Button indices are zero-based, so with unLockNum 3 the indices 0 to 4 (levels 1 to
			// 5) unlock: the completed levels plus two more. With no progress, levels 1 and 2
			// unlock.
			if (a < unLockNum + 2) 
			{
				bCon.unLockDO = true;
			}
			else
			{
				bCon.unLockDO = false;
			}
			bCon.begin ();
		}
		// Four buttons per row at 70 units per row, so 10 levels give 3 rows and a scroll height
		// of 210.
		levelHeight = Mathf.Ceil (levelCount / 4f) * 70;
	}

	/// <summary>
	/// The video object outlives the scene, so its handlers are removed with this object.
	/// </summary>
	void OnDestroy ()
	{
		rewardVideo.OnAdRewarded -= HandleRewardVideoRewarded;
		rewardVideo.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
		rewardVideo.OnAdClosed -= HandleRewardVideoClosed;
	}

	public void levelSliderMove()
	{
		// A slider value of 0.5 with levelHeight 210 moves the grid up to 105.
		levelObj.transform.localPosition = new Vector2 (levelObj.transform.localPosition.x, levelSlider.value * levelHeight);
	}

	public void btnPrevious ()
	{
		// Going below zero wraps to the last item.
		iceNum--;
		if (iceNum < 0) 
		{
			iceNum = iceObj.Length - 1;
		}
		check ();
	}

	public void btnNext ()
	{
		iceNum++;
		if (iceNum > iceObj.Length - 1) 
		{
			iceNum = 0;
		}
		check ();
	}

	public void btnBuy()
	{
		// An owned item becomes the selected one, and whichever item held state 2 is set back to
		// 1.
		if (PlayerPrefs.GetInt ("ice" + iceNum) == 1) 
		{
			PlayerPrefs.SetInt ("iceNum", iceNum);
			for (int a = 0; a < iceObj.Length; a++) 
			{
				if (PlayerPrefs.GetInt ("ice" + a) == 2) 
				{
					PlayerPrefs.SetInt ("ice" + a, 1);
				}
			}
			PlayerPrefs.SetInt ("ice" + iceNum, 2);
		}
		else if (PlayerPrefs.GetInt ("ice" + iceNum) == 0) 
		{
			// Coins are deducted and saved first; the item is then marked selected and stored as
			// iceNum.
			if (coinCount >= pieceCount [iceNum]) 
			{
				coinCount -= pieceCount [iceNum];
				PlayerPrefs.SetInt ("coin", coinCount);
				coinText.text = "" + coinCount;
				pieceText.gameObject.SetActive (false);
				for (int a = 0; a < iceObj.Length; a++) 
				{
					if (PlayerPrefs.GetInt ("ice" + a) == 2) 
					{
						PlayerPrefs.SetInt ("ice" + a, 1);
					}
				}
				PlayerPrefs.SetInt ("ice" + iceNum, 2);
				PlayerPrefs.SetInt ("iceNum", iceNum);
				succesText.text = "Покупка успешна !";
				// Deactivating before activating puts the message object through activation again
				// even if it was already showing.
				succesText.gameObject.SetActive (false);
				succesText.gameObject.SetActive (true);
			}
			else 
			{
				noMoneyUI.SetActive (true);
			}
		}
		// An item already selected (state 2) changes nothing and is only redrawn.
		check ();
	}

	public void btnPlay(bool missionDO)
	{
		if (missionDO) 
		{
			levelSelectUI.SetActive (true);
		}
		else
		{
			// The non-mission mode stores level 0 before loading the game scene.
			PlayerPrefs.SetInt ("level", 0);
			SceneManager.LoadScene ("game");
		}
	}

	private void check()
	{
		// Removes the previous preview so one instance is shown at a time.
		if (iceTemp) 
		{
			Destroy (iceTemp);
		}
		iceTemp = Instantiate (iceObj [iceNum], icePoint.position, icePoint.rotation);
		iceTemp.transform.SetParent (icePoint);
		icePoint.parent.gameObject.GetComponent<ice> ().jump ();
		pieceText.text = "" + pieceCount [iceNum];
		// The saved state 0, 1 or 2 picks the button label and whether the price is shown.
		if (PlayerPrefs.GetInt ("ice" + iceNum) == 1) 
		{
			pieceText.gameObject.SetActive (false);
			btnBuyText.text = "Выбрать";
		}
		else if (PlayerPrefs.GetInt ("ice" + iceNum) == 0) 
		{
			pieceText.gameObject.SetActive (true);
			btnBuyText.text = "Купить";
		}
		else if (PlayerPrefs.GetInt ("ice" + iceNum) == 2) 
		{
			pieceText.gameObject.SetActive (false);
			btnBuyText.text = "Выбрано";
		}
	}

	void Update () 
	{
		// Delete wipes all saved data; Insert adds 100 coins and saves them.
		if (Input.GetKeyDown (KeyCode.Delete)) 
		{
			PlayerPrefs.DeleteAll ();
		}
		else if (Input.GetKeyDown (KeyCode.Insert))
		{
			coinCount += 100;
			coinText.text = "" + coinCount;
			PlayerPrefs.SetInt ("coin", coinCount);
		}
	}

	///  реклама
	public void RequestRewardVideoo()
	{
		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

		AdRequest request = new AdRequest.Builder().Build(); 
		// The result arrives through the events wired in Start.
		rewardVideo.LoadAd(request, adUnitId);
	}

	public void HandleRewardVideoRewarded(object sender, Reward args)
	{
		// Each reward adds freeCoinCount coins and saves the new balance.
		coinCount += freeCoinCount;
		PlayerPrefs.SetInt("coin", coinCount);
		coinText.text = "" + coinCount;
	}

	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Rewarded video ad failed to load");
		// Retries right away after a failed load.
		RequestRewardVideoo();
	}

	public void HandleRewardVideoClosed(object sender, EventArgs args)
	{
		// Requests the next video once one closes so another can be shown.
		RequestRewardVideoo();
	}
}

/*
 * Runs a race scene's HUD and results screen. On Awake it turns on one child of tracks, chosen
 * from the boss or track number. On Start it pauses menu music and fades the screen in. Each frame
 * it hides the remove-ads buttons and polls the ad manager's rewarded-video flags. CheckResults
 * takes the race outcome, sets the next or restart buttons and fills in the rewards, which
 * UpdateSummary adds to the cash and gem totals kept in PlayerPrefs. Button handlers play a click
 * and may show ads, then reload this scene or load scene 1 or 2, through a fade coroutine when
 * screenFade is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RGSK;
using System.Collections;
using EasyRoads3Dv3;

public class GamePlay : MonoBehaviour
{


	public AudioSource	buttonClick;

	public GameObject sidePositionPannel;
	public GameObject positionBg;
	public GameObject positionText;

	public GameObject	nextButton;
	public GameObject	restartButton;
	public GameObject nextButtonDrift;
	public GameObject restartButtonDrift;


	public GameObject tracks;

	public GameObject menuSound;

	/// <summary>
	/// Summary texts for non-drift races; drift races write to objectiveCompletedCount and
	/// gemsEarnedCountDrift instead.
	/// </summary>
	public Text finishedFirstCount;
	public Text objectiveCompletedCount;
	public Text gemsEarnedCount;
	public Text gemsEarnedCountDrift;
	int finishedFirstInt; 
	int gemsEarnedInt;
	bool raceCompleteWith1stRank;
	/// <summary>
	/// CheckResults sets this to 5 on every call and to 1 only for the first win of that mission or
	/// boss, so repeat wins of a mission pay a fifth of the cash; this initial value is replaced
	/// before UpdateSummary reads it.
	/// </summary>
	int finishedFirstDivider = 1;


	public GameObject rateUsScreen;


	public GameObject removeAds;
	public GameObject removeAds1;
	public GameObject removeAds2;

	public GameObject rewardedVideoButton;
	public GameObject rewardedVideoButton1;
	public GameObject rewardedVideoButton2;
	public GameObject reward;



	/// <summary>
	/// Alpha units per second for both fade coroutines.
	/// </summary>
	public float fadeSpeed = 1f;
	public bool fadeOnStart = true;
	public bool fadeOnExit = true;
	[Header("ScreenFade")]
	public Image screenFade;


	//------start-esential-------//
	void Awake()
	{
		// Called in Awake so the chosen track is already active before Start methods run in the
		// scene.
		TracksActivation ();
	}

	void Start ()
	{		
		//ads
		if (PlayerPrefs.GetInt ("Ads") == 0) {
			AdsManagerKG.HideBanner ();
		}
		//sound
		menuSound = GameObject.Find ("MenuSound");
		if( menuSound) {
			menuSound.GetComponent <AudioSource> ().Pause ();
		}
		// Speed-trap races show the side panel instead of the rank badge and text.
		if (PlayerPrefs.GetString ("RaceType") == "SpeedTrap") {
			sidePositionPannel.SetActive (true);
			positionBg.SetActive (false);
			positionText.SetActive (false);

		}
		if (fadeOnStart && screenFade) {
			StartCoroutine (ScreenFadeOut (fadeSpeed));
		}
	}

	void Update ()
	{
		//ads
		if (PlayerPrefs.GetInt ("Ads") == 1 && removeAds.activeSelf) {
			removeAds.SetActive (false);
			removeAds1.SetActive (false);
			removeAds2.SetActive (false);
		}

		// The ad manager reports the rewarded-video outcome through static fields, so the result
		// is picked up here on the next frame.
		if (AdsManagerKG.rewardedVideoCallBackReturned) {
			RewardedVideoStatus (AdsManagerKG.rewardedVideoCompleted);
			AdsManagerKG.rewardedVideoCompleted = false;
		}
	}

	//--------------Module for Summary--------------------------
	public void CheckResults(bool completed, int rank)
	{	
		// The results are reset on each call, so the shown values are overwritten, but the totals
		// in UpdateSummary are added again every time this runs.
		finishedFirstDivider = 5;
		finishedFirstInt = 0;
		gemsEarnedInt = 0;
		if (completed && rank == 1) 
		{
			//ads
			if (PlayerPrefs.GetInt ("Ads") == 0) {
				AdsManagerKG.ShowBanner ();
				AdsManagerKG.ShowVideoInterstitial ();		
			}

			// A boss race pays 3 gems and full cash only while its Boss{n} key is 0, and a regular
			// mission pays 1 gem and full cash only while its Boss{n}Mission{m} key is 0. The key
			// is set to 1 at once, so later wins fall back to the reduced cash and no gems.
			if(GameConstantLocal.bossMiss && PlayerPrefs.GetInt("Boss"+GameConstantLocal.bossNumber) == 0)
			{
				finishedFirstDivider = 1;
				gemsEarnedInt = 3;
				PlayerPrefs.SetInt("Boss"+GameConstantLocal.bossNumber,1);

			}
			else
				if(PlayerPrefs.GetInt("Boss"+GameConstantLocal.bossNumber+"Mission"+GameConstantLocal.missionNumber) == 0 
					&& !GameConstantLocal.bossMiss)
				{
					finishedFirstDivider = 1;
					gemsEarnedInt = 1;
					PlayerPrefs.SetInt("Boss"+GameConstantLocal.bossNumber+"Mission"+GameConstantLocal.missionNumber,1);				
				}
			nextButton.SetActive (true);
			restartButton.SetActive (false);
			nextButtonDrift.SetActive (true);
			restartButtonDrift.SetActive (false);
			raceCompleteWith1stRank = true;
			// Only first-place finishes advance the rate-us counter.
			rateUsPopUp ();		
		} 
		else 
		{
			//ads
			if (PlayerPrefs.GetInt ("Ads") == 0) {
				AdsManagerKG.ShowBanner ();
				AdsManagerKG.ShowVideoInterstitial ();	
			}

			nextButton.SetActive (false);
			restartButton.SetActive (true);	
			nextButtonDrift.SetActive (false);
			restartButtonDrift.SetActive (true);
			raceCompleteWith1stRank = false;
		}

		UpdateSummary ();
	}

	void UpdateSummary()
	{
		if (raceCompleteWith1stRank) 
		{
			// bossNumber counts from 1, so boss 1 maps to case 0. For a regular mission under boss
			// 2, a first win pays 5000/1 = 5000 and a repeat win pays 5000/5 = 1000. A boss race
			// under boss 2 pays a flat 10000 every time. A bossNumber outside 1 to 6 leaves the
			// cash at the 0 set in CheckResults.
			switch (GameConstantLocal.bossNumber - 1)
			{
			case 0:
				if(!GameConstantLocal.bossMiss){finishedFirstInt = 2500/ finishedFirstDivider;}
				else{finishedFirstInt = 6000;}
				break;
			case 1:
				if(!GameConstantLocal.bossMiss){finishedFirstInt = 5000/ finishedFirstDivider;}
				else{finishedFirstInt = 10000;}
				break;
			case 2:
				if(!GameConstantLocal.bossMiss){finishedFirstInt = 7500/ finishedFirstDivider;}
				else{finishedFirstInt = 16000;}
				break;
			case 3:
				if(!GameConstantLocal.bossMiss){finishedFirstInt = 10000/ finishedFirstDivider;}
				else{finishedFirstInt = 24000;}
				break;
			case 4:
				if(!GameConstantLocal.bossMiss){finishedFirstInt = 12500/ finishedFirstDivider;}
				else{finishedFirstInt = 30000;}
				break;
			case 5:
				if(!GameConstantLocal.bossMiss){finishedFirstInt = 15000/ finishedFirstDivider;}
				else{finishedFirstInt = 50000;}
				break;
	
			}
		} 
		else 
		{
			finishedFirstInt = 0;
			gemsEarnedInt = 0;
		}
		// Drift races show their rewards on their own text fields, and every other race type uses
		// the standard ones.
		if (PlayerPrefs.GetString ("RaceType") == "Drift") 
		{
			objectiveCompletedCount.text = finishedFirstInt.ToString ();
			gemsEarnedCountDrift.text = gemsEarnedInt.ToString ();
		} 
		else 
		{
			finishedFirstCount.text = finishedFirstInt.ToString ();
			gemsEarnedCount.text = gemsEarnedInt.ToString ();
		}
		// Rewards are added to the stored totals; a loss adds 0 to both.
		PlayerPrefs.SetInt ("CurrentCash", PlayerPrefs.GetInt ("CurrentCash") + finishedFirstInt);
		PlayerPrefs.SetInt ("Gems", PlayerPrefs.GetInt ("Gems") + gemsEarnedInt);
	}
		

	//------Module for Buttons-----------
	public void OnClickNext()
	{   
		buttonClick.Play ();
		//sound
		if( menuSound) 	{
			menuSound.GetComponent <AudioSource> ().Play ();
		}

		if (PlayerPrefs.GetInt ("Ads") == 0) {
			AdsManagerKG.ShowBanner ();
			AdsManagerKG.ShowStaticInterstitial ();		
		}
		// Scene 2 is loaded directly, without the fade used by Restart and Exit.
		SceneManager.LoadScene (2);
	}

	void TracksActivation()
	{
		// Each boss race uses a fixed child of tracks: boss 1 uses child 8, boss 2 uses child 3,
		// and so on. A bossNumber outside 1 to 6 turns nothing on. Otherwise child trackNo - 1 is
		// turned on, so track 1 is child 0.
		if(GameConstantLocal.bossMiss)
		{
			switch (GameConstantLocal.bossNumber - 1)
			{
			case 0:
				tracks.transform.GetChild (8).gameObject.SetActive (true);
				break;
			case 1:
				tracks.transform.GetChild (3).gameObject.SetActive (true);
				break;
			case 2:
				tracks.transform.GetChild (5).gameObject.SetActive (true);
				break;
			case 3:
				tracks.transform.GetChild (6).gameObject.SetActive (true);
				break;
			case 4:
				tracks.transform.GetChild (9).gameObject.SetActive (true);
				break;
			case 5:
				tracks.transform.GetChild (4).gameObject.SetActive (true);
				break;
			}
		}
		else
			tracks.transform.GetChild (GameConstantLocal.trackNo - 1).gameObject.SetActive (true);



	}

	//------screens-fade-------
	public IEnumerator ScreenFadeOut (float speed)
	{
		Color col = screenFade.color;
		// If the image already has some alpha, the coroutine returns at once. Otherwise it makes
		// the image opaque and fades it out.
		if(col.a > 0)
		{
			yield break;
		}
		col.a = 1;
		screenFade.color = col;

		// Alpha drops by speed per second, so the fade lasts about one second at the default speed
		// of 1, and alpha may end slightly below zero.
		while(col.a > 0)
		{
			col.a -= Time.deltaTime * speed;
			screenFade.color = col;
			yield return null;
		}
	}

	public IEnumerator ScreenFadeIn (float speed, bool loadScene, int scene)
	{
		Color col = screenFade.color;
		col.a = 0;
		screenFade.color = col;

		// Alpha rises by speed per second, and Restart and Exit pass twice fadeSpeed, about half a
		// second at the default. The scene loads only after the frame yield, so the fully opaque
		// frame is drawn first.
		while(col.a < 1)
		{
			col.a += Time.deltaTime * speed;
			screenFade.color = col;
			yield return null;

			if(col.a >= 1)
			{
				SceneManager.LoadScene (scene);   		
			}
		}
	}

	public void PauseResume(){
		RaceManager.instance.PauseRace ();
	}

	public void Restart()
	{
		//sound
		buttonClick.Play ();
		//ads
		if (PlayerPrefs.GetInt ("Ads") == 0) {
			AdsManagerKG.HideBanner ();
			AdsManagerKG.ShowStaticInterstitial ();
		}

		if (RaceManager.instance._raceState == RaceManager.RaceState.Paused)
		{
			PauseResume ();
		}
		if (fadeOnExit && screenFade) {
			// The fade path reloads the scene by build index, and the fallback reloads it by name.
			StartCoroutine (ScreenFadeIn (fadeSpeed * 2, true, SceneManager.GetActiveScene ().buildIndex));   		
		} else {
			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
		}
	}

	public void Exit()
	{
		//sound
		buttonClick.Play ();
		//ads
		if (PlayerPrefs.GetInt ("Ads") == 0) {
			AdsManagerKG.ShowBanner ();
			AdsManagerKG.ShowVideoInterstitial ();	
		}
		//music
		if( menuSound) {
			menuSound.GetComponent <AudioSource> ().Play ();
		}
		if (RaceManager.instance._raceState == RaceManager.RaceState.Paused)
		{
			PauseResume ();
		}
		if (fadeOnExit && screenFade) {
			// Scene 1 is the destination with or without the fade.
			StartCoroutine (ScreenFadeIn (fadeSpeed * 2, true, 1));   		
		} else {
			SceneManager.LoadScene (1);
		}
	}

	//--------------Module for Rate Us---------------------
	public void rateUsPopUp(){	
		// RateUs works as a counter. A value of 0 becomes 1 with no prompt, 1 shows the prompt, 2
		// and 3 count down by one per win, and 4 or more stops the prompt for good. Choosing Later
		// sets it to 3, so the prompt returns on the third first-place finish after that.
		if (PlayerPrefs.GetInt ("RateUs") < 4) {
			if (PlayerPrefs.GetInt ("RateUs") == 0) {
				PlayerPrefs.SetInt ("RateUs", PlayerPrefs.GetInt ("RateUs") + 1);
			} else if (PlayerPrefs.GetInt ("RateUs") == 1) {	
				rateUsScreen.SetActive (true);
			} else {
				PlayerPrefs.SetInt ("RateUs", PlayerPrefs.GetInt ("RateUs") - 1);		
			}
		}		
	}

	public void OnClickRateUS () {
		buttonClick.Play ();
		// A value of 4 marks the rating as done, so rateUsPopUp never shows the prompt again.
		PlayerPrefs.SetInt ("RateUs", 4);
		Application.OpenURL ("market://details?id="+"com.example.carracing");
	}

	public void onClickRateUsYes(){
		buttonClick.Play ();
		rateUsScreen.SetActive (false);		
		PlayerPrefs.SetInt ("RateUs", 4);
		Application.OpenURL ("market://details?id="+"com.example.carracing");
	}

	public void onClickRateUsLater(){
		buttonClick.Play ();
		PlayerPrefs.SetInt ("RateUs", 3);
		rateUsScreen.SetActive (false);
	}

	//-------------------Module for Rewarded video Interstitial-------------------------
	public void onClickRewardedVideo()
	{
		// Availability is refreshed before it is read.
		AdsManagerKG.CheckRewardedVideoInterstitialAvailablity ();
		Time.timeScale = 1;
		if (AdsManagerKG.rewardedVideoAvailability) {
			AdsManagerKG.ShowRewardedVideoInterstitial ();
		} else {
			// When no video is ready, the reward panel is reused to show a message: the first
			// child's two children hold the title and the body text.
			reward.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = "Oopsss!";
			reward.transform.GetChild (0).GetChild (1).GetComponent<Text> ().text = "No Offers Currently Available";
			reward.SetActive (true);
		}

	}

	public void CloseReward()
	{
		// Nothing in this class shows the three rewarded-video buttons again after the panel is
		// closed.
		reward.SetActive (false);
		rewardedVideoButton.SetActive (false);
		rewardedVideoButton1.SetActive (false);
		rewardedVideoButton2.SetActive (false);
	}

	private void RewardedVideoStatus(bool completed)
	{
		// A completed video adds 2 gems to the stored total and reuses the reward panel for the
		// message; an unfinished one changes nothing.
		if (completed) {
			PlayerPrefs.SetInt ("Gems", PlayerPrefs.GetInt ("Gems") + 2);
			reward.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = "Congrats!";
			reward.transform.GetChild (0).GetChild (1).GetComponent<Text> ().text = "You Have Successfully Earned 2 Gems";
			reward.SetActive (true);
		} else {
		}
	}
}

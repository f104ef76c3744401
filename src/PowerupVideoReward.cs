/*
 * Gates a rewarded video behind a cooldown. Start works out the remaining wait from the cooldown
 * timer's saved date, and Update counts it down and shows the reward button at zero. ShowAd plays
 * the video. HandleAdResult grants one meat lure on a finished view, and a finished or skipped
 * view saves a new date and restarts the full wait.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class PowerupVideoReward : MonoBehaviour {

	public GameObject adScreen;
	public Text meatAmountTxt;
	public GameObject rewardPanel;

	public float maxNewAdGetTime;
	public float remainingTime;

	public CooldownTimeManager cooldownTimer;
	public bool timerRun;
	public GameObject videoRewardButton;   //  getFreeMeatLure button
	public SpecialAttackManager specialAttackManager;   // holds the in-game meat lure count and button

	private void Awake()
	{
		if (Advertisement.isSupported)
		{
			if(!Advertisement.isInitialized)
			{
				Advertisement.Initialize ("YOUR_GAME_ID", true);
			}
		}
	}


	void Start () {

		if (!PlayerPrefs.HasKey (cooldownTimer.saveLocation))
			cooldownTimer.SaveDate ();

		// Example: a max of 300 with CheckDate returning 120 leaves 180 seconds; a returned value
		// above the max gives a negative result and the button shows at once.
		remainingTime = maxNewAdGetTime;
		remainingTime -= cooldownTimer.CheckDate ();


	}


	void Update () {


		// Counting stops once the value drops below zero, so it stays put while the button is up.
		if (remainingTime >= 0)
			remainingTime -= Time.deltaTime;

		if (remainingTime <= 0)
			videoRewardButton.SetActive(true);
		else
			videoRewardButton.SetActive(false);


		if (Advertisement .isShowing)
		{
			adScreen.SetActive (true);
		} else {
			adScreen.SetActive (false);


		}
	}

	public void ShowAd()
	{
		if (GameManager._instance.gameState != GameManager.GameState.Waiting) {

			ShowOptions adsOptions = new ShowOptions {
				resultCallback = HandleAdResult
			};

			Advertisement.Show ("rewardedVideo", adsOptions);

		}


	}

	void  HandleAdResult(ShowResult resultAd)
	{
		bool resetAdCounter = false;

		switch (resultAd) {

		case ShowResult.Finished:

			// The count is stored under powerup entry 0's name plus "_AMOUNT", the same key the
			// shop reads, and defaults to that entry's alreadyGiven.
			int meatlureAmount = PlayerPrefs.GetInt (string.Format ("{0}_AMOUNT", Configurations.Instance.specialPowerups [0].name), Configurations.Instance.specialPowerups [0].alreadyGiven);

			meatlureAmount++;
			PlayerPrefs.SetInt (string.Format ("{0}_AMOUNT", Configurations.Instance.specialPowerups [0].name), meatlureAmount);
			meatAmountTxt.text = meatlureAmount.ToString ();
			specialAttackManager.foodAttackAmount = meatlureAmount;
			specialAttackManager.foodAttackAmountTxt.text = meatlureAmount.ToString ();
			specialAttackManager.foodAttackButton.interactable = true;
			rewardPanel.SetActive (true);

			resetAdCounter = true;

			break;

		case ShowResult.Skipped:

			Debug.Log ("You skipped");
			resetAdCounter = true;

			break;

		case ShowResult.Failed:

			Debug.Log ("no ad to show");
			// A failed show keeps the old date and time, so the button stays up for another try.
			resetAdCounter = false;

			break;

		}

		if(resetAdCounter == true)
		{
			cooldownTimer.SaveDate ();
			remainingTime = maxNewAdGetTime;
		}
	}

	public void CloseAdReward()
	{
		GameManager._instance.gameState = GameManager.GameState.Running;
		Time.timeScale = 1;
		rewardPanel.SetActive (false);
	}
}

/*
 * Runs the menu, fail and second-chance screens and the in-game score display, and routes ad calls
 * through an Ads instance. Start fetches ads, shows a banner a second later and registers a
 * rewarded-video listener. A finished video hides the fail panels, resets the ball and runs a
 * 3-2-1 countdown into GameStartForSecondChance; an unfinished one falls through to NoThanks.
 * StartSecondChance starts a five-second offer that Update drains, and when it runs out the normal
 * fail panel replaces the offer.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuManager : MonoBehaviour {

	public GameManager gameManScr;
	float secondChanceTimer;
	float secondChanceDuration=5f;
	public bool secondChance;


	public GameObject menuObj;
	public GameObject gameObj;
	public GameObject failPanelObj;
	public GameObject secondChancePanel;
	public GameObject gamePointsPanel;
	public GameObject failPointsPanel;
	public GameObject restartTouchPanel;
	public GameObject gameNameText;

	public Text bestPointTextMenu;
	public Text bestPointTextLarge;
	public Text bestPointTextGame;
	public Text bestPointTextFail;
	public Text pointTextGame;
	public Text pointTextFail;
	public Button secondChanceButton;
	public Image secondChanceCounter;
	public Text playText;
	public Text noThanksText;
	public Image playFinger;
	public Image menuBackImage;
	public Text readyForStartText;
	public Image touchArea;

	public GameObject increaseText;
	public GameObject perfectText;
	public RectTransform increaseTextRef;
	public RectTransform perfectTextRef;

	/// <summary>
	/// A checked interstitial waits 50 s after the start and 80 s after the last one.
	/// </summary>
	Ads AdsManager = new Ads(50d, 80d);


	void Awake () {
		// Looks the manager up by object name, so the scene needs an object called GameManager
		// that carries that component.
		gameManScr = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		failPanelObj.SetActive (true);
	
		// Starts the Heyzap SDK in Awake so it is running before Start fetches and shows ads.
		Heyzap.HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", 0);
	
	}




	void Start(){
		
		AdsManager.FetchAds ();
		// Invoke finds ShowBanner by its name string, so the string must be changed too if the
		// method is renamed.
		Invoke ("ShowBanner",1f);

		// A near-instant tween sets the ball fully opaque.
		LeanTween.alpha(gameManScr.ball,1f,0.01f);

		Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate( string adState, string adTag )
		{
			// The listener compares the reported state string. On completion, setting the rewarded
			// flag to true marks the second chance as spent, and clearing secondChance stops the
			// countdown in Update.
			if (adState.Equals( "incentivized_result_complete" ) )
			{
				failPanelObj.SetActive (false);
				gameManScr.script_LevelManager.LevelFail_SecondChance_panel.SetActive(false);
				gameManScr.script_LevelManager.LevelFail_panel.SetActive(false);
				AdsManager.SetRewardedControl(true);
				secondChance=false;
				gameManScr.ballActivitiesScr.SecondChance_Level_End_StateForBall();
				SecondChance_ReadyForStart ();

			}
			if( adState.Equals( "incentivized_result_incomplete" ) )
			{
				NoThanks ();

			}
		};

		// Set the listener for rewarded video ad results.
		Heyzap.HZIncentivizedAd.SetDisplayListener( listener );
	}

	void ShowBanner(){
		AdsManager.ShowBanner();
		Camera.main.transform.position = gameManScr.ballActivitiesScr.cameraFirstPos;


	}


	public void PlayButton(){
	
		failPanelObj.SetActive (false);
		gameManScr.GameStart ();
		// Resets the rewarded flag that the finished-video handler sets to true, so a new run
		// starts with it cleared.
		AdsManager.SetRewardedControl (false);

	}


	public void ShowInterstitialWithoutChecking(){
		AdsManager.ShowInterstitialWithoutChecking ();

	}

	public void SecondChance(){
		AdsManager.ShowRewarded ();


	}


	public void SecondChance_ReadyForStart(){
		readyForStartText.gameObject.SetActive (true);
		readyForStartText.text="3";
			// LeanTween.move to the object's own position serves only as a timer. The sequence
			// runs "3" at 0 s, a pop and "2" near 0.9 s, "1" with the touch area near 1.7 s, and
			// at about 2.4 s the game resumes and the text is hidden.
			LeanTween.move (gameObject, transform.position, 0.0001f).setDelay (0.8f).setOnComplete (()=>{
				LeanTween.scale (readyForStartText.GetComponent<RectTransform> (), new Vector3 (1.3f, 1.3f, 1.3f), 0.1f).setOnComplete (()=>{
					readyForStartText.text="2";
					LeanTween.scale (readyForStartText.GetComponent<RectTransform> (), new Vector3 (1f, 1f, 1f), 0.1f).setDelay(0.1f);
				});
				LeanTween.move (gameObject, transform.position, 0.0001f).setDelay (0.8f).setOnComplete (()=>{
					LeanTween.scale (readyForStartText.GetComponent<RectTransform> (), new Vector3 (1.3f, 1.3f, 1.3f), 0.1f).setOnComplete (()=>{
						readyForStartText.text="1";
						touchArea.gameObject.SetActive (true);
						LeanTween.scale (readyForStartText.GetComponent<RectTransform> (), new Vector3 (1f, 1f, 1f), 0.1f).setDelay(0.15f);
					});
					LeanTween.move (gameObject, transform.position, 0.0001f).setDelay (0.8f).setOnComplete (()=>{
						gameManScr.GameStartForSecondChance();
						readyForStartText.gameObject.SetActive (false);
					});



				});


			});



	}


	public bool SecondChanceControl(){
		return AdsManager.GetRewardedControl ();
	}

	public bool CheckConnection(){
		return AdsManager.CheckConnection ();
	}

	public void SetRewardedControl(bool r){
		AdsManager.SetRewardedControl (r);
	}

	public void NoThanks(){
		secondChance=false;
		gameManScr.script_LevelManager.LevelFail_SecondChance_panel.SetActive(false);
		// Swaps the offer for the normal fail panel, then takes the checked interstitial path,
		// unlike ShowInterstitialWithoutChecking.
		gameManScr.script_LevelManager.LevelFail_Normal_panel.SetActive (true);
		gamePointsPanel.SetActive(true);
		noThanksText.gameObject.SetActive (false);
		ShowIntersitial ();
			}


	public void ShowIntersitial(){
		AdsManager.ShowIntersitial ();

	}
	void Update(){

		// Score texts are refreshed every frame, while the countdown only ticks when secondChance
		// is true.
		SetTexts ();
	
		if (secondChance) {
			SecondChanceCounter ();
		}

	}

	void SetTexts(){
		bestPointTextMenu.text = "best: " + gameManScr.GetBestPoint ().ToString ();
		bestPointTextFail.text = "best: " + gameManScr.GetBestPoint ().ToString ();
		pointTextGame.text = gameManScr.GetPoint ().ToString ();
	}

	public void StartSecondChance(){
		// The panel image stops taking raycasts until SetVisibleNoThanks turns them back on one
		// second later, together with the No Thanks text.
		secondChancePanel.GetComponent<Image> ().raycastTarget = false;
		secondChance = true;
		secondChanceTimer = secondChanceDuration;
		secondChancePanel.SetActive (true);
		Invoke ("SetVisibleNoThanks", 1f);



	}

	void SecondChanceCounter(){
		// Drains the 5 s timer, so with 2.5 s left the ring shows 0.5. Reaching zero does the same
		// panel swap as NoThanks but shows no interstitial.
		if (secondChanceTimer > 0) {
			secondChanceTimer-=Time.deltaTime;
			secondChanceCounter.fillAmount = secondChanceTimer / secondChanceDuration;
			if (secondChanceTimer <= 0) {
				secondChance=false;
				gameManScr.script_LevelManager.LevelFail_SecondChance_panel.SetActive(false);
				gameManScr.script_LevelManager.LevelFail_Normal_panel.SetActive (true);
				gamePointsPanel.SetActive(true);
			}
		}


	}

	void SetVisibleNoThanks(){
		noThanksText.gameObject.SetActive(true);
		secondChancePanel.GetComponent<Image> ().raycastTarget = true;
	}



	/// <summary>
	/// Pops the score text, then spawns a "+value" label that rises 170 units in 0.3 s, fades over
	/// 0.3 s after a 0.1 s wait and is destroyed. value is compared as a string: "1" gets only this
	/// label, "2" to "5" also get a word label, and any other value gets the second label with the
	/// prefab's own text.
	/// </summary>
	public void StartPointEffectAnim(string value,GameObject g){

		LeanTween.scale (pointTextGame.GetComponent<RectTransform> (), new Vector3 (1.35f, 1.35f, 1.35f), 0.1f).setOnComplete (()=>{
			LeanTween.scale (pointTextGame.GetComponent<RectTransform> (), new Vector3 (1f, 1f, 1f), 0.1f).setDelay(0.15f);
		});
		GameObject incText1 = Instantiate (increaseText, increaseTextRef.position, transform.rotation);
		incText1.transform.SetParent (gamePointsPanel.transform);
		incText1.transform.localScale = new Vector3 (1f, 1f, 1f);
		incText1.GetComponent<Text> ().text = "+" + value;
		LeanTween.moveY (incText1.GetComponent<RectTransform> (), incText1.GetComponent<RectTransform> ().localPosition.y + 170f, 0.3f).setEase(LeanTweenType.easeInQuad).setOnComplete (()=>{
			LeanTween.alphaText (incText1.GetComponent<RectTransform> (), 0f, 0.3f).setDelay (0.1f).setOnComplete (()=>{
				Destroy (incText1);
			});
		});

		if (value != "1") {
			// The word label also comes from the increaseText prefab, placed at perfectTextRef. It
			// fades in over 0.15 s, fades out over 0.15 s after a 0.1 s pause, and is then
			// destroyed.
			GameObject perfText1 = Instantiate (increaseText, perfectTextRef.position, transform.rotation);
			perfText1.transform.SetParent (gamePointsPanel.transform);
			perfText1.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
			if (value == "2") {
				perfText1.GetComponent<Text> ().text = "COOL!";
			} else if (value == "3") {
				perfText1.GetComponent<Text> ().text = "GOOD!";
			}else if (value == "4") {
				perfText1.GetComponent<Text> ().text = "GREAT!";
			}else if (value == "5") {
				perfText1.GetComponent<Text> ().text = "PERFECT!";
			}
			
			LeanTween.alphaText (perfText1.GetComponent<RectTransform> (), 1f, 0.15f).setEase(LeanTweenType.easeInQuad).setOnComplete (()=>{
			
				
			LeanTween.alphaText (perfText1.GetComponent<RectTransform> (), 0f, 0.15f).setDelay (0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete (()=>{
					Destroy (perfText1);
				});
			});
		}

	}

}

/*
 * Drives the game's menu screens from one MonoBehaviour. Button handlers call showScreen, which
 * hides the previously shown panel, activates the requested one and replays its entrance tweens.
 * At the same time they tell mMenu, mGame and mAudioManager which state to enter. Start hides all
 * ten screens and runs the splash, which moves on to the main menu on timers. Update routes the
 * Escape key through navigateBack to each screen's exit handler. Premium state lives in mData and
 * decides the mode buttons and the banner. Purchases arrive as IAPurchasing events that either
 * re-enable the buy buttons or call ActivatePremium.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Game modes passed to mGame.modeSelected. END is matched by none of the mode branches below, so
/// it gets no music change and an empty mode name when sharing.
/// </summary>
public enum E_GameModes { Classic, Hardest , Shapes , Hundred, END };

/// <summary>
/// Owns screen navigation: exactly one panel is tracked as current, and the mode, sharing, premium
/// and mail handlers wired to the UI all route through it.
/// </summary>
public class GUIManager : MonoBehaviour
{
	public Game mGame;
	public Menu mMenu;
	public Data mData;
	public AudioManager mAudioManager;
	public Tutorial mTutorial;

	/// <summary>
	/// Set to false in Awake and not otherwise touched in this class.
	/// </summary>
	bool mScoresFetched;

	/// <summary>
	/// The single panel currently shown. It is null until the first showScreen call; navigateBack
	/// and premium() branch on which panel it is.
	/// </summary>
	dfPanel mCurrentScreen;

	//PREMIUM BANNER
	public dfPanel mPremiumBanner;
	
	//MAIN MENU
	public dfPanel mMainMenuScreen;
	/// <summary>
	/// Each mode has two main-menu buttons: a premium one and an IAP one. mainMenu and
	/// ActivatePremium enable exactly one of each pair, depending on mData.isPremium().
	/// </summary>
	public dfButton mMMHardestIAPBtn;
	public dfButton mMMHardestBtn;
	public dfButton mMMShapesIAPBtn;
	public dfButton mMMShapesBtn;
	public dfButton mMMHundredIAPBtn;
	public dfButton mMMHundredBtn;
	public dfButton mMMSoonIAPBtn;
	public dfButton mMMSoonBtn;
	public dfTweenGroup mMMSettingsTween;
	public dfButton mMMSettings;
	public dfTweenGroup mMMCreditsTween;
	public dfButton mMMCredits;
	public dfTweenGroup mMMLBTween;
	public dfButton mMMLB;
	
	//GAME OVER
	public  dfPanel mGameScreen;
	public  dfPanel mPauseScreen;
	public  dfPanel mGameOverScreen;
	public dfSprite mGOShareFB;
	public dfSprite mGOShareTW;
	public dfTweenGroup mGOBarTween; //Bar
	public dfTweenGroup mGOLblTween; //label
	public dfTweenGroup mGORestartTween; //Restart
	public dfButton mGORestart;
	
	//SETTINGS
	public dfPanel mSettingsScreen;
	//ON OFF
	public dfSprite mMusicOn;
	public dfSprite mMusicOff;
	public dfSprite mTutorOn;
	public dfSprite mTutorOff;
	public dfTweenGroup mSRateTween; //rate
	public dfSprite mSRate;
	public dfTweenGroup mSMailTween; //mail
	public dfSprite mSMail;
	public dfTweenGroup mSShareTween; //share		
	public dfSprite mSShare;
	public dfTweenGroup mSTWTween; //tw
	public dfSprite mSTW;
	public dfTweenGroup mSAudioOnTween; //music ON
	public dfSprite mSAudioOn;
	public dfTweenGroup mSAudioOffTween; //music OFF
	public dfSprite mSAudioOff;
	public dfTweenGroup mSTutorOnTween; //tutorial on
	public dfSprite mSTutorOn;
	public dfTweenGroup mSTutorOffTween; //tutorial off
	public dfSprite mSTutorOff;
	public dfTweenGroup mPauseBarTween; //bar
	public dfTweenGroup mPauseLblTween; //label
	public dfTweenGroup mPContinueTween; //continue	
	public dfButton mPContinue;
	public dfTweenGroup mPRestartTween; //restart	
	public dfButton mPRestart;

	//PREMIUM
	dfPanel mPrePremiumScreen;
	public dfPanel mPremiumScreen;
	public dfButton mBuyPremiumBtn;
	/// <summary>
	/// Text restored on the buy button after a failed or cancelled purchase. It starts as "GET
	/// PREMIUM" and becomes "GET FOR &lt;price&gt;" once the product list arrives.
	/// </summary>
	string mBuyPremiumDefaultText;
    public dfButton mRestorePurchaseBtn;
	public dfPanel mGameOverPremiumInfo;
	public dfLabel mGameOverPremiumInfoLabel;
	public dfTweenGroup mPRBarTween;
	public dfTweenGroup mPRLblTween;
	//TUTORIAL
	public	dfPanel mTutorialScreen;
	public dfPanel mTBlackBcg;
	public dfRichTextLabel mTDescLbl;
	public dfTweenGroup mTBarTween;
	public dfTweenGroup mTLblTween;

	//OTHERS
	public dfPanel mCreditsScreen;
	public dfPanel mSplashScreen;
	public dfTweenFloat mSPLblTween;
	public dfTweenFloat mSPPresentsLblTween;
	public dfPanel mMailScreen;
	public dfTextbox mMailTextBox;
	public dfLabel mEnterMailLbl;
	
	//GENERAL
	public string mBestScoreStr;
	/// <summary>
	/// Final score text used in the Facebook and Twitter share messages.
	/// </summary>
	public string mFinalScoreStr;
	public string mModeTitleStr;
	public TextAsset mShareImage;
	public BatchManager mBatch;
	public PlayGamesService mPlayGamesService;
	/// <summary>
	/// Cleared when a share coroutine starts and set by OnApplicationPause, so the coroutine can
	/// tell whether the native share opened another app.
	/// </summary>
	private bool mLeftApp;
	public IAPurchasing mIAPurchasing;
	
	void Awake()
	{
		mCurrentScreen = null;
		// Default label until OnProductListReceived replaces it with the store price.
		mBuyPremiumDefaultText = "GET PREMIUM";
		mScoresFetched = false;
	}

	void Start()
	{
		// The handler is attached before Init, so a product list reported as soon as Init runs
		// still reaches OnProductListReceived.
		mIAPurchasing.GetProductListEvent += OnProductListReceived;
		mIAPurchasing.Init(mData.isPremium());
		mBatch.Init(this);
		mPlayGamesService.Init();
		// Every screen starts hidden and inactive, so the first showScreen call, made by splash
		// below, leaves only the splash visible.
		foreach (dfPanel screen in new dfPanel[]{ mMainMenuScreen, mGameScreen, mPauseScreen, mGameOverScreen, mSettingsScreen, mPremiumScreen, mTutorialScreen, mCreditsScreen, mSplashScreen, mMailScreen })
			initScreen(screen);
		splash();
	}
	
	//BACK BUTTON
	void Update()
	{
        // In Unity on Android the system back button arrives as KeyCode.Escape. On the main menu
        // it quits the app; anywhere else it goes one step back.
        if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (mCurrentScreen == mMainMenuScreen)
			{
				Application.Quit();
			}
			else
			{
				navigateBack();
			}
		}
	}
	
	/// <summary>
	/// Maps the current screen to the handler its own back or close button uses, so back behaves
	/// the same as the on-screen control. The main menu is handled by Update, and any other panel
	/// falls through doing nothing.
	/// </summary>
	void navigateBack()
	{
		if (mCurrentScreen != null)
		{
			if (mCurrentScreen == mGameScreen)
			{
				pauseGame();
			}
			else if (mCurrentScreen == mPauseScreen)
			{
				continueGame();
			}		
			else if (mCurrentScreen == mGameOverScreen)
			{
				quitGameOver();
			}
			else if (mCurrentScreen == mSettingsScreen)
			{
				quitSettings();
			}
			else if (mCurrentScreen == mPremiumScreen)
			{
				quitPremium();
			}
			else if (mCurrentScreen == mCreditsScreen)
			{
				quitCredits();
			}
			else if (mCurrentScreen == mTutorialScreen)
			{
				quitTutorial();
			}
			else if (mCurrentScreen == mSplashScreen)
			{
				mainMenuAfterSplash();
			}
			else if (mCurrentScreen == mMailScreen)
			{
				quitMail();
			}		
		}
		else
		{
			Debug.LogError("GUIManager.navigateBack: Navigating back with null screen!");
		}
	}
	
	//BUY Premium
	public void buyPremium()
	{
		GA.API.Design.NewEvent("Premium:Buy");
		// The button is disabled and relabelled while the purchase runs; every failure path below
		// restores state, interactivity and the saved text so the user can try again.
		mBuyPremiumBtn.State = dfButton.ButtonState.Disabled;
        mBuyPremiumBtn.IsInteractive = false;
		// Saves the current label, which may already show the price, before it is replaced with
		// "processing...".
		mBuyPremiumDefaultText = mBuyPremiumBtn.Text;
        mBuyPremiumBtn.Text = "processing...";
        
		Debug.Log("buyPremium");
		mAudioManager.ClickSound();
		if (mIAPurchasing.CanMakePayments())
		{
			// If the product details never arrived, no purchase is attempted. The list is
			// requested again, and OnProductListReceived will update the label when it comes.
			if (mIAPurchasing.receivedPremiumProduct)
			{
				mIAPurchasing.PurchaseNonconsumable(IAPurchasing.Products.Premium);
			}
			else
			{			
				EtceteraAndroid.showAlert("Oops", "Internet connection error, please try again.", "Dismiss");
				mIAPurchasing.UpdateProductList();
				mBuyPremiumBtn.State = dfButton.ButtonState.Default;
                mBuyPremiumBtn.IsInteractive = true;
				mBuyPremiumBtn.Text = mBuyPremiumDefaultText;
				
			}
		}
		else
		{
			EtceteraAndroid.showAlert("Oops", "Play Store error, please try again.", "Dismiss");
			mBuyPremiumBtn.State = dfButton.ButtonState.Default;
            mBuyPremiumBtn.IsInteractive = true;
            mBuyPremiumBtn.Text = mBuyPremiumDefaultText;
		}
	}

	/// <summary>
	/// Subscribed in OnEnable. A non-null product means a completed purchase; for Premium this
	/// unlocks the modes. A null product re-enables both the buy and the restore buttons and puts
	/// the saved label back.
	/// </summary>
	void OnPurchase(IAPurchasing.Products? product, string error)
	{
		if (product != null)
		{
			switch ((IAPurchasing.Products)product)
			{
				case IAPurchasing.Products.Premium:
					ActivatePremium();
					break;
			}
			
		}
		else
		{
			mBuyPremiumBtn.State = dfButton.ButtonState.Default;
            mRestorePurchaseBtn.State = dfButton.ButtonState.Default;
            mBuyPremiumBtn.IsInteractive = true;
            mRestorePurchaseBtn.IsInteractive = true;
            mBuyPremiumBtn.Text = mBuyPremiumDefaultText;
		}
	}

	void OnProductListReceived(bool success)
	{
		// Both conditions are needed because success alone does not guarantee the premium product
		// was in the list. For example, a price of "0.99" gives the label "GET FOR 0.99", which
		// premium() and the failure paths later restore.
		if (success && mIAPurchasing.receivedPremiumProduct)
		{
			var product = mIAPurchasing.GetProduct(IAPurchasing.Products.Premium);
			mBuyPremiumDefaultText = "GET FOR " + product.price;
			mBuyPremiumBtn.Text = mBuyPremiumDefaultText;
		}
	}
	
	
	
	//QUIT SETTINGS
	public void quitSettings()
	{
		showScreen(mMainMenuScreen);
		mMenu.MainMenu();
		mAudioManager.ClickSound();
	}

	//AUDIO ENABLED/DISABLED
	public void audioChanged()
	{
		// Flips the stored flag first, then drives the sprite pair, the audio manager and the
		// analytics value (1 on, 0 off) from the new value.
		mData.setMusic(!mData.isMusicOn());
		
		if (mData.isMusicOn())
		{
			mMusicOn.enabled = true;
			mMusicOff.enabled = false;
		}
		else
		{
			mMusicOn.enabled = false;
			mMusicOff.enabled = true;
		}
		
		mAudioManager.SetAudioEnabled(mData.isMusicOn());
		mAudioManager.ClickSound();
		mAudioManager.PlayMenuMusic();

		if (mData.isMusicOn())
		{
			GA.API.Design.NewEvent("Settings:AudioChanged", 1);
		}
		else
		{
			GA.API.Design.NewEvent("Settings:AudioChanged", 0);
		}
	}
	
	//TUTORIAL ON/OFF
	public void tutorialChanged()
	{
		// The classic flag alone decides the toggle, and the shapes flag is always written to the
		// same value, so the two tutorials switch together.
		if (mData.isClassicTutorial())
		{
			mData.setClassicTutorial(false);
			mData.setShapesTutorial(false);
		}
		else
		{
			mData.setClassicTutorial(true);
			mData.setShapesTutorial(true);
		}
		
		if (mData.isClassicTutorial())
		{
			mTutorOn.enabled = true;
			mTutorOff.enabled = false;
		}
		else
		{
			mTutorOn.enabled = false;
			mTutorOff.enabled = true;
		}
		
		mAudioManager.ClickSound();

		if (mData.isClassicTutorial())
		{
			GA.API.Design.NewEvent("Settings:TutorialChanged", 1);
		}
		else
		{
			GA.API.Design.NewEvent("Settings:TutorialChanged", 0);
		}
	}

	public void rate()
	{
		GA.API.Design.NewEvent("Settings:Rate");
		EtceteraAndroid.openReviewPageInPlayStore(false);
		mAudioManager.ClickSound();
	}
	
	public void mail()
	{
		GA.API.Design.NewEvent("Settings:Mail");
		mAudioManager.ClickSound();
		// Appended to the mail body so feedback carries the device model and operating system.
		string extra = "*** " + SystemInfo.deviceModel + " | " + SystemInfo.operatingSystem + " ***";
		EtceteraAndroid.showEmailComposer("info@lukaskorba.com", "Qubies feedback", extra, false);
	}

	public void shareGame()
	{
		mAudioManager.ClickSound();
		GA.API.Design.NewEvent("Settings:Share");
		string share = "Qubies is a match-3 game upside down available for free in the #PlayStore - game-site.example via @ExampleGame #AndroidGames";
        ShareAndroidMessage(share);
	}

    /// <summary>
    /// Builds an Android ACTION_SEND intent carrying the message as plain-text EXTRA_TEXT and
    /// starts it from Unity's current activity, letting the system offer the apps able to receive
    /// text.
    /// </summary>
    public void ShareAndroidMessage(string message)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<AndroidJavaObject>("EXTRA_TEXT"), message);
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
	
	//TWITTER
	public void twitter()
	{
		GA.API.Design.NewEvent("Settings:Twitter");
		Application.OpenURL ("https://twitter.com/ExampleGame");
		mAudioManager.ClickSound();
	}
	
	//SPLASH SCREEN
	public void mainMenuAfterSplash()
	{
		// Both splash steps check that the splash is still current, so a timer firing after back
		// was pressed, or after the menu was already reached, does nothing.
		if (mCurrentScreen != mSplashScreen)
		{
			return;
		}

		mAudioManager.PlayMenuMusic();
		mainMenu();
	}
	
	/// <summary>
	/// Runs 2 s after splash() via Invoke. It starts the menu transition and replays both splash
	/// label tweens, then schedules mainMenuAfterSplash 0.4 s later, so the menu appears about 2.4
	/// s after start unless back is pressed first.
	/// </summary>
	public void mainMenuAfterSplash2()
	{
		if (mCurrentScreen != mSplashScreen)
		{
			return;
		}

		mMenu.SplashToMain ();

        mSPLblTween.Reset();
        mSPLblTween.Play();
        mSPPresentsLblTween.Reset();
        mSPPresentsLblTween.Play();    

		Invoke("mainMenuAfterSplash", 0.4f);
	}
	
	//MAIN MENU
	public void mainMenu()
	{
		mGame.Pause(true,true);
		showScreen(mMainMenuScreen);

		bool premiumActive = mData.isPremium();

		// Exactly one button of each mode pair is enabled: the playable one for premium users and
		// the IAP one otherwise.
		mMMHardestBtn.enabled = premiumActive;
		mMMShapesBtn.enabled = premiumActive;
		mMMSoonBtn.enabled = premiumActive;
		mMMHardestIAPBtn.enabled = !premiumActive;
		mMMShapesIAPBtn.enabled = !premiumActive;
		mMMSoonIAPBtn.enabled = !premiumActive;

		mMenu.MainMenu();		
		// Clears the menu's background animation counter each time the main menu is entered.
		mMenu.mBcgAnimTicksLeft = 0;
		showPremium (true);
	}
	
	//PLAY
	public void classicModePlay()
	{
		GA.API.Design.NewEvent("MainMenu:ClassicPlay");
		mMenu.Hide ();
		showScreen(mGameScreen);
		mGame.modeSelected(E_GameModes.Classic);
		showPremium (false);
		mAudioManager.ClickSound ();
	}
	
	public void hardestModePlay()
	{
		GA.API.Design.NewEvent("MainMenu:SprintPlay");
		// Without premium this opens the premium screen from the main menu and returns early, so
		// no click sound is played here. The same pattern holds for shapes and hundred.
		if (!mData.isPremium())
		{
			premium();
			return;
		}
		else
		{
			mMenu.Hide ();
			showScreen(mGameScreen);
			mGame.modeSelected(E_GameModes.Hardest);
			showPremium (false);
		}
		mAudioManager.ClickSound ();
	}
	
	public void shapesModePlay()
	{
		GA.API.Design.NewEvent("MainMenu:RowsPlay");
		if (!mData.isPremium())
		{
			premium();
			return;
		}
		else
		{
			mMenu.Hide ();
			showScreen(mGameScreen);
			mGame.modeSelected(E_GameModes.Shapes);
			showPremium (false);
		}
		mAudioManager.ClickSound ();
	}
	
	public void hundredModePlay()
	{
		GA.API.Design.NewEvent("MainMenu:HundredPlay");
		if (!mData.isPremium())
		{
			premium();
			return;
		}
		else
		{
			mMenu.Hide ();
			showScreen(mGameScreen);
			mGame.modeSelected(E_GameModes.Hundred);
			showPremium (false);
		}
		mAudioManager.ClickSound ();
	}
	
	
	/// <summary>
	/// Only acts for non-premium users; with premium active the handler does nothing.
	/// </summary>
	public void soon()
	{

		if (!mData.isPremium())
		{
			premium();
			mAudioManager.ClickSound ();
		}
	}
	
	public void showLeaderboards()
	{		
		GA.API.Design.NewEvent("MainMenu:ToLeaderboards");
		mPlayGamesService.ShowLeaderboards();
		
		mAudioManager.ClickSound();
	}
	
	//CREDITS
	public void showCredits()
	{
		GA.API.Design.NewEvent("MainMenu:ToCredits");
		showScreen(mCreditsScreen);
		mMenu.Credits();
		showPremium(true);
		mAudioManager.ClickSound();
	}
	
	
	//SETTINGS
	public void showSettings()
	{
		GA.API.Design.NewEvent("MainMenu:ToSettings");
		if (mData.isMusicOn())
		{
			mMusicOn.enabled = true;
			mMusicOff.enabled = false;
		}
		else
		{
			mMusicOn.enabled = false;
			mMusicOff.enabled = true;
		}

		if (mData.isClassicTutorial())
		{
			mTutorOn.enabled = true;
			mTutorOff.enabled = false;
		}
		else
		{
			mTutorOn.enabled = false;
			mTutorOff.enabled = true;
		}
		showScreen(mSettingsScreen);
		mMenu.Settings();
		showPremium(true);
		mAudioManager.ClickSound();
	}
	
	//MAIL
	public void showMail()
	{
		GA.API.Design.NewEvent("MainMenu:ToMail");
		showScreen(mMailScreen);
		mMenu.MailSend();
		showPremium(true);
		mAudioManager.ClickSound();
		mMailTextBox.Focus();
	}
	
	//PAUSE
	public void pauseGame()
	{
		GA.API.Design.NewEvent("Game:Pause");
		// The analytics event is recorded before this check. Once the game is over, pausing is
		// refused so the game-over screen stays up.
		if(mGame.mGameOver)
		{
			return ;
		}
		mGame.Pause(false,false);
		showScreen(mPauseScreen);
		mMenu.Pause ();
		showPremium (true);

		// The bar starts one screen width to the right and the label one width to the left before
		// both tweens are reset and replayed.
		mPauseBarTween.transform.position = new Vector3(Screen.width, 0, 0);
		mPauseBarTween.Reset();
		mPauseBarTween.Play();
		mPauseLblTween.transform.position = new Vector3(-Screen.width, 0, 0);
		mPauseLblTween.Reset();
		mPauseLblTween.Play();

		mAudioManager.PlayPauseMusic();
		mAudioManager.PauseSound();
	}

	/// <summary>
	/// True only while the plain game screen is current; pause, game-over and other overlays return
	/// false.
	/// </summary>
	public bool isGameScreen()
	{
		if (mCurrentScreen == mGameScreen)
		{
			return true;
		}
		return false;
	}

	//CONTINUE GAME
	public void continueGame()
	{
		GA.API.Design.NewEvent("Pause:Continue");
		mMenu.Hide ();
		showScreen(mGameScreen);
		mGame.Pause(false,false);
		showPremium(false);
		
		// Resumes the music matching the current mode. A mode outside these four leaves the pause
		// music playing.
		if (mGame.mGameMode == E_GameModes.Classic)
		{
			mAudioManager.PlayClassicMusic();
		}
		else if (mGame.mGameMode == E_GameModes.Hardest)
		{
			mAudioManager.PlayHardestMusic();
		}
		else if (mGame.mGameMode == E_GameModes.Shapes)
		{
			mAudioManager.PlayShapesMusic();
		}
		else if (mGame.mGameMode == E_GameModes.Hundred)
		{
			mAudioManager.PlayHundredMusic();
		}
		
		mAudioManager.ClickSound();
	}

	//RESTART GAME
	public void restartGame()
	{
		GA.API.Design.NewEvent("Pause:Restart");
		mMenu.Hide ();
		showScreen(mGameScreen);
		mGame.reset();
		showPremium(false);
		mAudioManager.ClickSound();
	}

	//QUIT GAME
	public void quitGame()
	{
		GA.API.Design.NewEvent("Pause:Quit");
		// Deactivating the game object tree stops the round before the main menu is shown.
		mGame.mGameParent.SetActive (false);
		mMenu.MainMenu();
		showScreen(mMainMenuScreen);
		showPremium(true);
		mAudioManager.ClickSound();
		mAudioManager.PlayMenuMusic();
	}

	
	//GAME OVER
	public void gameOver()
	{
		mGame.Pause(false,false);
		// The premium info panel appears only for non-premium users.
		mGameOverPremiumInfoLabel.Text = "Get premium to submit your score to Play Games leaderboards";
		mGameOverPremiumInfo.enabled = !mData.isPremium();
		
		showScreen(mGameOverScreen);
		mMenu.GameOver();
		showPremium(true);

		mGOBarTween.transform.position = new Vector3(Screen.width, 0, 0);
		mGOBarTween.Reset();
		mGOBarTween.Play();
		mGOLblTween.transform.position = new Vector3(-Screen.width, 0, 0);
		mGOLblTween.Reset();
		mGOLblTween.Play();
		mAudioManager.PlayGameOverMusic();

		// Asks the review helper to show its rating prompt; the library decides from its arguments
		// whether to show it now.
		EtceteraAndroid.askForReview(5, 24, 24, "Rate Qubies", "If you’re having fun, please rate Qubies. A good rating means a lot to me. Thanks, Obdetix", false);
	}
	
	//FACEBOOK
	public void shareFB()
	{
		GA.API.Design.NewEvent("GameOver:ShareFB");
		StartCoroutine(OpenFB());
		mPlayGamesService.UnlockAchievement(PlayGamesService.Achievements.QubiesEvangelist);
		
		mAudioManager.ClickSound();
	}
	
	/// <summary>
	/// Opens the native Facebook share dialog, then waits 3 s. If OnApplicationPause never reported
	/// the app going to the background, it opens the web feed dialog in the browser instead, with
	/// every field URL-escaped.
	/// </summary>
	IEnumerator OpenFB()
	{
		mLeftApp = false;
		string mode = string.Empty;
		// Mode names shown to players differ from enum names: Hardest is shared as "Sprint" and
		// Shapes as "Rows".
		if (mGame.mGameMode == E_GameModes.Classic)
		{
			mode = "Classic";
		}
		else if (mGame.mGameMode == E_GameModes.Hardest)
		{
			mode = "Sprint";
		}
		else if (mGame.mGameMode == E_GameModes.Shapes)
		{
			mode = "Rows";
		}
		else if (mGame.mGameMode == E_GameModes.Hundred)
		{
			mode = "Hundred";
		}
		string shareText = "I just scored " + mFinalScoreStr + " points in Qubies - " + mode + " Mode!";
		var parameters = new Dictionary<string, object>();
		parameters.Add ("link", "http://www.game-site.example/");
		parameters.Add ("name", "I got to " + mFinalScoreStr + " in Qubies!");
		parameters.Add ("picture", "http://i.imgur.com/zgJlgIc.jpg");
		parameters.Add ("caption", "game-site.example");
		parameters.Add ("description", shareText);
		FacebookAndroid.showFacebookShareDialog(parameters);	
		yield return new WaitForSeconds(3.0f);
		if (!mLeftApp)
		{
			Application.OpenURL ("https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&redirect_uri=" + WWW.EscapeURL("http://www.game-site.example") +
		                     "&display=touch&caption=" + WWW.EscapeURL("game-site.example") + "&link=" + WWW.EscapeURL("http://www.game-site.example/") +
		                     "&name=" + WWW.EscapeURL("I got to " + mFinalScoreStr + " in Qubies!") + "&picture=" + WWW.EscapeURL("http://i.imgur.com/zgJlgIc.jpg") + "&description=" + WWW.EscapeURL(shareText));
		}
	}
	
	//TWITTER
	public void shareTW()
	{
		GA.API.Design.NewEvent("GameOver:ShareTW");
		string mode = string.Empty;
		if (mGame.mGameMode == E_GameModes.Classic)
		{
			mode = "Classic";
		}
		else if (mGame.mGameMode == E_GameModes.Hardest)
		{
			mode = "Sprint";
		}
		else if (mGame.mGameMode == E_GameModes.Shapes)
		{
			mode = "Rows";
		}
		else if (mGame.mGameMode == E_GameModes.Hundred)
		{
			mode = "Hundred";
		}
		string twText = "I just scored " + mFinalScoreStr + " in @ExampleGame - " + mode + " Mode! game-site.example";
		StartCoroutine(OpenTwitter(twText));
		mPlayGamesService.UnlockAchievement(PlayGamesService.Achievements.QubiesEvangelist);
		mAudioManager.ClickSound();
	}

	/// <summary>
	/// Tries the Twitter app URL scheme first. After 1 s with no application pause, it opens the
	/// web tweet intent with the escaped text.
	/// </summary>
	IEnumerator OpenTwitter(string text)
	{
		mLeftApp = false;
		Application.OpenURL("twitter:///post?message="+text);
		yield return new WaitForSeconds(1);
		if (!mLeftApp)
		{
			Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text));
		}
	
	}

	/// <summary>
	/// Unity calls this with true when the app loses focus, for example when a share app comes to
	/// the front; the share coroutines read the flag.
	/// </summary>
	void OnApplicationPause(bool inPausing) 
	{
		if (inPausing) 
		{
			mLeftApp = true;
		}
	}
	
	
	//GAME OVER - RESTART
	public void restartGameOver()
	{
		GA.API.Design.NewEvent("GameOver:Restart");
		mMenu.Hide ();
		showScreen(mGameScreen);
		mGame.reset();
		showPremium(false);
		mAudioManager.ClickSound();
	}
	
	//GAME OVER - QUIT
	public void quitGameOver()
	{
		GA.API.Design.NewEvent("GameOver:Quit");
		mGame.mGameParent.SetActive (false);
		mMenu.MainMenu();
		showScreen(mMainMenuScreen);
		showPremium(true);
		mAudioManager.ClickSound();
		mAudioManager.PlayMenuMusic();
	}

	public void quitCredits()
	{
		showScreen(mMainMenuScreen);
		mMenu.MainMenu();		
		mAudioManager.ClickSound();
	}

	//OCTAGON CLICK
	public void octagon()
	{
		GA.API.Design.NewEvent("Credits:OctagonTouched");
		Application.OpenURL ("https://play.google.com/store/apps/details?id=cz.garnezo.octagonfull");
		mAudioManager.ClickSound();
	}
	
	//PREMIUM
	public void premium()
	{
		// Records which screen the premium offer was opened from; the game screen and others fall
		// to the generic event.
		if (mCurrentScreen == mMainMenuScreen)
    	{
			GA.API.Design.NewEvent("Premium:Show:FromMainMenu");
		}
		else if (mCurrentScreen == mPauseScreen)
		{
			GA.API.Design.NewEvent("Premium:Show:FromPause");
		}
		else if (mCurrentScreen == mSettingsScreen)
		{
			GA.API.Design.NewEvent("Premium:Show:FromSettings");
		}
		else if (mCurrentScreen == mCreditsScreen)
		{
			GA.API.Design.NewEvent("Premium:Show:FromCredits");
		}
		else if (mCurrentScreen == mGameOverScreen)
		{
			GA.API.Design.NewEvent("Premium:Show:FromGameOver");
		}
		else
		{
			GA.API.Design.NewEvent("Premium:Show");
		}

		// Must be saved before showScreen replaces mCurrentScreen, because quitPremium returns to
		// it.
		mPrePremiumScreen = mCurrentScreen;
		showScreen(mPremiumScreen);
		
		mMenu.Premium ();

		mBuyPremiumBtn.State = dfButton.ButtonState.Default;
        mRestorePurchaseBtn.State = dfButton.ButtonState.Default;
        mBuyPremiumBtn.IsInteractive = true;
		mRestorePurchaseBtn.IsInteractive = true;
		mBuyPremiumBtn.Text = mBuyPremiumDefaultText;

		// The banner is hidden while the premium screen itself is shown.
		showPremium(false);

		mPRBarTween.transform.position = new Vector3(Screen.width, 0, 0);
		mPRBarTween.Reset();
		mPRBarTween.Play();
		mPRLblTween.transform.position = new Vector3(-Screen.width, 0, 0);
		mPRLblTween.Reset();
		mPRLblTween.Play();

		// Requests product details again if they never arrived, so the price label can update via
		// OnProductListReceived while the screen is open.
		if (!mIAPurchasing.receivedPremiumProduct && mIAPurchasing.CanMakePayments())
		{
			mIAPurchasing.UpdateProductList();
		}

		
	}

	public void quitPremium()
	{
		// Returns to the saved screen and re-runs the matching mMenu state. For a saved screen
		// outside this list, such as the game screen, only the panel is shown.
		showScreen(mPrePremiumScreen);
		if (mPrePremiumScreen == mMainMenuScreen)
		{
			mMenu.MainMenu();
		}
		else if (mPrePremiumScreen == mSettingsScreen)
		{
			mMenu.Settings();
		}
		else if (mPrePremiumScreen == mPauseScreen)
		{
			mMenu.Pause();
		}
		else if (mPrePremiumScreen == mGameOverScreen)
		{
			mMenu.GameOver();
		}
		else if (mPrePremiumScreen == mMailScreen)
		{
			mMenu.MailSend();
		}
		else if (mPrePremiumScreen == mCreditsScreen)
		{
			mMenu.Credits();
		}


		mPrePremiumScreen = null;
		// For a user who just bought premium, showPremium(true) still hides the banner, because it
		// checks mData.isPremium().
		showPremium(true);
		mAudioManager.ClickSound();
	}

	public void restorePremium()
	{
		GA.API.Design.NewEvent("Premium:RestorePurchase");
		// Only starts the restore; any restored purchase is expected to come back through the
		// purchase event handled by OnPurchase.
		mIAPurchasing.RestoreTransactions();
	}
	
	//TUTORIAL
	public void tutorial()
	{
		showScreen(mTutorialScreen);
	}
	
	public void quitTutorial()
	{
		mGame.mGameParent.SetActive (false);
		showScreen(mMainMenuScreen);
		mMenu.MainMenu();
		mAudioManager.ClickSound();
		mAudioManager.PlayMenuMusic();
	}
	
	public void skipTutorial()
	{
		mTutorial.SkipTutorial();
	}
	
	//SPLASH INTRO
	public void splash()
	{
		mGame.Pause(true,true);
		showScreen(mSplashScreen);
		mMenu.Splash();
		showPremium (false);

		
		// Schedules the first splash step by method name; renaming mainMenuAfterSplash2 would
		// break this call silently.
		Invoke("mainMenuAfterSplash2",2.0f);
	}
	
	//MAIL
	public void quitMail()
	{
		mGame.mGameParent.SetActive (false);
		showScreen(mMainMenuScreen);
		mMenu.MainMenu();
		mAudioManager.ClickSound();
	}
	
	public void sendMail()
	{
		bool emailOk = false;
		System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$");
		System.Text.RegularExpressions.Match match = regex.Match(mMailTextBox.Text);
		if (match.Success)
		{
			Debug.Log("DOBRA adresa emailu");
			emailOk = true;
		}
		else
		{
			GA.API.Design.NewEvent("Mail:WrongForm");
			EtceteraAndroid.showAlert("Oops", "The email address is not in the correct form.", "Ok");
		}
		if (emailOk)
		{

			GA.API.Design.NewEvent("Mail:CorrectForm_Send");
			// The address is URL-escaped before being added to the query; the request runs in
			// sendMailRequest.
			string url = "http://www.game-site.example/addr_from_app.php?email=" + WWW.EscapeURL(mMailTextBox.Text) + "&key=YOUR_API_KEY";
			WWW www = new WWW(url);
			StartCoroutine(sendMailRequest(www));
		}
	}

	private IEnumerator sendMailRequest(WWW www)
	{
		// Waits for the request to complete. A null error means success: the field is cleared and
		// the user, if still on the mail screen, returns to the menu. On error the user stays on the
		// mail screen and can retry.
		yield return www;
		if (www.error == null)
		{
			GA.API.Design.NewEvent("Mail:SuccessfullRequest");
			Debug.Log("WWW Ok!: " + www.data);
			EtceteraAndroid.showAlert("Thank you", "Thank you for registering your email.", "Ok");
			mMailTextBox.Text = string.Empty;
			if (mCurrentScreen == mMailScreen)
			{
				quitMail();
			}
		}
		else
		{
			GA.API.Design.NewEvent("Mail:ErrorRequest:"+www.error);
			Debug.Log("WWW Error: "+ www.error);
			EtceteraAndroid.showAlert("Oops", "Something wrong happened. Please try it again.", "Dismiss");
		}
	}

	/// <summary>
	/// Hides the placeholder label as soon as the box has any text and shows it again when the box
	/// is emptied. The handler reads the box itself rather than its arguments.
	/// </summary>
	public void mailTextChanged(dfControl control, string value)
	{
		if (mMailTextBox.Text.Length > 0)
		{
			mEnterMailLbl.IsVisible = false;
		}
		else
		{
			mEnterMailLbl.IsVisible = true;
		}
	}
	
	//PRIVATE FUNCS
	void initScreen(dfPanel screen)
	{
		// Hide alone leaves the object active; deactivating it too means an unshown screen runs no
		// scripts.
		screen.Hide();
		screen.gameObject.SetActive(false);
	}
	
	void showScreen(dfPanel screen)
	{
		// Unity's object-to-bool conversion is false for null or destroyed objects, so the first
		// call, made with no current screen, skips the hide.
		if (mCurrentScreen)
		{
			mCurrentScreen.Hide();
			mCurrentScreen.gameObject.SetActive(false);
		}
		
		mCurrentScreen = screen;
		mCurrentScreen.gameObject.SetActive(true);
		mCurrentScreen.Show();

		// Only these four screens have entrance tweens; the others appear without animation.
		if (mCurrentScreen == mMainMenuScreen)
		{
			tweenMM();
		}
		else if (mCurrentScreen == mPauseScreen)
		{
			tweenP();
		}
		else if (mCurrentScreen == mSettingsScreen)
		{
			tweenS();
		}
		else if (mCurrentScreen == mGameOverScreen)
		{
			tweenGO();
		}
	}

	void showPremium(bool show)
	{
		// The banner is shown only when asked for and the user lacks premium; otherwise it is both
		// hidden and deactivated.
		if (show && !mData.isPremium())
		{
			mPremiumBanner.gameObject.SetActive(true);
			mPremiumBanner.Show();
		}
		else
		{
			mPremiumBanner.Hide();
			mPremiumBanner.gameObject.SetActive(false);
		}
	}

	void tweenMM()
	{
		// Each button is made transparent and shifted 146 units down from its current position
		// before its tween group is reset and replayed.
		mMMSettings.Opacity = 0;
		mMMSettings.Position += new Vector3(0.0f,-146.0f,0.0f);
		mMMSettingsTween.Reset();
		mMMSettingsTween.Play();

		mMMCredits.Opacity = 0;
		mMMCredits.Position += new Vector3(0.0f,-146.0f,0.0f);
		mMMCreditsTween.Reset();
		mMMCreditsTween.Play();

		mMMLB.Opacity = 0;
		mMMLB.Position += new Vector3(0.0f,-146.0f,0.0f);
		mMMLBTween.Reset();
		mMMLBTween.Play();
	}

	void tweenP()
	{
		// Same entrance pattern as tweenMM, with a 236-unit downward shift.
		mPContinue.Opacity = 0;
		mPContinue.Position += new Vector3(0.0f,-236.0f,0.0f);
		mPContinueTween.Reset();
		mPContinueTween.Play();

		mPRestart.Opacity = 0;
		mPRestart.Position += new Vector3(0.0f,-236.0f,0.0f);
		mPRestartTween.Reset();
		mPRestartTween.Play();
	}

	void tweenS()
	{
		// Same entrance pattern for all eight settings controls, each shifted 166 units down.
		mSRate.Opacity = 0;
		mSRate.Position += new Vector3(0.0f,-166.0f,0.0f);
		mSRateTween.Reset();
		mSRateTween.Play();

		mSMail.Opacity = 0;
		mSMail.Position += new Vector3(0.0f,-166.0f,0.0f);
		mSMailTween.Reset();
		mSMailTween.Play();

		mSShare.Opacity = 0;
		mSShare.Position += new Vector3(0.0f,-166.0f,0.0f);
		mSShareTween.Reset();
		mSShareTween.Play();

		mSTW.Opacity = 0;
		mSTW.Position += new Vector3(0.0f,-166.0f,0.0f);
		mSTWTween.Reset();
		mSTWTween.Play();

		mSAudioOn.Opacity = 0;
		mSAudioOn.Position += new Vector3(0.0f,-166.0f,0.0f);
		mSAudioOnTween.Reset();
		mSAudioOnTween.Play();

		mSAudioOff.Opacity = 0;
		mSAudioOff.Position += new Vector3(0.0f,-166.0f,0.0f);
		mSAudioOffTween.Reset();
		mSAudioOffTween.Play();

		mSTutorOn.Opacity = 0;
		mSTutorOn.Position += new Vector3(0.0f,-166.0f,0.0f);
		mSTutorOnTween.Reset();
		mSTutorOnTween.Play();

		mSTutorOff.Opacity = 0;
		mSTutorOff.Position += new Vector3(0.0f,-166.0f,0.0f);
		mSTutorOffTween.Reset();
		mSTutorOffTween.Play();
	}

	void tweenGO()
	{
		// Same entrance pattern for the restart button, with a 196-unit shift.
		mGORestart.Opacity = 0;
		mGORestart.Position += new Vector3(0.0f,-196.0f,0.0f);
		mGORestartTween.Reset();
		mGORestartTween.Play();
	}
	
	/// <summary>
	/// The purchase handler is attached only while the component is enabled, and OnDisable detaches
	/// it, so a disabled manager receives no purchase callbacks.
	/// </summary>
	void OnEnable()
	{
		mIAPurchasing.PurchaseEvent += OnPurchase;
	}
	void OnDisable()
	{
		mIAPurchasing.PurchaseEvent -= OnPurchase;
	}
	
	/// <summary>
	/// Persists premium and swaps each mode's button pair. If the main menu is current it refreshes
	/// the menu; if the premium screen was opened from elsewhere, it closes it and returns to that
	/// screen.
	/// </summary>
	public void ActivatePremium()
	{
		mData.setPremium();
		mMMHardestBtn.enabled = true;
		mMMShapesBtn.enabled = true;
		mMMSoonBtn.enabled = true;

		mMMHardestIAPBtn.enabled = false;
		mMMShapesIAPBtn.enabled = false;
		mMMSoonIAPBtn.enabled = false;

		showPremium(false);
		if (mCurrentScreen == mMainMenuScreen)
		{
			mMenu.MainMenu();
		}
		
		if (mPrePremiumScreen != null)
		{
			quitPremium();
		}
	}
	
}

/*
 * Tests that launch the scene as a fresh player, feed it named inputs through Do or Input, and
 * then check the printed lines, the shown screen and the GUI fields. They cover premium restore
 * and purchase, Batch offers, mail sign-up over the network, Play Games sign-in, GL debug lines,
 * hue shifting, and the sound settings. Each test either calls Launch, which resets PlayerPrefs
 * and the paid products, or does its own reset where the order of setup matters.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Reflection;
using Batch;
using UnityEngine;
using Xunit;

public class ServiceTests : SceneTest
{
	[Fact]
	public void RestoreWithNothingBoughtKeepsPremiumOff()
	{
		Launch();
		mScene.Do("premium", "restorePremium");
		Assert.Contains("[billing] restore: 0 owned", Printed());
		Assert.False(mScene.mData.isPremium());
		Assert.Equal("PremiumScreen", Shown);
	}

	[Fact]
	public void RestoreOfAPaidPremiumActivatesIt()
	{
		Launch();
		// Adding the product after Launch has cleared the list makes the store report it as owned
		// on the next restore or purchase.
		IAP.paidProducts.Add("qubies_iap_premium");
		mScene.Do("premium", "restorePremium");
		Assert.True(mScene.mData.isPremium());
		Assert.Equal("MainMenuScreen", Shown);
	}

	[Fact]
	public void PaidPurchaseActivatesPremiumAndOutlivesARelaunch()
	{
		Launch();
		IAP.paidProducts.Add("qubies_iap_premium");
		mScene.Do("showSettings", "premium", "buyPremium");
		Assert.True(mScene.mData.isPremium());
		Assert.Equal("SettingsScreen", Shown);
		Assert.True(Gui.mMMHardestBtn.enabled && !Gui.mMMHardestIAPBtn.enabled);
		Assert.False(Gui.mPremiumBanner.gameObject.activeSelf);
		mScene.Do("quitSettings", "hardestModePlay");
		Assert.Equal("GameScreen", Shown);

		// A new Scene is built without Launch, so PlayerPrefs are kept. Premium must therefore
		// come from what the purchase stored. Run(2.5f) gets past the splash, as Launch does.
		mScene = new Scene();
		mScene.Run(2.5f);
		Assert.True(mScene.mData.isPremium());
		Assert.True(Gui.mMMShapesBtn.enabled && !Gui.mMMShapesIAPBtn.enabled);
	}

	[Fact]
	public void PurchaseForAnAlreadyPremiumPlayerActivatesNothingAgain()
	{
		// Premium is already stored, so buying leaves the player on the premium screen and the
		// button keeps its processing text.
		Launch(premium: true);
		IAP.paidProducts.Add("qubies_iap_premium");
		mScene.Do("premium", "buyPremium");
		Assert.Equal("PremiumScreen", Shown);
		Assert.Equal("processing...", Gui.mBuyPremiumBtn.Text);
	}

	[Fact]
	public void WithoutThePremiumProductBuyingAsksForTheListAgain()
	{
		// Launch is not used here because the store catalogue has to be cleared after the Scene is
		// built but before Run(2.5f) goes past the splash.
		Console.SetOut(mOut);
		PlayerPrefs.DeleteAll();
		mScene = new Scene();
		IAP.storeCatalogue.Clear();
		mScene.Run(2.5f);
		mScene.Do("premium");
		Assert.Equal("GET PREMIUM", Gui.mBuyPremiumBtn.Text);
		// Discards the output so far, so the checks below see only what buyPremium printed.
		Printed();
		mScene.Do("buyPremium");
		string printed = Printed();
		Assert.Contains("Internet connection error", printed);
		Assert.Contains("Requesting Google Play Products", printed);
		Assert.DoesNotContain("[billing] purchase", printed);
		Assert.True(Gui.mBuyPremiumBtn.IsInteractive);
		Assert.Equal("GET PREMIUM", Gui.mBuyPremiumBtn.Text);
	}

	[Fact]
	public void BatchOfferWithAPremiumFeatureUnlocksAndShowsTheReward()
	{
		Launch();
		Assert.False(mScene.mData.isPremium());
		UnlockModule unlock = mScene.mBatch.BatchPlugin.Unlock;
		unlock.DeliverOffer(new Offer { Features = { new Feature { Reference = "coins" } } });
		Assert.False(mScene.mData.isPremium());
		Offer offer = new Offer { Features = { new Feature { Reference = "Gift_PREMIUM", Value = "1" } } };
		offer.AdditionalParameters["reward_message"] = "Premium is yours";
		unlock.DeliverOffer(offer);
		Assert.True(mScene.mData.isPremium());
		Assert.True(Gui.mMMHardestBtn.enabled);
		Assert.Contains("[alert] Special reward: Premium is yours [Cool!]", Printed());
		// The static alert event is read by reflection to check that no handler is still
		// subscribed once the reward alert has been shown.
		Assert.Null(typeof(EtceteraAndroidManager).GetField("alertButtonClickedEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
	}

	[Fact]
	public void MailSignUpReachesTheWebServer()
	{
		Launch();
		mScene.Do("showMail", "type me@");
		Assert.False(Gui.mEnterMailLbl.IsVisible);
		// A bare "type" empties the box, and only then does the hint label show.
		mScene.Do("type");
		Assert.True(Gui.mEnterMailLbl.IsVisible);

		// The half-second wait gives time for any request. A malformed address must raise the
		// alert without any web server line being printed.
		mScene.Do("type me@", "sendMail", "wait 0.5");
		string printed = Printed();
		Assert.Contains("[alert] Oops: The email address is not in the correct form.", printed);
		Assert.DoesNotContain("[web server]", printed);

		mScene.Do("type me@mail.example.online", "sendMail");
		// The answer comes over the network, so frames are stepped until the main menu shows, up
		// to 600 frames.
		RunUntil(() => Shown == "MainMenuScreen");
		printed = Printed();
		Assert.Contains("(address: me@mail.example.online)", printed);
		Assert.Contains("[alert] Thank you", printed);
		Assert.Equal(string.Empty, Gui.mMailTextBox.Text);

		// A reply that comes after the player has left the mail screen leaves the player where they are.
		mScene.Do("showMail", "type me@mail.example.com");
		// All three inputs go in before the reply is awaited, so the reply arrives while the game
		// screen is already open.
		foreach (string line in new[]{ "sendMail", "quitMail", "classicModePlay" })
			mScene.Input(line);
		RunUntil(() => mOut.ToString().Contains("[alert] Thank you"));
		Assert.Equal("GameScreen", Shown);
	}

	[Fact]
	public void MailSignUpStaysWhenTheServerCannotBeReached()
	{
		Launch();
		IWebProxy proxy = HttpClient.DefaultProxy;
		// Sends requests through a local proxy address so the sign-up fails. The finally block
		// puts the old proxy back for later tests.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
		try
		{
			mScene.Do("showMail", "type me@mail.example.com", "sendMail");
			RunUntil(() => mOut.ToString().Contains("[alert]"));
		}
		finally
		{
			HttpClient.DefaultProxy = proxy;
		}
		Assert.Contains("[alert] Oops: Something wrong happened.", Printed());
		Assert.Equal("MailScreen", Shown);
		Assert.Equal("me@mail.example.com", Gui.mMailTextBox.Text);
	}

	[Fact]
	public void ShowingWhileSignInRunsWarnsThenShowsOnceSignedIn()
	{
		// Without the splash run, the first Step starts sign-in. A show call while it is pending
		// prints the repeated-call warning, and the next Step finishes sign-in and shows the
		// achievements.
		Launch(pastSplash: false);
		mScene.Step();
		mScene.mPlayGamesService.ShowAchievements();
		Assert.Contains("Ignoring repeated call to Authenticate().", Printed());
		mScene.Step();
		Assert.Contains("[achievements]", Printed());
		mScene.mPlayGamesService.ShowAchievements();
		Assert.Contains("[achievements]", Printed());
	}

	[Fact]
	public void FailedSignInShowsNothing()
	{
		Launch(pastSplash: false);
		mScene.Step();
		mScene.mPlayGamesService.ShowLeaderboards();
		// Clearing the social platform before the second Step makes the pending sign-in fail.
		Social.Active = null;
		mScene.Step();
		string printed = Printed();
		Assert.Contains("Failed to sign in", printed);
		Assert.DoesNotContain("[leaderboards]", printed);
		Assert.False(mScene.mPlayGamesService.IsAuthenticated());
	}

	[Fact]
	public void DebugLineIsDrawnThroughGL()
	{
		Launch(pastSplash: false);
		// Clearing GL.drawn makes entries 0 and 1 the two ends of this line. Each entry pairs a
		// vertex (Key) with its colour (Value).
		GL.drawn.Clear();
		Color red = new Color(1f, 0f, 0f);
		mScene.mDebugDraw.Line(new Vector3(1f, 2f, 3f), new Vector3(4f, 5f, 6f), red);
		Assert.Equal(new[]{ 1f, 2f, 3f, 4f, 5f, 6f }, new[]{ GL.drawn[0].Key.x, GL.drawn[0].Key.y, GL.drawn[0].Key.z, GL.drawn[1].Key.x, GL.drawn[1].Key.y, GL.drawn[1].Key.z });
		Assert.Equal(red, GL.drawn[1].Value);
	}

	[Fact]
	public void HueShiftTurnsRedToGreenAndBlue()
	{
		// Shifting pure red by 120 degrees gives green, and by 240 gives blue. Grey has no hue, so
		// it stays unchanged.
		Vector3 green = ColorsHue.ShiftRGB(new Vector3(1f, 0f, 0f), 120f);
		Assert.Equal(new[]{ 0f, 1f, 0f }, new[]{ green.x, green.y, green.z }, new FloatEqual());
		Vector3 blue = ColorsHue.ShiftRGB(new Vector3(1f, 0f, 0f), 240f);
		Assert.Equal(new[]{ 0f, 0f, 1f }, new[]{ blue.x, blue.y, blue.z }, new FloatEqual());
		Vector3 grey = ColorsHue.ShiftRGB(new Vector3(0.5f, 0.5f, 0.5f), 90f);
		Assert.Equal(new[]{ 0.5f, 0.5f, 0.5f }, new[]{ grey.x, grey.y, grey.z }, new FloatEqual());
	}

	[Fact]
	public void StoredMusicOffMutesEverySoundFromTheStart()
	{
		Console.SetOut(mOut);
		PlayerPrefs.DeleteAll();
		// Only this key is set, so the tutorial flags stay unset and the classic tutorial is still
		// on.
		PlayerPrefs.SetInt("qubiesIsMusicOn", 1);
		mScene = new Scene();
		mScene.Run(2.5f);
		mScene.Do("showSettings");
		Assert.DoesNotContain("[audio]", Printed());
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Gui.mMusicOff.enabled);
		Assert.True(mScene.mData.isClassicTutorial());
	}

	[Fact]
	public void SoundsAreSkippedWhileAllTenSourcesAreBusy()
	{
		Launch();
		Printed();
		// Eleven clicks print only ten lines, because each of the ten sources is busy. After 0.6
		// seconds one is free again.
		for (int k = 0; k < 11; k++)
			mScene.mAudioManager.ClickSound();
		Assert.Equal(10, Printed().Split("[audio] ClickSound").Length - 1);
		mScene.Run(0.6f);
		mScene.mAudioManager.ClickSound();
		Assert.Contains("[audio] ClickSound", Printed());
	}

	/// <summary>
	/// Compares floats within 0.001. The constant hash leaves every decision to Equals.
	/// </summary>
	class FloatEqual : IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return Math.Abs(a - b) < 0.001f; }
		public int GetHashCode(float f) { return 0; }
	}
}

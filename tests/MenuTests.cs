/*
 * Drives the game's menus through a host scene. Each test launches the game, feeds it button
 * names, key presses and waits through mScene, and checks the screen shown, the saved preferences
 * and the lines that the engine and plug-in classes print. Audio, opened addresses, Android
 * intents, billing and leaderboard calls all reach the console as text, so most checks match those
 * printed lines. Launch can be called again within a test to start over with other settings, as
 * the premium test does.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void SplashGivesWayToTheMainMenuAfterTwoPointFourSeconds()
	{
		Launch(pastSplash: false);
		// 2.3 s of frames leaves the splash up, and 0.2 s more (2.5 s in all) passes the 2.4 s
		// switch, so the switch falls between the two checks.
		mScene.Run(2.3f);
		Assert.Equal("SplashScreen", Shown);
		mScene.Run(0.2f);
		Assert.Equal("MainMenuScreen", Shown);
		Assert.Contains("[audio] MenuMusic", Printed());
	}

	[Fact]
	public void EscapeOnTheSplashGoesToTheMenuAtOnceAndOnlyOnce()
	{
		Launch(pastSplash: false);
		mScene.Run(0.5f);
		mScene.Do("Escape");
		Assert.Equal("MainMenuScreen", Shown);
		mScene.Run(3f);
		string printed = Printed();
		// Counting the screen and music lines checks that the splash's own timed switch, due at
		// 2.4 s inside the 3 s run, does not show the menu or start its music a second time.
		Assert.Single(Regex.Matches(printed, @"\[screen\] MainMenuScreen"));
		Assert.Single(Regex.Matches(printed, @"\[audio\] MenuMusic"));
	}

	[Fact]
	public void ModeButtonsAreThePurchaseVariantsUntilPremium()
	{
		Launch();
		Assert.True(Gui.mMMHardestIAPBtn.enabled && Gui.mMMShapesIAPBtn.enabled && Gui.mMMSoonIAPBtn.enabled);
		Assert.False(Gui.mMMHardestBtn.enabled || Gui.mMMShapesBtn.enabled || Gui.mMMSoonBtn.enabled);
		Assert.True(Gui.mPremiumBanner.gameObject.activeSelf);
		Launch(premium: true);
		Assert.True(Gui.mMMHardestBtn.enabled && Gui.mMMShapesBtn.enabled && Gui.mMMSoonBtn.enabled);
		Assert.False(Gui.mMMHardestIAPBtn.enabled || Gui.mMMShapesIAPBtn.enabled || Gui.mMMSoonIAPBtn.enabled);
		Assert.False(Gui.mPremiumBanner.gameObject.activeSelf);
	}

	[Fact]
	public void MenuCubesBounceAndTheirShadowsLeanWithTheTilt()
	{
		Launch();
		// The first cube of the menu's mUnits list is followed while a sideways tilt of 1 is held
		// for 240 frames, which is 4 s at 1/60 s per frame.
		sUnit cube = Field<List<sUnit>>(mScene.mMenu, "mUnits")[0];
		float floor = cube.mUnitGO.transform.position.y;
		float highest = floor;
		EngineHost.acceleration = new Vector3(1f, 0f, 0f);
		for (int frame = 0; frame < 240; frame++)
		{
			mScene.Step();
			highest = Mathf.Max(highest, cube.mUnitGO.transform.position.y);
		}
		EngineHost.acceleration = Vector3.zero;
		Assert.True(highest > floor + 20f);
		Vector3[] shadow = (cube.mShadowGO.GetComponent("MeshFilter") as MeshFilter).mesh.vertices;
		// The test takes a gap of more than one unit in x between vertices 0 and 2 of the shadow
		// mesh as the lean caused by the tilt.
		Assert.True(shadow[0].x - shadow[2].x > 1f);
	}

	[Fact]
	public void SettingsActions()
	{
		Launch();
		mScene.Do("showSettings");
		Assert.Equal("SettingsScreen", Shown);
		// The checks below rely on Printed() returning only what was printed since its last call,
		// so this call drops the earlier output.
		Printed();

		// The first audioChanged is expected to store 1 with the off icon shown and nothing
		// played; the second stores 0 and restarts the menu music.
		mScene.Do("audioChanged", "rate");
		Assert.Equal(1, PlayerPrefs.GetInt("qubiesIsMusicOn"));
		Assert.True(Gui.mMusicOff.enabled && !Gui.mMusicOn.enabled);
		Assert.DoesNotContain("[audio]", Printed());
		mScene.Do("audioChanged");
		Assert.Equal(0, PlayerPrefs.GetInt("qubiesIsMusicOn"));
		Assert.Contains("[audio] MenuMusic", Printed());

		mScene.Do("tutorialChanged");
		Assert.True(mScene.mData.isClassicTutorial() && mScene.mData.isShapesTutorial());
		mScene.Do("tutorialChanged");
		Assert.False(mScene.mData.isClassicTutorial() || mScene.mData.isShapesTutorial());

		mScene.Do("rate", "mail", "shareGame", "twitter");
		string printed = Printed();
		Assert.Contains("[review page] Play Store", printed);
		// The mail line must carry SystemInfo.deviceModel, which the UnityEngine stub gives as the
		// host machine's name.
		Assert.Matches(@"\[email\] to .*: \*\*\* " + Regex.Escape(SystemInfo.deviceModel) + " \\| ", printed);
		Assert.Matches(@"startActivity: android.content.Intent setAction\(.*ACTION_SEND\) putExtra\(.*EXTRA_TEXT, .* match-3 game .*\) setType\(text/plain\)", printed);
		Assert.Contains("[open url] https://twitter.com/ExampleGame", printed);
		mScene.Do("quitSettings");
		Assert.Equal("MainMenuScreen", Shown);
	}

	[Fact]
	public void CreditsOpenTheStoreAddress()
	{
		Launch();
		mScene.Do("showCredits", "octagon");
		Assert.Equal("CreditsScreen", Shown);
		Assert.Contains("[open url] https://play.google.com/store/apps/details?id=", Printed());
		mScene.Do("quitCredits");
		Assert.Equal("MainMenuScreen", Shown);
	}

	[Fact]
	public void PremiumScreenReturnsToWhereItWasOpenedAndAnswersUnpaid()
	{
		Launch();
		// Each pair opens the premium screen from another screen and expects quitPremium to return
		// there; the last pair leaves credits for the main menu first.
		foreach (string[] way in new[]{ new[]{ "showSettings", "SettingsScreen" }, new[]{ "showCredits", "CreditsScreen" }, new[]{ "quitCredits", "MainMenuScreen" } })
		{
			mScene.Do(way[0], "premium");
			Assert.Equal("PremiumScreen", Shown);
			mScene.Do("quitPremium");
			Assert.Equal(way[1], Shown);
		}
		// For a player who has not paid, every mode but classic, and the soon button, leads to the
		// premium screen.
		foreach (string gated in new[]{ "hardestModePlay", "shapesModePlay", "hundredModePlay", "soon" })
		{
			mScene.Do(gated);
			Assert.Equal("PremiumScreen", Shown);
			Assert.Equal("GET FOR $1.99", Gui.mBuyPremiumBtn.Text);
			mScene.Do("quitPremium");
		}

		mScene.Do("premium", "buyPremium");
		Assert.Contains("[billing] purchase qubies_iap_premium: not paid", Printed());
		Assert.Equal("GET FOR $1.99", Gui.mBuyPremiumBtn.Text);
		Assert.True(Gui.mBuyPremiumBtn.IsInteractive && Gui.mRestorePurchaseBtn.IsInteractive);
		Assert.Equal(dfButton.ButtonState.Default, Gui.mBuyPremiumBtn.State);
		Assert.Equal("PremiumScreen", Shown);
		Assert.False(mScene.mData.isPremium());
	}

	[Fact]
	public void LeaderboardsShowOnceSignedIn()
	{
		Launch();
		Printed();
		mScene.Do("showLeaderboards");
		Assert.Contains("[leaderboards]", Printed());
	}

	[Fact]
	public void BackFollowsTheScreenMapAndQuitsOnTheMainMenu()
	{
		Launch();
		// Each pair is an action and the screen that Escape should lead to; "wait 0" passes zero
		// time on the pause screen, and Escape there returns to the game.
		foreach (string[] way in new[]{ new[]{ "showSettings", "MainMenuScreen" }, new[]{ "showCredits", "MainMenuScreen" }, new[]{ "showMail", "MainMenuScreen" }, new[]{ "premium", "MainMenuScreen" },
			new[]{ "classicModePlay", "PauseScreen" }, new[]{ "wait 0", "GameScreen" } })
		{
			mScene.Do(way[0], "Escape");
			Assert.Equal(way[1], Shown);
		}
		// Escape in the game opens the pause screen and quitGame goes to the menu without
		// quitting; a wait with no time is printed as unknown input, and only Escape on the main
		// menu quits.
		mScene.Do("Escape", "quitGame");
		Assert.False(EngineHost.quit);
		mScene.Do("wait");
		Assert.Contains("unknown input: wait", Printed());
		mScene.Do("Escape");
		Assert.True(EngineHost.quit);
	}
}

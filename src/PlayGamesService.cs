/*
 * Wraps Google Play Games sign-in, leaderboards and achievements behind Unity's Social API. Init
 * activates the Play Games platform and starts one sign-in. The authenticated and authenticating
 * flags block repeat sign-ins, and AuthenticationResult reports each outcome. Score and
 * achievement calls map the enums to platform IDs through two dictionaries and do nothing until
 * sign-in has succeeded. The show methods sign in first and open their UI from a one-shot handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayGamesService:MonoBehaviour
{
	public enum Achievements
	{
		BetterInClassic,
		BetterInSprint,
		BetterInRows,
		BetterInHundred,
		QubiesEvangelist,
	}

	public enum Leaderboards
	{
		Classic,
		Sprint,
		Rows,
		Hundred,
	}

	private bool authenticated = false;

	private bool authenticating = false;

	public event Action<bool> AuthenticationResult;

	/// <summary>
	/// Enum to platform ID; a value with no entry is skipped by ReportScore.
	/// </summary>
	private Dictionary<Leaderboards, string> leaderboardIdentifiers = new Dictionary<Leaderboards, string>
	{
		{Leaderboards.Classic,"LEADERBOARD_ID_CLASSIC"},
		{Leaderboards.Sprint,"LEADERBOARD_ID_SPRINT"},
		{Leaderboards.Rows,"LEADERBOARD_ID_ROWS"},
		{Leaderboards.Hundred,"LEADERBOARD_ID_HUNDRED"}
	};

	private Dictionary<Achievements, string> achievementIdentifiers = new Dictionary<Achievements, string>
	{
		{Achievements.BetterInClassic,"ACHIEVEMENT_ID_CLASSIC"},
		{Achievements.BetterInSprint,"ACHIEVEMENT_ID_SPRINT"},
		{Achievements.BetterInRows,"ACHIEVEMENT_ID_ROWS"},
		{Achievements.BetterInHundred,"ACHIEVEMENT_ID_HUNDRED"},
		{Achievements.QubiesEvangelist,"ACHIEVEMENT_ID_EVANGELIST"}
	};

	/// <summary>
	/// Inits the Play social service and starts authentication
	/// </summary>
	public void Init()
	{
		// Verbose plugin logging only in debug builds.
		if (Debug.isDebugBuild)
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;		
		Authenticate();
	}

	/// <summary>
	/// Authenticate this instance.
	/// </summary>
	private void Authenticate()
	{
		// Repeat calls return early. A caller that already subscribed to AuthenticationResult
		// still hears the outcome of the sign-in in progress.
		if (authenticated == true || authenticating == true)
		{
			Debug.LogWarning("Ignoring repeated call to Authenticate().");
			return;
		}
		GooglePlayGames.PlayGamesPlatform.Activate();
		// Set before the asynchronous call so a second call made before the callback is ignored.
		authenticating = true;
		
		UnityEngine.Social.localUser.Authenticate((bool success) =>
		{
			authenticating = false;
			if (success)
			{
				Debug.LogWarning("Play Game Services successfully authenticated!");
				authenticated = true;
			}
			else
			{
				Debug.LogWarning("Failed to sign in with Google Play Games.");
			}

			// Raised with authenticated, not success: after a failure it is false, and once true
			// it stays true because nothing resets it.
			if (AuthenticationResult != null)
				AuthenticationResult(authenticated);
		});
	}

	public bool IsAuthenticated()
	{
		return authenticated;
	}

	#region social api
	public void ReportScore (Leaderboards leaderboard, int score)
	{
		// Scores reported before sign-in succeeds are dropped, not queued.
		if (authenticated == true)
		{
			string localLeaderboardIdentifier = null;
			if (leaderboardIdentifiers.TryGetValue(leaderboard, out localLeaderboardIdentifier))
				Social.ReportScore(score, localLeaderboardIdentifier, (bool success) => {Debug.Log("PlayGamesService: Tried writing score:" + score + "to leaderboard: " + leaderboard + " Result:" + success);});
		}
	}

	public void ShowLeaderboards ()
	{
		if (authenticated == true)
			Social.ShowLeaderboardUI();
		else // we try to authenticate silently and then show the view without refreshing
		{
			// One-shot handler that removes itself when raised; if sign-in fails, the UI is not
			// shown.
			this.AuthenticationResult += new Action<bool>(OnAuthenticationShowLeaderboards);
			Authenticate();
		}
	}

	public void UnlockAchievement (Achievements achievement)
	{
		if (authenticated == true)
		{
			string localAchievementIdentifier = null;
			Debug.Log("CPlayGameService: Unlocking achievement: " + achievement);
			
			// Reports progress 100, marking the achievement fully complete.
			if (achievementIdentifiers.TryGetValue(achievement, out localAchievementIdentifier))
				Social.ReportProgress(localAchievementIdentifier, 100.0, (bool success) => {Debug.Log("PlayGamesService: Tried unlocking achievement: " + achievement + " Result:" + success);});
		}
	}

	public void ShowAchievements ()
	{
		if (authenticated == true)
			Social.ShowAchievementsUI();
		else // we try to authenticate silently and then show the view
		{
			this.AuthenticationResult += new Action<bool>(OnAuthenticationShowAchievements);
			Authenticate();
		}
	}
	private void OnAuthenticationShowLeaderboards (bool done)
	{
		// Removing a new delegate works because delegates with the same target and method compare
		// equal, so this drops the one ShowLeaderboards added.
		this.AuthenticationResult -= new Action<bool>(this.OnAuthenticationShowLeaderboards);
		if (done == true)
			Social.ShowLeaderboardUI();
	}

	private void OnAuthenticationShowAchievements (bool done)
	{
		this.AuthenticationResult -= new Action<bool>(this.OnAuthenticationShowAchievements);
		if (done == true)
			Social.ShowAchievementsUI();
	}

	/// <summary>
	/// Only logs a warning after sign-in; no scores are loaded.
	/// </summary>
	public void LoadLeaderboardsScore()
	{
		//not supported by plugin
		if (authenticated == true)
		{
			Debug.LogWarning("Loading of leaderboards score is not supported by Play Services plugin yet.");
		}
	}
	#endregion
}

// Stand-in for the Google Play Games plug-in: Activate makes Social's sign-in available.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;

		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform();
			UnityEngine.Social.Active = platform;
			return platform;
		}
	}
}

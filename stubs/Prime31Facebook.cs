// Stand-in for Prime31's Facebook plug-in for Android: the share dialog prints its parameters and
// the app is not left.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FacebookAndroid
{
	public static void showFacebookShareDialog(Dictionary<string, object> parameters)
	{
		Console.WriteLine("[facebook share] " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}

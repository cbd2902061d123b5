// Stand-in for Prime31's Etcetera plug-in for Android: each native dialog is printed, and an alert
// is answered at once with its one button through alertButtonClickedEvent.
using System;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "]");
		EtceteraAndroidManager.buttonClicked(positiveButton);
	}

	public static void openReviewPageInPlayStore(bool openAmazonAppStore)
	{
		Console.WriteLine("[review page] " + (openAmazonAppStore ? "Amazon Appstore" : "Play Store"));
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Console.WriteLine("[email] to " + toAddress + ", " + subject + ": " + text);
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Console.WriteLine("[ask for review] " + title + ": " + message);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	internal static void buttonClicked(string button)
	{
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
	}
}

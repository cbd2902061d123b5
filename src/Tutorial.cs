using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public GUIManager mGUIManager;
	public Data mData;

	E_GameModes mMode;

	/// <summary>
	/// Writes the rules of the mode on the tutorial screen and shows it.
	/// </summary>
	public void StartTutorial(E_GameModes mode)
	{
		mMode = mode;

		string rules = "Swipe left or right to move the cubes.\nTap to turn them.\nSwipe down to drop them.\n";
		if (mode == E_GameModes.Shapes)
			rules += "Fill a whole row, whatever its colours, to clear it.";
		else
			rules += "Line up three or more cubes of one colour in a row or a column to clear them.";
		mGUIManager.mTDescLbl.Text = rules;

		mGUIManager.mTBarTween.Reset();
		mGUIManager.mTBarTween.Play();
		mGUIManager.mTLblTween.Reset();
		mGUIManager.mTLblTween.Play();
		mGUIManager.tutorial();
	}

	/// <summary>
	/// The tutorial of this mode is not shown again; the game starts as a restart does.
	/// </summary>
	public void SkipTutorial()
	{
		if (mMode == E_GameModes.Shapes)
			mData.setShapesTutorial(false);
		else
			mData.setClassicTutorial(false);

		mGUIManager.restartGame();
	}
}

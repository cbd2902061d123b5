using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scene anew, as a new player would, and reads what it prints.
/// </summary>
public abstract class SceneTest
{
	protected StringWriter mOut = new StringWriter();
	protected Scene mScene;

	protected Scene Launch(bool premium = false, bool tutorial = false, bool pastSplash = true)
	{
		Console.SetOut(mOut);
		PlayerPrefs.DeleteAll();
		IAP.paidProducts.Clear();
		UnityEngine.Random.seed = 7;
		PlayerPrefs.SetInt("qubiesIsPremium", premium ? 1 : 0);
		PlayerPrefs.SetInt("qubiesIsClassicTutorial", tutorial ? 0 : 1);
		PlayerPrefs.SetInt("qubiesIsShapesTutorial", tutorial ? 0 : 1);
		mScene = new Scene();
		if (pastSplash)
			mScene.Run(2.5f);
		return mScene;
	}

	protected string Shown { get { return mScene.ShownScreen(); } }
	protected GUIManager Gui { get { return mScene.mGUIManager; } }

	/// <summary>What was printed since the last call.</summary>
	protected string Printed()
	{
		string printed = mOut.ToString();
		mOut.GetStringBuilder().Clear();
		return printed;
	}

	protected static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	/// <summary>Steps frames until the condition holds, for answers that come over the network.</summary>
	protected void RunUntil(Func<bool> condition)
	{
		for (int frame = 0; frame < 600 && !condition(); frame++)
		{
			mScene.Step();
			System.Threading.Thread.Sleep(5);
		}
	}
}

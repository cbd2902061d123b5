// The host's part of the start: it makes the scene's objects, wires their public fields as the scene
// would, and steps its frames, printing the shown screen and GUIManager's three strings when they
// change. Tests go through it too.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;

public class Scene
{
	static WebServer gWebServer;

	public Data mData;
	public AudioManager mAudioManager;
	public GUIManager mGUIManager;
	public Menu mMenu;
	public Game mGame;
	public Tutorial mTutorial;
	public BatchManager mBatch;
	public IAPurchasing mIAPurchasing;
	public PlayGamesService mPlayGamesService;
	public DebugDraw mDebugDraw;

	dfPanel[] mScreens;
	string mShownScreen;
	string[] mStrings = new string[3];

	public Scene()
	{
		EngineHost.NewScene();
		Screen.SetResolution(640, 1136, true);
		if (gWebServer == null)
		{
			gWebServer = new WebServer();
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + gWebServer.Port);
		}
		IAP.storeCatalogue.Clear();
		IAP.storeCatalogue.Add(new IAPProduct { productId = "qubies_iap_premium", price = "$1.99" });

		// Scene order: Data wakes before AudioManager, which reads it in Awake.
		mData = new GameObject("Data").AddComponent<Data>();
		mAudioManager = new GameObject("AudioManager").AddComponent<AudioManager>();
		mGUIManager = new GameObject("GUIManager").AddComponent<GUIManager>();
		mMenu = new GameObject("Menu").AddComponent<Menu>();
		mGame = new GameObject("Game").AddComponent<Game>();
		GridTexture gridTexture = mGame.gameObject.AddComponent<GridTexture>();
		mTutorial = new GameObject("Tutorial").AddComponent<Tutorial>();
		mBatch = new GameObject("BatchManager").AddComponent<BatchManager>();
		mBatch.BatchPlugin = mBatch.gameObject.AddComponent<Batch.BatchPlugin>();
		mIAPurchasing = new GameObject("IAPurchasing").AddComponent<IAPurchasing>();
		mPlayGamesService = new GameObject("PlayGamesService").AddComponent<PlayGamesService>();
		GameCamera gameCamera = new GameObject("GameCamera").AddComponent<GameCamera>();
		mDebugDraw = new GameObject("DebugDraw").AddComponent<DebugDraw>();

		object[] objects = { mData, mAudioManager, mGUIManager, mMenu, mGame, gridTexture, mTutorial, mBatch, mIAPurchasing, mPlayGamesService, gameCamera };
		foreach (object obj in objects)
			wire(obj, objects);

		mGame.mColors = new Color[]{ new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.4f), new Color(0.3f, 0.5f, 0.9f), new Color(0.9f, 0.8f, 0.3f) };
		mGame.mShadowColor = new Color(0.2f, 0.2f, 0.25f);
		mGame.mCellShadowSizeScale = 0.5f;
		mMenu.mMenuColors = new Color[8];
		for (int k = 0; k < mMenu.mMenuColors.Length; k++)
			mMenu.mMenuColors[k] = new Color(0.1f * k, 0.5f, 0.6f);
		mAudioManager.mMatchSound = new AudioClip[]{ clip("MatchSound1"), clip("MatchSound2"), clip("MatchSound3") };
		mAudioManager.mMatchSoundVolumes = new float[]{ 1f, 0.9f, 0.8f };
		mGUIManager.mMailTextBox.TextChanged += mGUIManager.mailTextChanged;
		mScreens = typeof(GUIManager).GetFields().Where(f => f.Name.EndsWith("Screen")).Select(f => (dfPanel)f.GetValue(mGUIManager)).ToArray();

		EngineHost.Load();
	}

	/// <summary>
	/// Each empty public field gets the scene's object of its type, or a new one named after it:
	/// a control, camera or tween on its own GameObject, a GameObject, a material or a blank clip.
	/// </summary>
	static void wire(object target, object[] objects)
	{
		foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type type = field.FieldType;
			string name = field.Name.Substring(1);
			object value = objects.FirstOrDefault(o => type.IsInstanceOfType(o));
			if (value == null && typeof(Component).IsAssignableFrom(type))
				value = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(new GameObject(name), null);
			else if (value == null && type == typeof(GameObject))
				value = new GameObject(name);
			else if (value == null && type == typeof(Material))
				value = new Material(name);
			else if (value == null && type == typeof(AudioClip))
				value = clip(name);
			if (value != null && field.GetValue(target) == null)
				field.SetValue(target, value);
		}
	}

	static AudioClip clip(string name)
	{
		return AudioClip.Create(name, name.EndsWith("Music") ? 44100 * 60 : 22050, 1, 44100, false, false);
	}

	/// <summary>The screen panel shown now.</summary>
	public string ShownScreen()
	{
		dfPanel shown = mScreens.FirstOrDefault(panel => panel.IsVisible && panel.gameObject.activeSelf);
		return shown != null ? shown.name : null;
	}

	public void Step()
	{
		EngineHost.Step();
		string screen = ShownScreen();
		if (screen != mShownScreen)
			Console.WriteLine("[screen] " + screen);
		mShownScreen = screen;

		string[] strings = { mGUIManager.mModeTitleStr, mGUIManager.mFinalScoreStr, mGUIManager.mBestScoreStr };
		string[] labels = { "mode", "score", "best" };
		for (int k = 0; k < strings.Length; k++)
		{
			if (strings[k] != mStrings[k])
				Console.WriteLine("[" + labels[k] + "] " + strings[k]);
			mStrings[k] = strings[k];
		}
	}

	public void Run(float seconds)
	{
		for (int frame = 0; frame < (int)Math.Round(seconds * 60f) && !EngineHost.quit; frame++)
			Step();
	}

	/// <summary>
	/// One input: a GUIManager handler (a click), a button down for the next frame, Escape,
	/// "type TEXT" for the mail box or "wait SECONDS". Returns the frames to wait.
	/// </summary>
	public int Input(string line)
	{
		string[] words = line.Trim().Split(new[]{ ' ' }, 2);
		MethodInfo handler = typeof(GUIManager).GetMethod(words[0], Type.EmptyTypes);
		switch (words[0])
		{
			case "":
				break;
			case "Fire1": case "Fire2": case "Fire3": case "Jump": case "Pause": case "Reset":
				EngineHost.ButtonDown(words[0]);
				break;
			case "Escape":
				EngineHost.KeyUp(KeyCode.Escape);
				break;
			case "type":
				mGUIManager.mMailTextBox.Text = words.Length > 1 ? words[1] : string.Empty;
				break;
			case "wait":
				float seconds;
				if (words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					return (int)Math.Round(seconds * 60f);
				Console.WriteLine("unknown input: " + line);
				break;
			default:
				if (handler == null)
					Console.WriteLine("unknown input: " + line);
				else
					handler.Invoke(mGUIManager, null);
				break;
		}
		return 0;
	}

	/// <summary>Each input in turn, a frame after each, as the start runs them.</summary>
	public void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			int frames = Input(line);
			Step();
			Run(frames / 60f);
		}
	}
}

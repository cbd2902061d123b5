// Stand-in for UnityEngine, the Unity 4 engine: only the members the game's scripts call. It holds the
// live objects and runs their messages the way the engine does; renderers, meshes, cameras and
// textures hold values only and nothing is drawn. EngineHost is the one class that is not Unity's:
// the host loads a scene through it, sets the input of a frame and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		internal static List<Action> sNextFrame = new List<Action>();
		internal static List<Object> sDestroyed = new List<Object>();
		internal static bool sLoaded;
		internal static float sFixedTime;
		internal static HashSet<string> sButtonsDown = new HashSet<string>();
		internal static HashSet<KeyCode> sKeysUp = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static bool quit;

		/// <summary>Drops the objects of the last scene; objects made from now on belong to the new one.</summary>
		public static void NewScene()
		{
			sBehaviours.Clear();
			sNextFrame.Clear();
			sDestroyed.Clear();
			sLoaded = false;
			quit = false;
			Time.time = 0f;
			sFixedTime = 0f;
			Time.frameCount = 0;
			Social.Reset();
		}

		/// <summary>Awake and OnEnable for the scene's objects in scene order; later components wake at once.</summary>
		public static void Load()
		{
			sLoaded = true;
			foreach (MonoBehaviour behaviour in sBehaviours.ToArray())
				behaviour.Wake();
		}

		public static void ButtonDown(string button) { sButtonsDown.Add(button); }
		public static void KeyUp(KeyCode key) { sKeysUp.Add(key); }

		/// <summary>Tells every behaviour that the app left (true) or came back to (false) the foreground.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour behaviour in sBehaviours.ToArray())
				if (behaviour.Runs) behaviour.Send("OnApplicationPause", paused);
		}

		/// <summary>One frame of 1/60 s: Start, FixedUpdate at 50 Hz, Update, Invoke, coroutines, end of frame.</summary>
		public static void Step()
		{
			// Each frame lasts exactly 1/60 s here, whereas in Unity deltaTime is the measured
			// length of the last frame. Against the 0.02 s fixed step, this makes FixedUpdate run
			// in about five frames of six and never more than once in a frame.
			Time.deltaTime = 1f / 60f;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Action[] later = sNextFrame.ToArray();
			sNextFrame.Clear();
			foreach (Action action in later)
				action();
			MonoBehaviour[] list = sBehaviours.ToArray();
			foreach (MonoBehaviour b in list)
				if (b.Runs && !b.mStarted) { b.mStarted = true; b.Send("Start"); }
			while (sFixedTime + Time.fixedDeltaTime <= Time.time)
			{
				sFixedTime += Time.fixedDeltaTime;
				foreach (MonoBehaviour b in list)
					if (b.Runs && b.mStarted) b.Send("FixedUpdate");
			}
			foreach (MonoBehaviour b in list)
				if (b.Runs && b.mStarted) b.Send("Update");
			foreach (MonoBehaviour b in list)
				b.RunTimers(false);
			foreach (MonoBehaviour b in list)
				b.RunTimers(true);
			sButtonsDown.Clear();
			sKeysUp.Clear();
			foreach (Object obj in sDestroyed.ToArray())
				obj.Kill();
			sDestroyed.Clear();
		}
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public class Object
	{
		public string name;
		public HideFlags hideFlags;
		internal bool mDestroyed;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) && IsNull(b) || ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>The object goes at the end of the frame, as in the engine.</summary>
		public static void Destroy(Object obj)
		{
			if (obj) EngineHost.sDestroyed.Add(obj);
		}

		internal virtual void Kill() { mDestroyed = true; }
	}

	public class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		bool mActive = true;
		public int layer;
		public Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			component.name = name;
			mComponents.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				EngineHost.sBehaviours.Add(behaviour);
				if (EngineHost.sLoaded) behaviour.Wake();
			}
			return component;
		}

		public Component GetComponent(string type)
		{
			return mComponents.Find(c => { for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return true; return false; });
		}

		public T GetComponent<T>() where T : Component { return mComponents.OfType<T>().FirstOrDefault(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy { get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		IEnumerable<MonoBehaviour> Behaviours()
		{
			return mComponents.OfType<MonoBehaviour>().Concat(transform.mChildren.ToArray().SelectMany(c => c.gameObject.Behaviours()));
		}

		public void SetActive(bool value)
		{
			List<MonoBehaviour> behaviours = Behaviours().ToList();
			List<bool> ran = behaviours.Select(b => b.Runs).ToList();
			mActive = value;
			for (int k = 0; k < behaviours.Count; k++)
				if (ran[k] != behaviours[k].Runs) behaviours[k].Send(ran[k] ? "OnDisable" : "OnEnable");
		}

		internal override void Kill()
		{
			if (mDestroyed) return;
			foreach (Transform child in transform.mChildren.ToArray())
				child.gameObject.Kill();
			foreach (Component component in mComponents.ToArray())
				component.Kill();
			transform.parent = null;
			base.Kill();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal override void Kill()
		{
			if (mDestroyed) return;
			gameObject.mComponents.Remove(this);
			base.Kill();
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();

		public Vector3 position
		{
			// Only the parents' positions are added; Unity also applies the parents' rotation and
			// scale to the world position, which this stub ignores.
			get { return mParent != null ? mParent.position + localPosition : localPosition; }
			set { localPosition = mParent != null ? value - mParent.position : value; }
		}

		/// <summary>Setting the parent keeps the world position, as the engine does.</summary>
		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 world = position;
				if (mParent != null) mParent.mChildren.Remove(this);
				mParent = value;
				if (mParent != null) mParent.mChildren.Add(this);
				position = world;
			}
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				MonoBehaviour behaviour = this as MonoBehaviour;
				bool ran = behaviour != null && behaviour.Runs;
				mEnabled = value;
				if (behaviour != null && ran != behaviour.Runs) behaviour.Send(ran ? "OnDisable" : "OnEnable");
			}
		}
	}

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator mRoutine;
		internal object mWait;
		internal float mResumeAt;
		internal int mFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
		bool mAwake;
		internal bool mStarted;
		List<Coroutine> mCoroutines = new List<Coroutine>();
		List<KeyValuePair<float, string>> mInvokes = new List<KeyValuePair<float, string>>();

		internal bool Runs { get { return !mDestroyed && mAwake && enabled && gameObject.activeInHierarchy; } }

		internal void Wake()
		{
			if (mAwake) return;
			mAwake = true;
			Send("Awake");
			if (Runs) Send("OnEnable");
		}

		/// <summary>Calls the message by name, public or not, as the engine does.</summary>
		internal void Send(string message, params object[] args)
		{
			string key = GetType().FullName + "." + message;
			MethodInfo method;
			if (!sMethods.TryGetValue(key, out method))
				sMethods[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			try { method.Invoke(this, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		public void Invoke(string methodName, float time)
		{
			mInvokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { mRoutine = routine };
			mCoroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		void Advance(Coroutine c)
		{
			if (!c.mRoutine.MoveNext())
			{
				mCoroutines.Remove(c);
				return;
			}
			c.mWait = c.mRoutine.Current;
			c.mFrame = Time.frameCount;
			WaitForSeconds seconds = c.mWait as WaitForSeconds;
			if (seconds != null) c.mResumeAt = Time.time + seconds.mSeconds;
		}

		internal void RunTimers(bool endOfFrame)
		{
			if (mDestroyed) return;
			if (!endOfFrame)
			{
				foreach (KeyValuePair<float, string> invoke in mInvokes.ToArray())
				{
					if (invoke.Key > Time.time) continue;
					mInvokes.Remove(invoke);
					Send(invoke.Value);
				}
			}
			foreach (Coroutine c in mCoroutines.ToArray())
			{
				if (mDestroyed || (c.mWait is WaitForEndOfFrame) != endOfFrame) continue;
				WWW www = c.mWait as WWW;
				if (c.mWait == null && c.mFrame < Time.frameCount || c.mWait is WaitForSeconds && c.mResumeAt <= Time.time
					|| www != null && www.isDone || endOfFrame)
					Advance(c);
			}
		}

		internal override void Kill()
		{
			if (mDestroyed) return;
			if (Runs) Send("OnDisable");
			if (mAwake) Send("OnDestroy");
			base.Kill();
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0f) { }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
	}

	public static class Random
	{
		static System.Random sRandom = new System.Random();
		public static int seed { set { sRandom = new System.Random(value); } }
		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) { return sRandom.Next(min, max); }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 1f / 60f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static bool GetButtonDown(string buttonName) { return EngineHost.sButtonsDown.Contains(buttonName); }
		public static bool GetKeyUp(KeyCode key) { return EngineHost.sKeysUp.Contains(key); }
		public static int touchCount { get { return EngineHost.touches.Length; } }
		public static Touch[] touches { get { return EngineHost.touches; } }
		public static Vector3 acceleration { get { return EngineHost.acceleration; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here; in Unity it is true only in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>In memory, kept across scene loads in one process.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> sInts = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int value; return sInts.TryGetValue(key, out value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { sInts[key] = value; }
		public static void DeleteAll() { sInts.Clear(); }
	}

	public static class Application
	{
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
		/// <summary>
		/// Only prints and sets EngineHost.quit, and the process goes on, unlike a Unity player,
		/// which closes.
		/// </summary>
		public static void Quit() { Console.WriteLine("[quit]"); EngineHost.quit = true; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Gives the host machine's name, where Unity on a device gives the device's model.
		/// </summary>
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool mInstanced;

		/// <summary>Reading it gives this renderer its own copy of the material, as in the engine.</summary>
		public Material material
		{
			get
			{
				if (!mInstanced && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
				mInstanced = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; mInstanced = false; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object { }

	public class Texture : Object
	{
		public int width, height, anisoLevel;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public bool generateMips = true;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		/// <summary>
		/// Nothing is allocated and the depth is ignored; Create always reports success here, while
		/// Unity's can fail.
		/// </summary>
		public bool Create() { return true; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture;
		Dictionary<string, Color> mColors = new Dictionary<string, Color>();

		/// <summary>
		/// The source text is only kept as the shader's name, where Unity 4 compiles it into a
		/// shader.
		/// </summary>
		public Material(string contents) { shader = new Shader { name = contents }; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			mColors = new Dictionary<string, Color>(source.mColors);
		}

		public void SetColor(string propertyName, Color value) { mColors[propertyName] = value; }
		/// <summary>
		/// Returns true with no effect; in Unity it activates the pass for the GL drawing that
		/// follows.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize;
		public RenderTexture targetTexture;
		public int renderCount;
		/// <summary>
		/// Only counts the call; Unity draws the camera's view into targetTexture or onto the
		/// screen.
		/// </summary>
		public void Render() { renderCount++; }
	}

	/// <summary>Keeps the vertices drawn, with their colour.</summary>
	public static class GL
	{
		public const int LINES = 1;
		public static List<KeyValuePair<Vector3, Color>> drawn = new List<KeyValuePair<Vector3, Color>>();
		static Color sColor;
		static int sMode = -1;
		/// <summary>
		/// Both do nothing here, while Unity saves and restores the current matrices.
		/// </summary>
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void Begin(int mode) { sMode = mode; }
		public static void End() { sMode = -1; }
		public static void Color(Color c) { sColor = c; }
		public static void Vertex3(float x, float y, float z)
		{
			if (sMode != -1) drawn.Add(new KeyValuePair<Vector3, Color>(new Vector3(x, y, z), sColor));
		}
	}

	public class TextAsset : Object { }

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>Play prints the clip's name; the source is busy for the clip's length, or while it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float mStartedAt = -1f;

		public bool isPlaying { get { return mStartedAt >= 0f && clip != null && (loop || Time.time < mStartedAt + clip.length); } }
		public void Play()
		{
			mStartedAt = Time.time;
			Console.WriteLine("[audio] " + (clip != null ? clip.name : "no clip"));
		}
		public void Stop() { mStartedAt = -1f; }
	}

	/// <summary>A real HTTP GET through HttpClient, so the standard proxy setting applies.</summary>
	public class WWW : YieldInstruction
	{
		System.Threading.Tasks.Task<string> mTask;

		public WWW(string url)
		{
			mTask = new HttpClient().GetStringAsync(url);
		}

		public bool isDone { get { return mTask.IsCompleted; } }
		public string error { get { return isDone && !mTask.IsCompletedSuccessfully ? mTask.Exception.InnerException.Message : null; } }
		public string data { get { return mTask.IsCompletedSuccessfully ? mTask.Result : string.Empty; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public class LocalUser
	{
		public bool authenticated;
		/// <summary>Succeeds on the next frame once a platform is active; fails while none is.</summary>
		public void Authenticate(Action<bool> callback)
		{
			EngineHost.sNextFrame.Add(() =>
			{
				authenticated = Social.Active != null;
				callback(authenticated);
			});
		}
	}

	/// <summary>Keeps the reported scores and progress; the UI calls print what is kept.</summary>
	public static class Social
	{
		public static object Active;
		public static LocalUser localUser = new LocalUser();
		public static Dictionary<string, long> scores = new Dictionary<string, long>();
		public static Dictionary<string, double> progress = new Dictionary<string, double>();

		internal static void Reset()
		{
			Active = null;
			localUser = new LocalUser();
			scores.Clear();
			progress.Clear();
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (localUser.authenticated) scores[board] = score;
			callback(localUser.authenticated);
		}

		public static void ReportProgress(string achievementID, double progressDone, Action<bool> callback)
		{
			if (localUser.authenticated) progress[achievementID] = progressDone;
			callback(localUser.authenticated);
		}

		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("[leaderboards] " + string.Join(", ", scores.Select(s => s.Key + ": " + s.Value)));
		}

		public static void ShowAchievementsUI()
		{
			Console.WriteLine("[achievements] " + string.Join(", ", progress.Select(p => p.Key + ": " + p.Value)));
		}
	}

	/// <summary>Keeps the calls made on it; a static field answers as an object named after it.</summary>
	public class AndroidJavaObject
	{
		public string className;
		public List<string> calls = new List<string>();

		/// <summary>
		/// The arguments are ignored; Unity passes them to the Java constructor.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			calls.Add(methodName + "(" + string.Join(", ", args) + ")");
			if (methodName == "startActivity")
				Console.WriteLine("[android] " + className + ".startActivity: " + args[0]);
		}

		/// <summary>
		/// Unlike Unity, which calls the Java method and converts what it returns, this records the
		/// call and returns the object itself, so chained calls on an intent collect in one calls
		/// list. Asking for a type the object is not, such as string, throws InvalidCastException.
		/// </summary>
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return (ReturnType)(object)this;
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			string field = className + "." + fieldName;
			return typeof(FieldType) == typeof(string) ? (FieldType)(object)field : (FieldType)(object)new AndroidJavaObject(field);
		}

		public override string ToString() { return className + (calls.Count > 0 ? " " + string.Join(" ", calls) : ""); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

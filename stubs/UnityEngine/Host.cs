// Stand-in for the engine's own part (its player loop, scene loading, input and screen): the host that tests
// and the example use to build scenes, feed input, run frames and read what the engine showed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		#region Engine state (internal)

		/// <summary>Every GameObject not yet destroyed (prefab templates too), in creation order.</summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<(string, string), object> androidAnswers = new Dictionary<(string, string), object>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		private static string pendingScene;
		private static string ownTemp;

		/// <summary>True while Step runs a frame.</summary>
		internal static bool inStep;

		/// <summary>True while a scene builder runs: Awake and OnEnable wait until the whole scene is built.</summary>
		internal static bool loading;

		/// <summary>The GameObjects in play (not destroyed, not a prefab template), active or not.</summary>
		internal static IEnumerable<GameObject> LiveObjects
		{
			get { return objects.Where(o => o.Live).ToArray(); }
		}

		#endregion

		#region Settings

		public static string AssetsPath { get; } = FindAssets();

		private static string persistentDataPath;

		/// <summary>A new temporary folder unless the host sets one (made when first asked for).</summary>
		public static string PersistentDataPath
		{
			get { return persistentDataPath ?? (persistentDataPath = NewTempFolder()); }
			set { persistentDataPath = value; }
		}

		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static int ScreenWidth { get; set; } = 640;

		public static int ScreenHeight { get; set; } = 1136;

		/// <summary>Debug.isDebugBuild.</summary>
		public static bool IsDebugBuild { get; set; } = true;

		public static Vector3 MousePosition { get; set; }

		public static Touch[] Touches { get; set; } = new Touch[0];

		#endregion

		#region Output

		/// <summary>Everything shown, as "kind: text".</summary>
		public static List<string> Shown { get; } = new List<string>();

		/// <summary>Gets each shown line too; null for none.</summary>
		public static Action<string> Output { get; set; } = Console.WriteLine;

		/// <summary>Native calls, as "class.method(arg, arg)".</summary>
		public static List<string> AndroidCalls { get; } = new List<string>();

		public static void Show(string kind, string text)
		{
			string line = kind + ": " + text;
			Shown.Add(line);
			Output?.Invoke(line);
		}

		#endregion

		#region Control

		/// <summary>Forgets every object, scene, resource, saved setting in memory, input and output.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToArray())
			{
				o.Forget();
			}
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			resources.Clear();
			scenes.Clear();
			androidAnswers.Clear();
			AndroidCalls.Clear();
			Shown.Clear();
			pendingScene = null;
			inStep = loading = false;

			Time.Reset();
			Input.Reset();
			Random.Reset();
			PlayerPrefs.Reset();
			Physics2D.Reset();
			Advertisements.Advertisement.Reset();
			Resources.UnloadUnusedAssets();
			MousePosition = Vector3.zero;
			Touches = new Touch[0];
			ScreenWidth = 640;
			ScreenHeight = 1136;
			IsDebugBuild = true;
			Platform = RuntimePlatform.LinuxPlayer;
			if (ownTemp != null && PersistentDataPath == ownTemp)
			{
				try { Directory.Delete(ownTemp, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
			}
			PersistentDataPath = NewTempFolder();
		}

		/// <summary>
		/// One frame: Start (once, before the first Update), Update, coroutines, LateUpdate, the 2D trigger pass,
		/// then the end of the frame: WaitForEndOfFrame resumes, destroyed objects go, a scene load happens.
		/// </summary>
		public static void Step(float deltaTime = 1f / 30)
		{
			if (inStep)
			{
				throw new InvalidOperationException("Host.Step was called inside a frame.");
			}
			inStep = true;
			try
			{
				FlushDestroyed();
				Time.Advance(deltaTime);
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.Running && !b.started)
					{
						b.started = true;
						Message(b, "Start");
					}
				}
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.Running && b.started) { Message(b, "Update"); }
				}
				RunCoroutines(false);
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.Running && b.started) { Message(b, "LateUpdate"); }
				}
				Physics2D.StepTriggers();
				RunCoroutines(true);
				FlushDestroyed();
			}
			finally
			{
				inStep = false;
				Input.EndFrame();
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadSceneNow(scene);
			}
		}

		/// <summary>Steps frames of deltaTime until seconds have passed.</summary>
		public static void Run(float seconds, float deltaTime = 1f / 30)
		{
			int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				Step(deltaTime);
			}
		}

		/// <summary>LoadScene(name) destroys the objects not kept by DontDestroyOnLoad, then runs build.</summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Resources.Load(path) answers asset.</summary>
		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
		}

		/// <summary>A template GameObject: it and its children get no Awake, Start or Update; Instantiate makes live copies.</summary>
		public static GameObject CreatePrefab(string name)
		{
			return new GameObject(name) { template = true };
		}

		#endregion

		#region Input and the device

		/// <summary>GetMouseButtonDown / Up answer true during the next frame after a change.</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			Input.Set(Input.buttons, button, pressed);
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			Input.Set(Input.keys, (int)key, pressed);
		}

		/// <summary>Typed native calls of that class and method answer value.</summary>
		public static void SetAndroidAnswer(string className, string method, object value)
		{
			androidAnswers[(className, method)] = value;
		}

		internal static bool TryGetAndroidAnswer(string className, string method, out object value)
		{
			return androidAnswers.TryGetValue((className, method), out value);
		}

		/// <summary>What the native side's UnitySendMessage does: GameObject.Find(objectName).SendMessage(method, value).</summary>
		public static void UnitySendMessage(string objectName, string method, string value)
		{
			GameObject target = GameObject.Find(objectName);
			if (target == null)
			{
				Debug.LogError("UnitySendMessage: object " + objectName + " not found");
				return;
			}
			target.SendMessage(method, value);
		}

		#endregion

		#region The player loop (internal)

		internal static void LoadScene(string name)
		{
			Show("scene", name);
			if (inStep)
			{
				pendingScene = name;
			}
			else
			{
				LoadSceneNow(name);
			}
		}

		private static void LoadSceneNow(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			foreach (GameObject o in objects.ToArray())
			{
				if (!o.gone && !o.template && !o.dontDestroy && o.transform.parent == null)
				{
					o.DestroyNow();
				}
			}
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
				foreach (GameObject o in objects.ToArray())
				{
					if (o.transform.parent == null) { o.Refresh(); }
				}
			}
		}

		/// <summary>The running behaviours (awake, enabled, on an active live object), in creation order.</summary>
		private static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject o in objects)
			{
				foreach (Component c in o.components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.Running) { list.Add(b); }
				}
			}
			return list;
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && co.Ready(endOfFrame)) { co.Resume(); }
			}
			coroutines.RemoveAll(co => co.done);
		}

		internal static void FlushDestroyed()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				o.DestroyNow();
			}
		}

		/// <summary>Calls a message (Awake, Update, ...) if the behaviour's class declares it, on any access level.</summary>
		internal static void Message(MonoBehaviour b, string name)
		{
			MethodInfo method = FindMethod(b.GetType(), name, 0);
			if (method != null) { Call(b, method, null); }
		}

		/// <summary>The most derived instance method of that name and parameter count, on any access level.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, parameters), out found)) { return found; }
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters);
			}
			return methods[(type, name, parameters)] = found;
		}

		/// <summary>Invokes as the engine does: an exception is logged and the frame goes on.</summary>
		internal static object Call(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				LogException(e);
				return null;
			}
		}

		internal static void LogException(Exception e)
		{
			Show("log", e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		#endregion

		#region Folders

		private static string FindAssets()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string assets = Path.Combine(dir.FullName, "Assets");
				if (Directory.Exists(assets)) { return assets; }
			}
			return Path.Combine(AppContext.BaseDirectory, "Assets");
		}

		private static string NewTempFolder()
		{
			ownTemp = Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(ownTemp);
			return ownTemp;
		}

		#endregion
	}
}

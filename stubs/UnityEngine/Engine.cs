// Stand-in for the Unity engine (UnityEngine), so that the game's scripts build and run without it:
// the host's side (Engine: the frame loop, the input a user gives, what the screen shows, the log)
// and the static services that the scripts read: Time, Input, Application, PlayerPrefs, Debug.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector2? click;
		internal static string typed = "";
		internal static Rect? focus;
		internal static List<GUILine> drawing = new List<GUILine>();
		internal static int levelToLoad = -1;

		/// <summary>What the last OnGUI pass drew, one line a control.</summary>
		public static List<GUILine> Screen = new List<GUILine>();

		/// <summary>Every line that Debug.Log wrote.</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>Every exception that a script threw; the engine logs it and goes on, as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		public static void Reset()
		{
			foreach (GameObject gameObject in objects)
				gameObject.destroyed = true;
			objects.Clear();
			PlayerPrefs.values.Clear();
			Time.time = Time.deltaTime = Time.fixedDeltaTime = 0;
			Time.timeScale = 1;
			held.Clear();
			down.Clear();
			up.Clear();
			axes.Clear();
			click = null;
			typed = "";
			focus = null;
			Screen = new List<GUILine>();
			Log.Clear();
			Errors.Clear();
			Application.loadedLevel = 0;
			Application.levelCount = 0;
			levelToLoad = -1;
		}

		/// <summary>Plays one frame of the given length.</summary>
		public static void Step(float seconds)
		{
			Time.fixedDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			for (List<MonoBehaviour> asleep = Scripts(b => !b.woken); asleep.Count > 0; asleep = Scripts(b => !b.woken))
				foreach (MonoBehaviour script in asleep)
				{
					script.woken = true;
					Call(script, "Main", null);
					Call(script, "Awake", null);
				}
			foreach (MonoBehaviour script in Scripts(b => !b.started && b.enabled))
			{
				script.started = true;
				Call(script, "Start", null);
			}
			if (Time.timeScale != 0)
				Broadcast("FixedUpdate");
			Broadcast("Update");
			Broadcast("LateUpdate");
			drawing = new List<GUILine>();
			Broadcast("OnGUI");
			Screen = drawing;
			click = null;
			typed = "";
			down.Clear();
			up.Clear();
			if (levelToLoad >= 0)
			{
				foreach (GameObject gameObject in objects.ToArray())
					if (!Kept(gameObject))
					{
						gameObject.destroyed = true;
						objects.Remove(gameObject);
					}
				Application.loadedLevel = levelToLoad;
				levelToLoad = -1;
			}
		}

		public static void Press(string key)
		{
			held.Add(key);
			down.Add(key);
		}

		public static void Release(string key)
		{
			held.Remove(key);
			up.Add(key);
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		/// <summary>A click at a point in GUI coordinates, for the next frame's OnGUI.</summary>
		public static void Click(float x, float y)
		{
			click = new Vector2(x, y);
		}

		/// <summary>Text typed into the focused TextField during the next frame.</summary>
		public static void Type(string text)
		{
			typed += text;
		}

		private static bool Kept(GameObject gameObject)
		{
			for (Transform t = gameObject.transform; t != null; t = t.parent)
				if (t.gameObject.keepOnLoad)
					return true;
			return false;
		}

		private static List<MonoBehaviour> Scripts(Predicate<MonoBehaviour> which)
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject gameObject in objects.ToArray())
				if (gameObject.active)
					foreach (Component component in gameObject.components.ToArray())
					{
						MonoBehaviour script = component as MonoBehaviour;
						if (script != null && which(script))
							found.Add(script);
					}
			return found;
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour script in Scripts(b => b.enabled && b.started))
				if (script.gameObject.active && !script.destroyed)
					Call(script, message, null);
		}

		// Calls the method of that name, public or not, passing the value where it takes one.
		internal static void Call(Component target, string name, object value)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + name;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
						if (candidate.Name == name && candidate.GetParameters().Length <= 1)
							method = candidate;
				methods[key] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Console.Error.WriteLine(type.Name + "." + name + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Input
	{
		public static bool GetKey(string name) { return Engine.held.Contains(name); }
		public static bool GetKeyDown(string name) { return Engine.down.Contains(name); }
		public static bool GetKeyUp(string name) { return Engine.up.Contains(name); }
		public static bool GetButton(string name) { return Engine.held.Contains(name); }

		public static float GetAxis(string name)
		{
			float value;
			return Engine.axes.TryGetValue(name, out value) ? value : 0;
		}
	}

	public static class Application
	{
		/// <summary>The level being played; the host sets it when it builds one.</summary>
		public static int loadedLevel { get; set; }

		/// <summary>How many levels the build holds; the host sets it.</summary>
		public static int levelCount { get; set; }

		public static void LoadLevel(int index)
		{
			Engine.levelToLoad = index;
		}

		public static bool CanStreamedLevelBeLoaded(int levelIndex)
		{
			return levelIndex >= 0 && levelIndex < levelCount;
		}

		public static float GetStreamProgressForLevel(int levelIndex)
		{
			return CanStreamedLevelBeLoaded(levelIndex) ? 1 : 0;
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }

		private static T Get<T>(string key, T missing)
		{
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : missing;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Console.WriteLine(line);
			Engine.Log.Add(line);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		// Drawing is not simulated.
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}
}

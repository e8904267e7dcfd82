// Stand-in for the Unity engine: the player loop, scenes, time, input, the application and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>The host's side: the scenes in build order, one frame of the player loop, and the input for the next frame.</summary>
	public static class Engine {
		public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		/// <summary>What the last frame's OnGUI calls drew, one line an item.</summary>
		public static readonly List<string> screen = new List<string>();
		public static Vector2? tap;
		public static Vector2? drag;
		public static KeyCode? key;
		public static bool quit;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> fresh = new List<Component>();
		/// <summary>Invokes and coroutine steps, each due at a time of the game.</summary>
		internal static readonly List<(float due, Action act)> invokes = new List<(float, Action)>();
		internal static readonly List<(float due, Action act)> destroys = new List<(float, Action)>();
		static int load = -1, load_delay;
		static AsyncOperation loading;

		public static void Print(object line) => Console.WriteLine(line);

		public static void Frame() {
			// Game time grows by a fixed 0.02 s times timeScale each frame, unlike Unity, where it
			// follows the real frame time.
			Time.time += Time.deltaTime;
			screen.Clear();
			var born = fresh.ToList();
			fresh.Clear();
			born.ForEach(c => Call(c, "Awake"));
			born.ForEach(c => Call(c, "Start"));
			// FixedUpdate runs exactly once each frame, right after Update. Unity's fixed timestep
			// may run it zero or several times a frame.
			foreach (var message in new[] { "Update", "FixedUpdate", "OnGUI" }) {
				foreach (var c in objects.Where(o => o.activeSelf).SelectMany(o => o.components).Except(fresh).ToList()) {
					if (message == "OnGUI") GUI.matrix = Matrix4x4.identity;
					Call(c, message);
				}
			}
			tap = drag = null;
			key = null;
			RunDue(invokes);
			RunDue(destroys);
			if (load >= 0 && load_delay-- == 0) LoadNow();
		}

		static void RunDue(List<(float due, Action act)> list) {
			foreach (var t in list.Where(t => t.due <= Time.time + 0.0001f).ToList()) {
				list.Remove(t);
				t.act();
			}
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) invokes.Add((Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0), () => {
				if (owner.gameObject) Resume(owner, routine);
			}));
		}

		/// <summary>Calls a message by name, private ones too; false where the component has no such method.</summary>
		internal static bool Call(Component c, string name, object arg = null) {
			MethodInfo m = c.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m == null) return false;
			object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			return true;
		}

		internal static AsyncOperation Load(int index, int delay) {
			load = index;
			load_delay = delay;
			return loading = new AsyncOperation();
		}

		static void LoadNow() {
			objects.ForEach(o => o.destroyed = true);
			objects.Clear();
			fresh.Clear();
			invokes.Clear();
			destroys.Clear();
			Print("load scene " + scenes[load].name);
			scenes[load].build();
			Application.loadedLevel = load;
			loading.isDone = true;
			load = -1;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float time;
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Always Android here, unlike Unity, which reports the real platform.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static void LoadLevel(int index) => Engine.Load(index, 0);
		public static void LoadLevel(string name) => LoadLevel(Engine.scenes.FindIndex(s => s.name == name));
		public static AsyncOperation LoadLevelAsync(string name) => Engine.Load(Engine.scenes.FindIndex(s => s.name == name), 1);
		public static void OpenURL(string url) => Engine.Print("open " + url);
		public static void Quit() {
			Engine.Print("quit");
			Engine.quit = true;
		}
	}

	public class AsyncOperation {
		public bool isDone;
	}

	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1280 by 800, unlike Unity's real screen size, so the scripts' GUI scale factors
		/// come out as 1.
		/// </summary>
		public static int width => 1280;
		public static int height => 800;
		public static int sleepTimeout;
		public static ScreenOrientation orientation;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Input {
		public static bool GetKeyUp(KeyCode key) => Engine.key == key;
		public static Touch[] touches => Engine.drag is Vector2 d ? new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = d } } : new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	/// <summary>Kept as on a phone, in playerprefs.txt of the working folder, one key=value a line.</summary>
	public static class PlayerPrefs {
		const string file = "playerprefs.txt";
		/// <summary>
		/// Read once from the file. Every set rewrites the whole file at once, unlike Unity, which
		/// writes on Save or when the application quits.
		/// </summary>
		static readonly Dictionary<string, string> values = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static string GetString(string key) => values.GetValueOrDefault(key, "");
		public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => SetString(key, value.ToString());
		public static void SetString(string key, string value) {
			values[key] = value;
			Save();
		}
		public static void DeleteAll() {
			values.Clear();
			Save();
		}
		static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
	}

	public static class Debug {
		public static void Log(object message) => Engine.Print(message);
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved }
	public enum RuntimePlatform { Android }
	public enum ScreenOrientation { Landscape }
	public enum SendMessageOptions { RequireReceiver }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}
	public class HideInInspector : Attribute { }
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}

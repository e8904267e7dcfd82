// The start: does the host's part. It builds in code the two scenes that Unity's editor would have
// saved, loads the first, and turns typed commands into taps, keys and drags.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	public static void Main() {
		Start();
		Show();
		// Ends when the game sets Engine.quit, when input runs out, or on a line that is just
		// quit. The screen is printed after every command.
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit";) {
			Do(line);
			Show();
		}
	}

	/// <summary>Registers the scenes in build order and loads scene 0.</summary>
	public static void Start() {
		Engine.scenes.Clear();
		Engine.scenes.Add(("main_menu", MainMenu));
		Engine.scenes.Add(("1", Level));
		Engine.quit = false;
		Time.timeScale = 1;
		// The load is only queued here. The first Frame builds scene 0 at its end, and the second
		// runs the new components' Awake and Start and draws the first screen.
		Application.LoadLevel(0);
		Engine.Frame();
		Engine.Frame();
	}

	public static void Do(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault()) {
			case "click":
				Engine.tap = new Vector2(Number(w[1]), Number(w[2]));
				Engine.Frame();
				break;
			case "key" when w[1] == "escape":
				Engine.key = KeyCode.Escape;
				Engine.Frame();
				break;
			case "drag":
				Engine.drag = new Vector2(Number(w[1]), Number(w[2]));
				Engine.Frame();
				break;
			case "collide":
				GameObject.FindGameObjectWithTag(w[1])?.SendMessage("OnCollisionEnter", new Collision());
				break;
			case "send":
				// An int is tried before bool.Parse, so health_changes 60 passes the int 60 and
				// game_is_ended True passes true.
				object arg = w.Length < 4 ? null : int.TryParse(w[3], out int n) ? n : bool.Parse(w[3]);
				GameObject.FindGameObjectWithTag(w[1])?.SendMessage(w[2], arg);
				break;
			case "wait":
				// Each frame is 0.02 s. The 0.001 margin keeps float sums from adding an extra
				// frame, so wait 0.28 runs exactly 14. The step ignores timeScale, so this counts
				// frames, not game time.
				for (float t = 0; t < Number(w[1]) - 0.001f; t += 0.02f) Engine.Frame();
				break;
			default:
				Console.WriteLine("commands: click X Y, key escape, drag DX DY, collide TAG, send TAG METHOD [ARG], wait SECONDS, quit");
				break;
		}
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Show() {
		Engine.screen.ForEach(Console.WriteLine);
		Vector3 e = Camera.main.transform.rotation.eulerAngles;
		Console.WriteLine(FormattableString.Invariant($"view pitch {e.x:0.#} yaw {e.y:0.#}"));
	}

	static void MainMenu() {
		cell = 0;
		MainCamera();
		var menu = new GameObject("menu");
		var m = menu.AddComponent<main_menu>();
		// Arrays are made here because Blank fills the elements of an existing array but leaves a
		// null array null.
		m.mission_selection_btn = new GUIStyle[3];
		m.mission_selection_btnR = new Rect[3];
		m.level_btnR = new Rect[11];
		m.adv_obj = new GameObject("adv_obj") { tag = "adv_obj" };
		Blank(m);
		// Sharing this object lets the store's SendMessage calls reach the menu script. With no
		// InGameGUI beside it, the store acts as the menu's shop and its play sends start_play.
		Blank(menu.AddComponent<store>());
		new GameObject("ads_obj") { tag = "ads_obj" }.AddComponent<ads>();
	}

	static void Level() {
		cell = 0;
		MainCamera().AddComponent<MouseLook>();
		new GameObject("env") { tag = "env" }.AddComponent<array_start_pos>().rot_x_limits = new Vector3(60, -60, 35);
		var gui = new GameObject("ingamegui") { tag = "ingamegui" };
		var g = gui.AddComponent<InGameGUI>();
		g.win_label_R = new Rect[4];
		g.final_buttonsR = new Rect[3];
		Blank(g);
		Blank(gui.AddComponent<store>());
		gui.AddComponent<GameManager>();
		// Its Start finds ingamegui by tag. Every Awake of a frame runs before any Start, so
		// InGameGUI is already awake when it is handed the counts.
		new GameObject("air_strike_controller") { tag = "air_strike_controller" }.AddComponent<store_item_controller>();
		new GameObject("gui_buttons") { tag = "gui_buttons" };
		new GameObject("ads_obj") { tag = "ads_obj" }.AddComponent<ads>();
		foreach (string tag in new[] { "soldier", "soldier", "humvee", "humvee", "heli", "heli" }) new GameObject(tag) { tag = tag };
		var shell = new GameObject("shell") { tag = "shell" };
		shell.AddComponent<AudioSource>();
		var drop = shell.AddComponent<ShellDrop>();
		drop.Sounds = new AudioClip[3];
		drop.ParticleHit = new GameObject("particle");
		Blank(drop);
	}

	static GameObject MainCamera() {
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		Blank(camera.AddComponent<GameManager1>()).music = new GameObject("music").AddComponent<AudioSource>();
		return camera;
	}

	// Placeholder art and plain layout for what the scene leaves unset.
	static int cell;

	static T Blank<T>(T component) {
		// Uses the public instance fields of the static type T and writes every field back, which
		// a new Rect struct needs in order to land in the component.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) f.SetValue(component, Blank(f.FieldType, f.Name, f.GetValue(component)));
		return component;
	}

	static object Blank(Type type, string name, object value) {
		if (value is Array array) {
			// Elements are named field[i], which gives styles names like mission_selection_btn[0]
			// that the tests tap by.
			for (int i = 0; i < array.Length; i++) array.SetValue(Blank(type.GetElementType(), name + "[" + i + "]", array.GetValue(i)), i);
			return array;
		}
		// A grid of 12 columns below the (0, 0, 100, 100) more-games button.
		if (type == typeof(Rect)) return value.Equals(default(Rect)) ? new Rect(40 + cell % 12 * 100, 100 + cell++ / 12 * 50, 90, 40) : value;
		if (value != null) return value;
		if (type == typeof(Texture2D)) return new Texture2D { name = name };
		if (type == typeof(AudioClip)) return new AudioClip { name = name };
		if (type == typeof(GUIStyle)) return Style(name);
		if (type == typeof(GUISkin)) return new GUISkin { name = name, customStyles = Enumerable.Range(0, 20).Select(i => Style(name + i)).ToArray() };
		return null;
	}

	/// <summary>
	/// The stub's GUI.Button prints the name of normal.background, so the screen shows which of
	/// these three textures sits there, as in sound_btn.focused.
	/// </summary>
	static GUIStyle Style(string name) => new GUIStyle {
		name = name,
		normal = { background = new Texture2D { name = name + ".normal" } },
		active = { background = new Texture2D { name = name + ".active" } },
		focused = { background = new Texture2D { name = name + ".focused" } },
	};
}

// Stand-in for the Unity engine: objects of a scene, their components, and sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>True for a live object.</summary>
		public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Makes an empty object with the original's name plus (Clone), its tag, position and
			// rotation, and copies no components. Unity clones the whole object with its
			// components.
			var copy = new GameObject(original.name + "(Clone)") { tag = ((GameObject)original).tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Print("Instantiate " + copy.name);
			return copy;
		}

		/// <summary>Destroys a GameObject after t seconds of game time.</summary>
		public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((Time.time + t, () => {
			if (Engine.objects.Remove((GameObject)obj)) Engine.Print("Destroy " + obj.name);
			obj.destroyed = true;
		}));
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform = new Transform();
		internal readonly List<Component> components = new List<Component>();

		/// <summary>Joins the loaded scene.</summary>
		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Only sets the flag. Unlike Unity, no OnEnable or OnDisable is called.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		/// <summary>Awake and Start wait for the next frame, so that the scene sets the fields first.</summary>
		public T AddComponent<T>() where T : Component, new() {
			// Unity runs Awake inside AddComponent instead.
			var c = new T { gameObject = this, name = name };
			components.Add(c);
			Engine.fresh.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();

		/// <summary>Calls the method on each component; one that returns IEnumerator runs as a coroutine.</summary>
		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (var c in components.ToList()) received |= Engine.Call(c, methodName, value);
			if (!received) Engine.Print("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName);
	}

	public class Transform {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName);
	}

	public class MonoBehaviour : Component {
		public static void print(object message) => Engine.Print(message);

		public void Invoke(string methodName, float time) => Engine.invokes.Add((Time.time + time, () => {
			if (gameObject) Engine.Call(this, methodName);
		}));

		/// <summary>Runs the routine at once up to its first yield.</summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
	}

	public class Camera : Component {
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class AudioSource : Component {
		public float pitch = 1;
		bool muted;

		public bool mute {
			get => muted;
			set {
				if (value != muted) Engine.Print("mute " + name + " " + (value ? "on" : "off"));
				muted = value;
			}
		}

		/// <summary>
		/// Plays nothing; it only prints the clip's name and the current pitch.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => Engine.Print(FormattableString.Invariant($"play {clip.name} at pitch {pitch}"));
	}

	public class AudioClip : Object { }

	public class Texture2D : Object { }

	public class Collision { }
}

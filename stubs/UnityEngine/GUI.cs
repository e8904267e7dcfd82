// Stand-in for the Unity engine: immediate-mode GUI drawn as lines of a 1280 x 800 screen.
using System;

namespace UnityEngine {
	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>True to the first button drawn in a frame that holds that frame's tap.</summary>
		public static bool Button(Rect position, string text, GUIStyle style) {
			Rect r = matrix.Apply(position);
			Engine.screen.Add("button " + style.name + (style.normal?.background != null ? " " + style.normal.background.name : "") + " " + r);
			if (!(Engine.tap is Vector2 t) || !r.Contains(t)) return false;
			Engine.tap = null;
			return true;
		}

		public static void Label(Rect position, string text, GUIStyle style) => Engine.screen.Add("label \"" + text + "\" " + matrix.Apply(position));

		public static void DrawTexture(Rect position, Texture2D image) => Engine.screen.Add("texture " + image?.name + " " + matrix.Apply(position));
	}

	public class GUIStyle {
		public string name;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUISkin : Object {
		public GUIStyle[] customStyles;
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;

		public override string ToString() => FormattableString.Invariant($"{x} {y} {width} {height}");
	}

	/// <summary>Translation and scale only, which is all that the scripts' TRS calls use.</summary>
	public struct Matrix4x4 {
		Vector3 translation, scale;

		public static Matrix4x4 identity => TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { translation = pos, scale = s };

		internal Rect Apply(Rect r) => new Rect(r.x * scale.x + translation.x, r.y * scale.y + translation.y, r.width * scale.x, r.height * scale.y);
	}
}

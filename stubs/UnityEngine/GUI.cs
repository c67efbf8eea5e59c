// Stand-in for the Unity engine (UnityEngine), so that the game's scripts build and run without it:
// the immediate-mode GUI kept as text. Each control adds a line to what the OnGUI pass drew
// (Engine.Screen), and answers the click and typing that the host gave (Engine.Click, Engine.Type).
using System;

namespace UnityEngine
{
	/// <summary>One control that an OnGUI pass drew.</summary>
	public class GUILine
	{
		public string kind;
		public Rect rect;
		public string text;
		public string style;

		public override string ToString()
		{
			return kind + " " + rect + " \"" + text + "\"" + (style == null ? "" : " (" + style + ")");
		}
	}

	public class GUIStyle
	{
		public readonly string name;

		public GUIStyle(string name)
		{
			this.name = name;
		}

		public static implicit operator GUIStyle(string name)
		{
			return new GUIStyle(name);
		}
	}

	public class GUISkin : Object
	{
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class GUI
	{
		public static GUISkin skin;

		private static void Draw(string kind, Rect position, string text, GUIStyle style)
		{
			Engine.drawing.Add(new GUILine { kind = kind, rect = position, text = text, style = style == null ? null : style.name });
		}

		// True for the first control of the pass that holds the click; the click is then used up.
		private static bool Clicked(Rect position)
		{
			if (Engine.click == null || !position.Contains(Engine.click.Value))
				return false;
			Engine.click = null;
			return true;
		}

		public static void Label(Rect position, string text) { Draw("Label", position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text, style); }
		public static void Label(Rect position, Texture image) { Draw("Label", position, image == null ? "" : image.name, null); }
		public static void Box(Rect position, string text) { Draw("Box", position, text, null); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", position, text, style); }

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, null);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Draw("Button", position, text, style);
			return Clicked(position);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			if (Clicked(position))
				Engine.focus = position;
			if (Engine.focus.Equals(position) && Engine.typed != "")
			{
				text += Engine.typed;
				Engine.typed = "";
				if (text.Length > maxLength)
					text = text.Substring(0, maxLength);
			}
			Draw("TextField", position, text, null);
			return text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Vector2? point = Engine.click;
			if (Clicked(position))
				value = leftValue + (point.Value.x - position.x) / position.width * (rightValue - leftValue);
			Draw("HorizontalSlider", position, value.ToString("0.00"), null);
			return value;
		}
	}

	public static class GUIUtility
	{
		/// <summary>What the last RotateAroundPivot call turned the GUI by, and about which point.</summary>
		public static float angle;
		public static Vector2 pivot;

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUIUtility.angle = angle;
			pivot = pivotPoint;
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}
}

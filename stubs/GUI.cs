// Stand-in for the Unity engine's immediate-mode GUI (GUI class): nothing is drawn; each Box,
// Label, Button, DrawTexture, Window and scroll view of a frame is recorded in Engine.Gui. A
// Button is true when the frame's click lies in its rect, mapped through GUI.matrix and the
// enclosing Window and scroll view offsets; the first such Button takes the click, and no later
// one in that frame sees it. A scroll view keeps its position within its content.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static readonly GUISkin defaultSkin = new GUISkin { name = "default" };
		static readonly Stack<Vector2> origins = new Stack<Vector2>();
		static GUISkin current;
		static Vector2 origin;

		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>Null gives the default skin, as in Unity.</summary>
		public static GUISkin skin { get => current ?? defaultSkin; set => current = value; }

		internal static void Begin()
		{
			matrix = Matrix4x4.identity;
			current = null;
			origin = Vector2.zero;
			origins.Clear();
		}

		static bool Draw(string kind, string name, string text, Rect r)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + origin.x, r.y + origin.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.xMax + origin.x, r.yMax + origin.y, 0));
			Engine.Gui.Add($"{kind} {name} \"{text}\" {a.x:0.#},{a.y:0.#} {b.x - a.x:0.#}x{b.y - a.y:0.#}");
			if (Input.click == null) return false;
			Vector3 p = matrix.InversePoint(new Vector3(Input.click.Value.x, Input.click.Value.y, 0));
			return r.Contains(new Vector2(p.x - origin.x, p.y - origin.y));
		}

		public static void Box(Rect position, string text, GUIStyle style) => Draw("Box", style?.name, text, position);
		public static void Label(Rect position, string text) => Label(position, text, skin.label);
		public static void Label(Rect position, string text, GUIStyle style) => Draw("Label", style?.name, text, position);
		public static bool Button(Rect position, string text) => Button(position, text, skin.button);

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (!Draw("Button", style?.name, text, position)) return false;
			Input.click = null;
			return true;
		}

		public static void DrawTexture(Rect position, Texture image) => Draw("DrawTexture", image?.name, "", position);
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => DrawTexture(position, image);

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Draw("Window", skin.window.name, text, clientRect);
			origins.Push(origin);
			origin += new Vector2(clientRect.x, clientRect.y);
			func(id);
			origin = origins.Pop();
			return clientRect;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Draw("ScrollView", "", "", position);
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Math.Max(0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Math.Max(0, viewRect.height - position.height));
			origins.Push(origin);
			origin += new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView() => origin = origins.Pop();
	}
}

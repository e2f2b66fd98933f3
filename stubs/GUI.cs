// Stand-in for the engine's immediate GUI and GUI elements (GUI, GUIUtility, GUIElement, GUIText, GUITexture): OnGUI calls
// are recorded in GUI.Drawn for the host; GUITexture keeps its texture and rect for hit tests.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class GUI
	{
		// What OnGUI drew this frame, one line per call (cleared when a frame begins).
		public static readonly List<string> Drawn = new List<string>();
		public static Matrix4x4 matrix = Matrix4x4.identity;
		// Where the host's finger drags the next slider drawn (null: no finger on a slider).
		public static float? Drag;

		static void Record(string what, Rect r, string detail)
		{
			string rot = "";
			if (matrix.m10 != 0f || matrix.m01 != 0f)
				rot = " rot=" + (Mathf.Atan2(matrix.m10, matrix.m00) * Mathf.Rad2Deg).ToString("0.#", CultureInfo.InvariantCulture);
			Drawn.Add(string.Format(CultureInfo.InvariantCulture, "{0} [{1:0.#},{2:0.#},{3:0.#},{4:0.#}]{5} {6}", what, r.x, r.y, r.width, r.height, rot, detail));
		}

		public static void Label(Rect position, string text) { Record("Label", position, "\"" + text + "\""); }
		public static void Box(Rect position, string text) { Record("Box", position, "\"" + text + "\""); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, image != null ? image.name : "null"); }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (Drag.HasValue) { value = Drag.Value; Drag = null; }
			value = Mathf.Clamp(value, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
			Record("Slider", position, value.ToString(CultureInfo.InvariantCulture));
			return value;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = pivotPoint;
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public class GUIElement : Behaviour
	{
		internal virtual bool Contains(Vector3 screenPosition) { return false; }
		public bool HitTest(Vector3 screenPosition) { return isActiveAndEnabled && Contains(screenPosition); }
	}

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	// The screen rect is the object's position in screen fractions plus pixelInset (scale is not used).
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;

		internal override bool Contains(Vector3 s)
		{
			Vector3 p = transform.position;
			float x = p.x * Screen.width + pixelInset.x, y = p.y * Screen.height + pixelInset.y;
			return s.x >= x && s.x <= x + pixelInset.width && s.y >= y && s.y <= y + pixelInset.height;
		}
	}
}

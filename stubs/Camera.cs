// Stand-in for the engine's Camera (main camera, field of view, far plane, perspective WorldToScreenPoint) and the
// visibility pass that sends OnBecameVisible/OnBecameInvisible.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (var go in Engine.Objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						var c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// Pixels from the bottom-left corner of the screen; z is the distance along the view axis.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), w = Screen.width, h = Screen.height;
			return new Vector3((1f + p.x * f * h / (w * p.z)) * 0.5f * w, (1f + p.y * f / p.z) * 0.5f * h, p.z);
		}

		internal bool Sees(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return s.z > nearClipPlane && s.z < farClipPlane && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}
	}

	public static partial class Engine
	{
		// A renderer is visible while it is enabled, its object active and its position inside the main camera's view.
		static partial void ViewStep()
		{
			Camera cam = Camera.main;
			foreach (var go in Objects.ToArray())
			{
				if (go.destroyed) continue;
				bool active = go.activeInHierarchy;
				foreach (var c in go.components.ToArray())
				{
					if (!(c is Renderer r) || r.destroyed) continue;
					bool v = active && r.enabled && cam != null && cam.Sees(r.transform.position);
					if (v == r.isVisible) continue;
					r.SetVisible(v);
					if (active && !go.destroyed) SendToBehaviours(go, v ? "OnBecameVisible" : "OnBecameInvisible", null);
				}
			}
		}
	}
}

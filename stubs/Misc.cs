// Stand-in for small engine pieces: Debug, the script attributes, Space, Animation, ParticleSystem, Halo and Gizmos.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.Emit("log", "msg", message != null ? message.ToString() : "Null"); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum Space { World, Self }

	// Keeps only whether the default clip is playing.
	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	// Shuriken state only: nothing is simulated.
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public bool loop = true;
		public float startLifetime = 5f;
		public float startSize = 1f;
	}

	// The engine's halo effect has no script class; this one lets GetComponent("Halo") find a Behaviour.
	public sealed class Halo : Behaviour { }

	// Editor-only drawing: does nothing here.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}

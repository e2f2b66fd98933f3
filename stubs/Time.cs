// Stand-in for the engine's Time: a virtual clock that the host advances frame by frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static float _time, _unscaled, _dt, _fixedTime;
		internal static bool inFixed;
		public static float timeScale = 1f;
		/// <summary>
		/// Starts at 1/60 s here, while the engine's default fixed timestep is 0.02 s.
		/// </summary>
		public static float fixedDeltaTime = 1f / 60f;
		public static int frameCount { get; internal set; }
		public static float time { get { return inFixed ? _fixedTime : _time; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : _dt * timeScale; } }
		public static float unscaledDeltaTime { get { return _dt; } }
		public static float realtimeSinceStartup { get { return _unscaled; } }
		internal static void Reset() { _time = _unscaled = _dt = _fixedTime = 0; timeScale = 1f; fixedDeltaTime = 1f / 60f; frameCount = 0; inFixed = false; }
	}
}

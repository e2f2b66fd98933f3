// Stand-in for the engine's device services (Screen, SleepTimeout, SystemInfo, DeviceType, Handheld, QualitySettings):
// values the host sets, calls recorded.
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// A fixed 960 by 640 that the host may overwrite; in Unity both sizes are read-only and
		/// report the actual screen or window.
		/// </summary>
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum DeviceType { Handheld }

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "Stand-in Device";
		public static string deviceName { get; set; } = "host";
		public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Emit("vibrate"); }
	}

	public static class QualitySettings
	{
		static int level;
		public static string[] names { get; set; } = { "Low", "High" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = Mathf.Clamp(index, 0, names.Length - 1);
		}
	}
}

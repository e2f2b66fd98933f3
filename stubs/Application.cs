// Stand-in for the engine's Application: the loaded level, level loading, quitting and opening URLs.
namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void OpenURL(string url) { Engine.Emit("url", "url", url); }
		public static void Quit() { Engine.Quit(); }
	}
}

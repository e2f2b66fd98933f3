// Stand-in for the engine's Resources: Load asks the host's asset table (unknown paths give null); unloading is printed.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Engine.AssetLoader != null ? Engine.AssetLoader(path) : null; }
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { Engine.Emit("assets", "op", "unload"); return new AsyncOperation(); }
	}
}

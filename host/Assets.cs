// The host's asset table for Resources.Load: blank audio clips and textures, and prefabs built in code.
// No art exists here; every clip and texture is a named blank placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Assets
{
	static readonly Dictionary<string, Func<UnityEngine.Object>> table = new Dictionary<string, Func<UnityEngine.Object>>();
	static readonly Dictionary<string, UnityEngine.Object> loaded = new Dictionary<string, UnityEngine.Object>();

	/// <summary>
	/// Registration order matters here: table[path] overwrites, so when two Register calls add the
	/// same path, the later one wins.
	/// </summary>
	static Assets()
	{
		MenuScene.RegisterAssets();
		CityAssets.Register();
		MissionAssets.RegisterAssets();
		GemsAssets.Register();
		ObjectiveMissionAssets.Register();
		BoatMissionAssets.RegisterAssets();
		StreetMissionAssets.Register();
	}

	public static void Prefab(string path, Func<GameObject> build)
	{
		// The entry builds its object only on the first Load. EndLoad sits in finally, so a
		// builder that throws still closes the load.
		table[path] = () =>
		{
			Engine.BeginLoad();
			try
			{
				var go = build();
				Engine.MakeAsset(go);
				return go;
			}
			finally { Engine.EndLoad(); }
		};
	}
	public static void Clip(params string[] paths) { foreach (var p in paths) table[p] = () => new AudioClip { name = Name(p) }; }
	public static void Texture(params string[] paths) { foreach (var p in paths) table[p] = () => Blank(Name(p)); }
	public static Texture2D Blank(string name) { return new Texture2D(4, 4) { name = name }; }
	/// <summary>
	/// Keeps the text after the last '/', so "a/b/clip" gives "clip". With no '/', LastIndexOf
	/// returns -1 and the whole path is kept.
	/// </summary>
	static string Name(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

	public static UnityEngine.Object Load(string path)
	{
		if (path == null) return null;
		// A cached object is returned only while it still tests true. One that no longer does
		// falls through and is rebuilt, and the rebuilt object replaces the cache entry.
		if (loaded.TryGetValue(path, out var o) && o) return o;
		// An unregistered path returns null and caches nothing.
		if (!table.TryGetValue(path, out var make)) return null;
		return loaded[path] = make();
	}
}

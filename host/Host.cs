// The host's player loop and command reader: it stands for the engine, the player and the device.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public partial class Host
{
	/// <summary>
	/// Each Engine.Frame call in this file advances by this step, so one second is 30 frames.
	/// </summary>
	public const float FrameTime = 1f / 30f;
	// How far the player's finger turns the knob in a second (one full turn in two seconds).
	public const float KnobTurnRate = 0.5f;
	public bool Quit { get { return Engine.QuitRequested; } }
	readonly string prefsPath;

	public Host(string prefsPath) { this.prefsPath = prefsPath; }

	/// <summary>
	/// Engine, scenes, input and the plugin flags are reset so that each Start begins from the same
	/// state. The scene builder and asset loader are hooked up before the menu load, which needs
	/// both.
	/// </summary>
	public void Start()
	{
		Engine.Reset();
		Scenes.Reset();
		PlayerPrefs.FilePath = prefsPath;
		Input.Clear();
		PlayGameServices.signedIn = false;
		AdMobAndroid.bannerCreated = AdMobAndroid.bannerHidden = AdMobAndroid.bannerLoaded = AdMobAndroid.interstitialRequested = AdMobAndroid.interstitialLoaded = false;
		Input.acceleration = new Vector3(0f, 0f, -1f);
		Screen.width = 960; Screen.height = 640;
		Time.fixedDeltaTime = 1f / 60f;
		Engine.SceneBuilder = Scenes.Build;
		Engine.AssetLoader = Assets.Load;
		Engine.LoadLevelNow("menu");
	}

	/// <summary>
	/// Prefs are flushed after the engine shuts down, so anything written during shutdown is saved;
	/// "quit" is emitted last.
	/// </summary>
	public void Stop() { Engine.Shutdown(); PlayerPrefs.Flush(); Engine.Emit("quit"); }

	public void Wait(float seconds)
	{
		// The 1e-4 margin absorbs float drift in the summed 1/30 steps, so "wait 1" runs 30 frames
		// rather than 31. The loop stops early once a quit is requested.
		for (float t = 0; t < seconds - 1e-4f && !Quit; t += FrameTime)
		{
			// While web requests are pending, each frame also sleeps about 33 ms of real time so
			// replies can arrive within the wait.
			if (WWW.Pending > 0) System.Threading.Thread.Sleep((int)(FrameTime * 1000));
			Engine.Frame(FrameTime);
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public void Execute(string line)
	{
		// A null separator splits on any whitespace, and empty entries are dropped, so runs of
		// spaces count as one.
		var a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		// Only the command name is case-insensitive. Any exception, such as a missing argument or
		// a bad number, becomes an "error" event rather than stopping the reader.
		try { Command(a[0].ToLowerInvariant(), a.Skip(1).ToArray()); }
		catch (Exception e) { Engine.Emit("error", "cmd", a[0], "msg", e.Message); }
	}

	// Commands that a scene's own file adds (e.g. for the city), by name.
	public static readonly System.Collections.Generic.Dictionary<string, Action<Host, string[]>> Commands = new System.Collections.Generic.Dictionary<string, Action<Host, string[]>>();

	void Command(string cmd, string[] a)
	{
		// The arguments are rejoined with single spaces, so find, print and tap accept names that
		// contain spaces.
		string rest = string.Join(" ", a);
		switch (cmd)
		{
			case "wait": Wait(F(a[0])); return;
			case "quit": Engine.Quit(); return;
			case "print": Print(rest); return;
			case "find":
				foreach (var g in GameObject.FindGameObjectsWithTag(rest)) Engine.Emit("found", "tag", rest, "name", g.name, "pos", g.transform.position);
				return;
			case "tap":
				var go = FindAny(rest);
				if (go == null) { Engine.Emit("error", "msg", "no object " + rest); return; }
				// The player taps only what is shown: an object not active in the hierarchy gets nothing.
				if (!go.activeInHierarchy) { Engine.Emit("error", "msg", "hidden object " + rest); return; }
				// OnClick is delivered through the frame's callback rather than directly from the
				// command.
				Engine.Frame(FrameTime, () => Engine.SendToBehaviours(go, "OnClick", null));
				return;
			case "tilt": Input.acceleration = new Vector3(F(a[0]), F(a[1]), F(a[2])); Engine.Frame(FrameTime); return;
			case "touch":
				Input.SetTouch(0, new Vector2(F(a[0]), F(a[1])), (TouchPhase)Enum.Parse(typeof(TouchPhase), a[2], true));
				Engine.Frame(FrameTime);
				return;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[0], true)); Engine.Frame(FrameTime); return;
			case "turn":
				// Negative seconds turn the other way (anticlockwise, the value falls).
				for (float t = 0; t < Math.Abs(F(a[0])) - 1e-4f; t += FrameTime)
				{
					if (UIKnob.current != null) UIKnob.current.Turn(Math.Sign(F(a[0])) * KnobTurnRate * FrameTime);
					Engine.Frame(FrameTime);
				}
				return;
			case "slide":
				// The last argument is the value and everything before it is the name, as in
				// "slide Sensitivity 0.5".
				var s = FindAny(string.Join(" ", a.Take(a.Length - 1)));
				s.GetComponentInChildren<UISlider>().sliderValue = F(a[a.Length - 1]);
				Engine.Frame(FrameTime);
				return;
			case "focus":
				bool on = a[0] == "on";
				// "focus on" sends pause false and focus true; any other word sends the reverse.
				Engine.SendToAll("OnApplicationPause", !on);
				Engine.SendToAll("OnApplicationFocus", on);
				Engine.Frame(FrameTime);
				return;
		}
		// Names not handled above go to the commands that scene files registered; only after that
		// is a name reported unknown.
		if (Commands.TryGetValue(cmd, out var more)) more(this, a);
		else Engine.Emit("error", "msg", "unknown command " + cmd);
	}

	// An object by name or path: active ones first, then inactive ones (a button may sit in a hidden panel).
	public static GameObject FindAny(string name)
	{
		// GameObject.Find is tried first. The fallback scans every engine object by its last name
		// segment and, when a path is given, also requires the object's full path to end with it.
		var g = GameObject.Find(name);
		if (g != null) return g;
		string last = name.Split('/').Last();
		return Engine.Objects.FirstOrDefault(o => o.name == last && (!name.Contains("/") || Path(o).EndsWith(name)));
	}
	static string Path(GameObject g) { return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name; }

	public static void Print(string name)
	{
		var go = FindAny(name);
		if (go == null) { Engine.Emit("error", "msg", "no object " + name); return; }
		Engine.Emit("object", "name", Path(go), "active", go.activeInHierarchy, "tag", go.tag, "pos", go.transform.position,
			"children", string.Join(",", go.transform.Cast<Transform>().Select(t => t.name)));
		// The true argument includes components on inactive children.
		foreach (var c in go.GetComponentsInChildren(typeof(Component), true))
		{
			if (c is Transform) continue;
			var kv = new System.Collections.Generic.List<object> { "obj", Path(c.gameObject), "type", c.GetType().Name };
			if (c is Behaviour b) { kv.Add("enabled"); kv.Add(b.enabled); }
			foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Public fields that the engine's own assembly declares are skipped, except on
				// MonoBehaviours.
				if (f.DeclaringType.Assembly == typeof(Engine).Assembly && !(c is MonoBehaviour)) continue;
				kv.Add(f.Name); kv.Add(Show(f.GetValue(c)));
			}
			foreach (var p in new[] { "text", "spriteName", "sliderValue", "clip", "isPlaying", "texture", "alpha" })
			{
				var pi = c.GetType().GetProperty(p);
				// Only the listed properties that a component actually has are read, and indexers
				// are skipped.
				if (pi != null && pi.GetIndexParameters().Length == 0) { kv.Add(p); kv.Add(Show(pi.GetValue(c))); }
			}
			Engine.Emit("component", kv.ToArray());
		}
	}

	static string Show(object v)
	{
		// The engine-object case comes first so that an object testing false prints "null" instead
		// of its name.
		if (v is UnityEngine.Object o) return o ? o.name : "null";
		if (v == null) return "null";
		if (v is string s) return s;
		// Collections print only their count, e.g. "[3]".
		if (v is ICollection c) return "[" + c.Count + "]";
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}

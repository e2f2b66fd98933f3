using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the host as the program does, with its own saved-progress file, and keeps what it prints. The host runs in
// this one process, so the ad manager's banner state, which a new process starts without, is cleared.
public sealed class TestHost : IDisposable
{
	public readonly Host Host;
	public readonly List<string> Lines = new List<string>();
	public readonly string Prefs;
	// The saved-progress files of the run's hosts (temp files; a restart reuses one) go when the run ends.
	static readonly HashSet<string> prefsFiles = new HashSet<string>();
	static TestHost() { AppDomain.CurrentDomain.ProcessExit += (s, e) => { foreach (var f in prefsFiles) File.Delete(f); }; }

	public TestHost(string prefs = null)
	{
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "chase-test-" + Guid.NewGuid() + ".prefs");
		prefsFiles.Add(Prefs);
		Engine.Output -= Keep;
		Engine.Output += Keep;
		foreach (var f in new[] { "bannerVisible", "autohideBanner", "bannerTimer" })
		{
			var fi = typeof(AdsManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Static);
			fi.SetValue(null, fi.FieldType == typeof(bool) ? (object)false : 0f);
		}
		Host = new Host(Prefs);
		Host.Start();
	}

	public static PoliceTrigger Pt { get { return PoliceTrigger.Instance; } }
	public static GameObject Go(string name) { return Host.FindAny(name); }
	public static T C<T>(string name) where T : Component { return Go(name).GetComponent<T>(); }

	// Nothing went wrong in the run: no exception in a script, no message without a receiver.
	public static void Clean(TestHost t) { Assert.DoesNotContain(t.Lines, l => l.StartsWith("exception") || l.Contains("has no receiver")); }

	void Keep(string line) { Lines.Add(line); }
	public void Run(params string[] commands) { foreach (var c in commands) Host.Execute(c); }
	public bool Printed(string part) { return Lines.Exists(l => l.Contains(part)); }
	public void Dispose() { Engine.Output -= Keep; Host.Stop(); }
}

// The host: plays the engine's part. Reads commands, one a line, from standard input and prints what happens.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("CHASE_PREFS") ?? Path.Combine(Directory.GetCurrentDirectory(), "player.prefs");
		var host = new Host(prefs);
		host.Start();
		string line;
		while (!host.Quit && (line = Console.In.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			host.Execute(line);
		}
		host.Stop();
		return 0;
	}
}

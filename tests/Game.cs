using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

// Runs the example in a fresh process (the scripts' static state stays apart) and returns what it printed.
public static class Game
{
	// a first start: the play guide's first page is read
	public static readonly string[] FirstStart = { "frames 5", "press Tutorial1" };
	public static readonly string[] Charge = { "press ChargeBullets", "frames 20" };
	public static readonly string[] Shot = { "press Bullet", "frames 30", "touch 240 400", "frames 40" };
	public static readonly string[] DebugMenu = { "key Escape", "frames 15" };
	public static readonly string[] Back = { "press Back", "frames 15" };
	public static readonly string[] SnapRankZero = { "press SnapShooting", "frames 15", "press hayauchi_bg_on", "frames 2" };

	public static string NewSave()
	{
		string dir = Path.Combine(Path.GetTempPath(), "gallery-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// commands are strings or arrays of them; "--seed N" goes on the command line
	public static string Run(string save, params object[] commands)
	{
		List<string> lines = new List<string>();
		string args = "";
		foreach (object c in commands)
		{
			if (c is string[] list) lines.AddRange(list);
			else if (((string)c).StartsWith("--")) args += " " + c;
			else lines.Add((string)c);
		}
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" --save \"" + save + "\"" + args)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(string.Join("\n", lines) + "\n");
			// Closing the input gives the example an end of input after the last command.
			p.StandardInput.Close();
			// The output is read to the end before WaitForExit, so a full pipe cannot stall the
			// child process.
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	// the value saved under KEY
	public static string Saved(string save, string key)
	{
		foreach (string line in File.ReadAllLines(Path.Combine(save, "PlayerPrefs.txt")))
		{
			string[] p = line.Split('\t');
			// Each line is type, key and value split by tabs, as written by Save:
			// "i\tCoinCount\t0".
			if (p[1] == key) return p[2];
		}
		return null;
	}

	// a saved game to start from
	public static void Save(string save, params string[] lines)
	{
		File.WriteAllLines(Path.Combine(save, "PlayerPrefs.txt"), lines);
	}

	// a saved game past the play guide with no coin, healing since HEALTIME
	public static void SaveNoCoin(string save, DateTime healTime)
	{
		// The invariant culture keeps the saved time the same whatever the machine's locale is.
		Save(save, "i\tisReadGuide\t1", "i\tCoinCount\t0", "s\tCoinHealTime\t" + healTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	// the screens printed by "show", in order
	public static string[] Screens(string output)
	{
		string[] parts = output.Split("-- screen");
		// The text before the first marker is not a screen, so it is dropped.
		return parts[1..];
	}
}

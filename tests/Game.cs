using System;
using System.Diagnostics;
using System.IO;

// Runs the example in a fresh process (the scripts' static state stays apart) and returns what it printed.
public static class Game
{
	public static string NewSave()
	{
		string dir = Path.Combine(Path.GetTempPath(), "gallery-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string save, params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" --save \"" + save + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(string.Join("\n", commands) + "\n");
			p.StandardInput.Close();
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
			if (p[1] == key) return p[2];
		}
		return null;
	}

	// the part of the output after the last "show"
	public static string LastScreen(string output)
	{
		return output.Substring(output.LastIndexOf("-- screen"));
	}
}

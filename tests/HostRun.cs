using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

// Starts the host as a player does (a process of its own, with its own data folder) and types commands into it.
public class HostRun
{
	// the player's moves, typed as the README's commands: the first run from the host's start (Loading, then Game), and a shot up and to the right
	public const string FirstRun = "wait 3; press FIRSTSTART; wait 3; press HOWTOCANCEL; wait 0.5; ";
	/// <summary>
	/// The waits let each touch step be handled before the next one.
	/// </summary>
	public const string Shot = "touch 360 700; wait 0.5; drag 460 800; wait 0.3; release 460 800; wait 0.5; ";
	/// <summary>
	/// A shot out of bounds, with 3 s for the miss to be dealt with.
	/// </summary>
	public const string Miss = Shot + "hit OB; wait 3; ";
	// three misses and the ad god's popup closed: the run ends in the result view
	public const string GameOver = Miss + Miss + Miss + "key Escape; wait 3; ";

	// what each `show` printed, with what followed it until the next
	public static string[] Shows(string output) { return output.Split("scene ").Skip(1).ToArray(); }

	/// <summary>
	/// One folder per HostRun. Every Play on the same object shares its saved data.
	/// </summary>
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));

	// saved data before the start, as a returning player has it: a row of the save table (SaveData.txt's rows) with this value
	public HostRun Save(int id, object value)
	{
		string _path = Path.Combine(DataDir, "MASaveData.mag");
		Directory.CreateDirectory(DataDir);
		// The first Save copies the shipped SaveData.txt. Later Saves edit that copy, so chained
		// Saves add up.
		string _table = File.Exists(_path) ? File.ReadAllText(_path) : File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "DataStorage", "SaveData.txt"));
		// Matches "\n<id>\t<name>\t" and swaps the rest of the line. The tab after the id keeps
		// row 1 from matching row 10. "${1}" keeps a numeric value from reading as a group number,
		// as "$11000" would for 1000.
		File.WriteAllText(_path, Regex.Replace(_table, "(\n" + id + @"\t\w+\t)[^\r\n]*", "${1}" + value));
		return this;
	}

	/// <summary>
	/// Gives an empty string when the row or the file has no such line. A missing file throws.
	/// </summary>
	public string SaveValue(int id) { return Regex.Match(File.ReadAllText(Path.Combine(DataDir, "MASaveData.mag")), "\n" + id + @"\t\w+\t([^\r\n]*)").Groups[1].Value; }

	public string Play(string commands, string scene = null, string lang = "en_US.UTF-8")
	{
		// The optional scene is passed to the host as one more argument.
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + (scene == null ? "" : " " + scene)) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory
		};
		start.Environment["PROGRAM_DATA"] = DataDir;
		// The host picks its text language from LANG.
		start.Environment["LANG"] = lang;
		using (var process = Process.Start(start))
		{
			// Both streams are read before any input is written, so a full pipe cannot block the
			// host.
			var error = process.StandardError.ReadToEndAsync();
			var output = process.StandardOutput.ReadToEndAsync();
			process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			// Closing stdin ends the command list. Without it the host waits for more and
			// WaitForExit never returns.
			process.StandardInput.Close();
			process.WaitForExit();
			// stderr comes after all of stdout, not interleaved with it.
			return output.Result + error.Result;
		}
	}
}

using System;
using System.Diagnostics;
using System.IO;

// Starts the host as a player does (a process of its own, with its own data folder) and types commands into it.
public class HostRun
{
	// the player's moves, typed as the README's commands: the first run from the host's start (Loading, then Game), and a shot up and to the right
	public const string FirstRun = "wait 3; press FIRSTSTART; wait 3; press HOWTOCANCEL; wait 0.5; ";
	public const string Shot = "touch 360 700; wait 0.5; drag 460 800; wait 0.3; release 460 800; wait 0.5; ";

	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));

	public string Play(string commands, string scene = null, string lang = "en_US.UTF-8")
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + (scene == null ? "" : " " + scene)) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory
		};
		start.Environment["PROGRAM_DATA"] = DataDir;
		start.Environment["LANG"] = lang;
		using (var process = Process.Start(start))
		{
			var error = process.StandardError.ReadToEndAsync();
			var output = process.StandardOutput.ReadToEndAsync();
			process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			process.StandardInput.Close();
			process.WaitForExit();
			return output.Result + error.Result;
		}
	}
}

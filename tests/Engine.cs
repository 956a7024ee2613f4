using System;
using System.IO;
using UnityEngine;
using Xunit;

// tests that drive the engine in this process share its static state: one at a time
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

public static class Engine
{
	// a fresh engine with a data folder of its own
	public static void Reset()
	{
		// A new GUID folder each time, so no test reads data another one saved.
		Environment.SetEnvironmentVariable("PROGRAM_DATA", Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N")));
		EngineLoop.Reset();
	}

	// the host's session from its start (Loading, then Game), with these commands played
	public static HostSession Play(string commands)
	{
		var session = new HostSession();
		Reset();
		session.Start("Loading");
		// Commands are split on "; " exactly. Their printing is captured and kept off the console.
		Output(() => Array.ForEach(commands.Split("; "), session.Execute));
		return session;
	}

	// what the action prints
	public static string Output(Action action)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}
}

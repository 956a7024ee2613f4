using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// tests that drive the engine in this process share its static state: one at a time
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

[Collection("engine")]
public class LoadingTests
{
	[Fact]
	public void LoadingFillsItsSliderThenAsksForTheNamedScene()
	{
		Environment.SetEnvironmentVariable("PROGRAM_DATA", Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N")));
		var session = new HostSession();
		session.Start("Loading");
		PlayerPrefs.SetString("LOADING_SCENE_NAME", "StageSelect");
		Slider slider = EngineLoop.Components.OfType<Slider>().Single();

		session.Execute("wait 0.1");
		Assert.InRange(slider.value, 0.05f, 0.89f);
		var output = new StringWriter();
		Console.SetOut(output);
		session.Execute("wait 2");
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });

		Assert.Equal(0.98f, slider.value);
		Assert.Contains("scene StageSelect is missing", output.ToString());
	}
}

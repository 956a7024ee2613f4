/*
 * Runs the Loading scene in this process, sets its target scene in PlayerPrefs after the start,
 * and reads the slider and the engine's current scene directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("engine")]
public class LoadingTests
{
	[Fact]
	public void LoadingFillsItsSliderThenAsksForTheNamedScene()
	{
		var session = new HostSession();
		Engine.Reset();
		session.Start("Loading");
		PlayerPrefs.SetString("LOADING_SCENE_NAME", "StageSelect");
		Slider slider = EngineLoop.Components.OfType<Slider>().Single();

		session.Execute("wait 0.1");
		Assert.InRange(slider.value, 0.05f, 0.89f);
		Engine.Output(() => session.Execute("wait 2"));

		Assert.Equal(0.98f, slider.value);
		Assert.Equal("StageSelect", EngineLoop.CurrentScene);
	}
}

// The Gotcha scene of the table: a costume drawn for 500 coins; the persistent objects come from the Game scene.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static Scene Gotcha()
	{
		// StoreManager is a scene object (its store popup is scene UI, its Awake does not keep it): the Gotcha scene has its own
		var scene = new Scene(typeof(GotchaManager), typeof(GotchaDwarf), typeof(StoreManager));
		foreach (string field in new[] { "_resultPanel", "_newEffect", "_dwarfCelebrationObject", "_regotchaButton" })
			scene.Inactive.Add("GotchaManager." + field);
		scene.Setup = LayOutGotcha;
		return scene;
	}

	// as the scene file lays it out: the two buttons have a Button, the result panel holds the drawn costume and the draw again button
	static void LayOutGotcha()
	{
		GotchaManager gotcha = EngineLoop.Components.OfType<GotchaManager>().First();
		gotcha._gotchaButton.AddComponent<Button>();
		gotcha._regotchaButton.AddComponent<Button>();
		// the zoom-in from the camera's 5 to 4 in steps of 0.1
		gotcha._cameraZoomInStepValue = 0.1f;
		gotcha._cameraZoomInDelayTime = 0.02f;
		gotcha._targetValueDefault = gotcha._targetValue16_9 = gotcha._targetValue4_3 = 4f;
		foreach (Component c in new Component[] { gotcha._costumeImage, gotcha._costumeNameText, gotcha._regotchaButton.transform })
			c.transform.parent = gotcha._resultPanel.transform;
	}
}

/*
 * Loads the scene named in PlayerPrefs, "Game" by default, in the background, moving the slider
 * until loading pauses at 0.9, then collects garbage and activates the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingManager : MonoBehaviour
{
	public Slider _loadingSlider;

	private IEnumerator Start()
	{
		yield return null;

		string _sceneName = PlayerPrefs.GetString("LOADING_SCENE_NAME", "Game");

		AsyncOperation op = Application.LoadLevelAsync(_sceneName);
		op.allowSceneActivation = false;

		// With activation held back, progress stops at 0.9 until allowSceneActivation is set.
		while (op.progress < 0.9f)
		{
			_loadingSlider.value = op.progress;
			yield return null;
		}

		_loadingSlider.value = 0.98f;
		yield return null;

		System.GC.Collect();
		op.allowSceneActivation = true;
	}
}

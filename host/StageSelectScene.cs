// The StageSelect scene of the table: the stage map (three areas of five stage pins), its popups, and the SoundManager prefab for a start without the Game scene.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	static Scene StageSelect()
	{
		// StageUIManager first (the project's script order): its Awake loads the tables that StoreManager.Awake reads
		var scene = new Scene(typeof(StageUIManager), typeof(StoreManager), typeof(StageSelectManager), typeof(AreaGroupManager), typeof(StageBallAdManager),
			typeof(ConfigPopup), typeof(ShareManager),
			new[] { typeof(DontDestroyManager), typeof(ImageContainerManager), typeof(ProbabilityGotchaManager) });
		scene.Persistent.Add("ShareManager");
		scene.Persistent.Add("DontDestroyManager");
		scene.Lengths["ImageContainerManager._costumeTumbSprites"] = 87;
		scene.Lengths["SoundManager._sfxAudioClips"] = Enum.GetValues(typeof(E.SFXTYPE)).Length;
		// popups, buttons, locks and touch blocks are hidden at first
		foreach (string field in typeof(StageUIManager).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name.EndsWith("Obj") && !f.Name.EndsWith("ParentObj")).Select(f => f.Name))
			scene.Inactive.Add("StageUIManager." + field);
		foreach (string field in new[] { "ConfigPopup._optionPopupObj", "ConfigPopup._creditPopupObj", "StoreManager._storePopupObj", "StoreManager._functionalPopupObj", "StoreManager._functionalPurchasedPopupObj" })
			scene.Inactive.Add(field);
		scene.Setup = () => LayOutStageSelect(scene);
		return scene;
	}

	static void LayOutStageSelect(Scene scene)
	{
		StageUIManager ui = EngineLoop.Components.OfType<StageUIManager>().First();
		StageSelectManager select = EngineLoop.Components.OfType<StageSelectManager>().First();
		ConfigPopup config = EngineLoop.Components.OfType<ConfigPopup>().First();
		StoreManager store = EngineLoop.Components.OfType<StoreManager>().First();
		// the popups' texts are in the popups
		Under(ui._readyPopupObj, select._stageNumText, select._missionText, select._needBallText, select._missionFailObj.transform, select._missionCompleteObj.transform);
		Under(ui._needBallPopupObj, select._stageNumInNeedBallPopupText, select._needBallInNeedBallPopupText, select._needBallInNeedBallPopupText2);
		Under(ui._medalRewardObj, ui._needMedalText, ui._needMedalText2);
		Under(ui._medalRewardPopupObj, ui._medalRewardTitleText);
		Under(config._optionPopupObj, config._soundStateText, config._sfxStateText);
		Under(store._storePopupObj, store._ownedCostumesText);

		// the map: the areas wait hidden in the ready parent until StageUIManager.AreaInit pages them in; one pin a stage, in the order of AreaData's stage groups
		GetOrAdd(ui._readyParentObj, typeof(AreaGroup));
		for (int area = 0, stage = 0; area < 3; area++)
		{
			GameObject areaObj = new GameObject("Area" + area);
			areaObj.transform.parent = ui._readyParentObj.transform;
			areaObj.SetActive(false);
			GetOrAdd(areaObj, typeof(Area));
			for (int i = 0; i < 5; i++, stage++)
			{
				GameObject spotObj = new GameObject("Stage" + stage);
				spotObj.transform.parent = areaObj.transform;
				StagePointSpot spot = (StagePointSpot)GetOrAdd(spotObj, typeof(StagePointSpot));
				spot._stageId = stage;
				Fill(spot, scene);
			}
		}

		// the SoundManager prefab, for a start here; the one the Game scene keeps is its clone, which StageUIManager.Awake looks for
		GameObject sound = GameObject.Find("SoundManager");
		if (sound)
			sound.name = "SoundManager(Clone)";
		Object.Destroy(ui._soundManagerPrefabs);
		ui._soundManagerPrefabs = (GameObject)Resources.Load("SoundManager");
		if (!ui._soundManagerPrefabs.GetComponent<SoundManager>())
			Fill((MonoBehaviour)GetOrAdd(ui._soundManagerPrefabs, typeof(SoundManager)), scene);
	}

	static void Under(GameObject parent, params Component[] items)
	{
		foreach (Component c in items)
			c.transform.parent = parent.transform;
	}
}

// The Game scene of the table: endless and stage mode, practice, jump stage, and the persistent objects the scripts expect.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static Scene Game()
	{
		var scene = new Scene(
			new[] { typeof(Camera), typeof(CameraSize) }, typeof(GameManager), typeof(UIManager), typeof(StageManager), typeof(StageModeManager),
			new[] { typeof(BallManager), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer) }, typeof(PlayerManager),
			typeof(TrajectoryManager), typeof(PuttingManager), typeof(FailCheckMachine), typeof(CameraMovementManager), typeof(CloudManager),
			typeof(ParticleManager), typeof(JumpManager), typeof(MaskingManager), typeof(SplatterManager), typeof(PracticeButtonDwarfManager),
			typeof(LabelInfo), typeof(LocalTextManager), typeof(CostumeManager), typeof(StoreManager), typeof(ConditionCostumeManager),
			typeof(GroundInfoManager), typeof(Snapshot), typeof(DwarfManager), typeof(HeightManager), typeof(WindTutorialManager),
			typeof(ConfigPopup), typeof(CostumeGetPopup), typeof(Ball_Lenth), typeof(fx_Effect), typeof(fx_CoinSet), typeof(InputManager), typeof(EventChecker),
			typeof(LabelManager), typeof(SoundManager), typeof(ShareManager),
			new[] { typeof(DontDestroyManager), typeof(ImageContainerManager), typeof(ProbabilityGotchaManager) });
		foreach (string persistent in new[] { "LabelManager", "SoundManager", "ShareManager", "DontDestroyManager" })
			scene.Persistent.Add(persistent);
		scene.Tags["BallManager"] = "Ball";
		scene.Parents["BallManager"] = "BallGroup";
		foreach (string field in new[] { "BallManager._ballRigidbody", "BallManager._ballCollider", "BallManager._ballSpriteRenderer", "TrajectoryManager._ballRigidbody",
			"PuttingManager._ballRigid", "FailCheckMachine._ballRigid", "FailCheckMachine._ballTr", "CameraMovementManager._ballTr", "DwarfManager._ballTr",
			"DwarfManager._ballRigid", "HeightManager._ballTr" })
			scene.Shared[field] = "BallManager";
		foreach (string field in new[] { "StageManager._playerObj", "StageModeManager._playerObj", "JumpManager._playerTr", "TrajectoryManager._playerTr" })
			scene.Shared[field] = "PlayerManager";
		scene.Shared["JumpManager._cameraTr"] = "Camera";
		scene.Lengths["GroundInfoManager._groundInfos"] = FieldCount;
		scene.Lengths["StageModeManager._goalInfos"] = 3;
		scene.Lengths["TrajectoryManager._pointGroup1"] = 20;
		scene.Lengths["TrajectoryManager._pointGroup2"] = 20;
		scene.Lengths["SoundManager._sfxAudioClips"] = Enum.GetValues(typeof(E.SFXTYPE)).Length;
		scene.Lengths["ImageContainerManager._costumeTumbSprites"] = 87;
		foreach (string field in typeof(UIManager).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name.Contains("Popup")).Select(f => f.Name))
			scene.Inactive.Add("UIManager." + field);
		// the buttons that show only when the game calls for them
		foreach (string field in new[] { "_adLifeObj", "_goHomeObj", "_recObj", "_everyPlayResultMenuObj", "_everyplayResultLinkObj", "_everyPlayPracticeMenuObj", "_gameCenterResultObj" })
			scene.Inactive.Add("UIManager." + field);
		scene.Inactive.Add("Snapshot._snapshotPopupObj");
		// the popups of the store, the options and the hidden costume; the free gift's buttons, shown by its animation events
		foreach (string field in new[] { "StoreManager._storePopupObj", "StoreManager._functionalPopupObj", "StoreManager._functionalPurchasedPopupObj",
			"ConfigPopup._optionPopupObj", "ConfigPopup._creditPopupObj", "CostumeGetPopup._popupObj", "UIManager._openBoxInFreeGiftObj", "UIManager._startButtonInFreeGiftObj" })
			scene.Inactive.Add(field);
		scene.Setup = PlaceFields;
		scene.Setup += PlaceTexts;
		scene.Setup += LayWindZone;
		return scene;
	}

	// StageManager's wind collider covers the field: the ball is in it whenever both are on (WindCheck turns it on after the shot, a Field contact off)
	static void LayWindZone()
	{
		BoxCollider2D wind = EngineLoop.Components.OfType<StageManager>().First()._windCollider;
		wind.gameObject.tag = "Wind";
		EngineLoop.AddTriggerContact(EngineLoop.Components.OfType<BallManager>().First()._ballCollider, wind, true);
	}

	// texts inside the popup or label that shows them, as the scene file nests them; the result labels start hidden (LabelManager.SetLabel shows them),
	// each with its caption, written in English in the scene file and listed in LocalTextManager, which swaps them for Korean
	static void PlaceTexts()
	{
		StoreManager store = EngineLoop.Components.OfType<StoreManager>().First();
		ConfigPopup config = EngineLoop.Components.OfType<ConfigPopup>().First();
		CostumeGetPopup hidden = EngineLoop.Components.OfType<CostumeGetPopup>().First();
		LabelInfo labels = EngineLoop.Components.OfType<LabelInfo>().First();
		store._ownedCostumesText.transform.parent = store._storePopupObj.transform;
		config._soundStateText.transform.parent = config._optionPopupObj.transform;
		config._sfxStateText.transform.parent = config._optionPopupObj.transform;
		hidden._costumeNameText.transform.parent = hidden._popupObj.transform;
		Func<string, Transform> label = name => (Transform)typeof(LabelInfo).GetField(name + "Rect").GetValue(labels);
		foreach (FieldInfo f in typeof(LabelInfo).GetFields().Where(f => f.FieldType == typeof(Text)))
			((Text)f.GetValue(labels)).transform.parent = label(f.Name.Replace("Text", ""));
		DataMapperList words;
		GLManager.ParseCSVToTableList(GLManager.LoadFileFromResources("LocalTextData"), out words, "id");
		var captions = new List<LocalTextManager.LocalText>();
		foreach (var caption in new[] { Tuple.Create("_getGift", E.LOCALTEXT_KEY.GAME_LABEL_GETFREEGIFT), Tuple.Create("_giftTime", E.LOCALTEXT_KEY.GAME_LABEL_GIFTTIME),
			Tuple.Create("_showAd", E.LOCALTEXT_KEY.GAME_LABEL_SHOWAD), Tuple.Create("_getCostume", E.LOCALTEXT_KEY.GAME_LABEL_GETCOSTUME),
			Tuple.Create("_rate", E.LOCALTEXT_KEY.GAME_LABEL_RATE), Tuple.Create("_rateDone", E.LOCALTEXT_KEY.GAME_LABEL_RATECOMPLETE) })
		{
			Text text = new GameObject(caption.Item2.ToString()).AddComponent<Text>();
			text.transform.parent = label(caption.Item1);
			text.text = words[(int)caption.Item2]["eng"].ToString();
			captions.Add(new LocalTextManager.LocalText { _text = text, _key = caption.Item2 });
		}
		EngineLoop.Components.OfType<LocalTextManager>().First()._texts = captions.ToArray();
		labels.SetAllActiveFalse();
	}

	// the fields as the Field prefabs lay them out: the ball's start on the left, the hole on the right
	const int FieldCount = 12;

	static void PlaceFields()
	{
		GroundInfo[] grounds = EngineLoop.Components.OfType<GroundInfoManager>().First()._groundInfos;
		for (int i = 0; i < grounds.Length; i++)
		{
			grounds[i]._groundNum = i;
			grounds[i]._startPos.position = new Vector3(-6f, -3f, 0f);
			grounds[i]._holePos.position = new Vector3(4f + i % 3, -4f, 0f);
			grounds[i]._holeSizePos.position = new Vector3(4f + i % 3, -3.5f, 0f);
		}
	}
}

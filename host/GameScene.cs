// The Game scene of the table: endless and stage mode, practice, jump stage, and the persistent objects the scripts expect.
using System;
using System.Linq;
using UnityEngine;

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
			typeof(ConfigPopup), typeof(CostumeGetPopup), typeof(Ball_Lenth), typeof(fx_Effect), typeof(fx_CoinSet), typeof(InputManager),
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
		scene.Lengths["ImageContainerManager._costumeTumbSprites"] = 80;
		foreach (string field in typeof(UIManager).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name.Contains("Popup")).Select(f => f.Name))
			scene.Inactive.Add("UIManager." + field);
		scene.Setup = PlaceFields;
		return scene;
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

// The Tutorial scene of the table: the title, three guided shots on three fields, the free gift; SoundManager stays for the Game scene it leads to.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static Scene Tutorial()
	{
		// Camera comes first, so its object holds the main camera and is the holder the Camera
		// entries in Shared point to; the ball's body, collider and sprite share the TBallManager
		// object.
		var scene = new Scene(
			typeof(Camera), typeof(TutorialManager), typeof(TUIManager), typeof(TStageManager),
			new[] { typeof(TBallManager), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer) }, typeof(PlayerManager),
			typeof(TTrajectoryManager), typeof(TPuttingManager), typeof(TFailCheckMachine), typeof(TCameraMovementManager), typeof(TCloudManager),
			typeof(TDwarfManager), typeof(SplatterManager), typeof(Ball_Lenth), typeof(fx_Effect), typeof(EventChecker), typeof(SoundManager));
		// Build skips the SoundManager object while a SoundManager is already live.
		scene.Persistent.Add("SoundManager");
		// Tags are keyed by object name, the first type's name; HostSession.Hit finds the ball by
		// this tag.
		scene.Tags["TBallManager"] = "Ball";
		// These fields take the TBallManager object's own components, added if missing, so every
		// script moves the same ball.
		foreach (string field in new[] { "TBallManager._ballRigidbody", "TBallManager._ballCollider", "TBallManager._ballSpriteRenderer", "TTrajectoryManager._ballRigidbody",
			"TPuttingManager._ballRigid", "TFailCheckMachine._ballRigid", "TFailCheckMachine._ballTr", "TCameraMovementManager._ballTr", "TDwarfManager._ballTr", "TDwarfManager._ballRigid" })
			scene.Shared[field] = "TBallManager";
		scene.Shared["TTrajectoryManager._playerTr"] = "PlayerManager";
		scene.Shared["TBallManager._cameraTr"] = "Camera";
		scene.Shared["TDwarfManager._cameraTr"] = "Camera";
		// Three GroundInfo elements, each on an object of its own under TStageManager's object.
		scene.Lengths["TStageManager._groundInfos"] = 3;
		scene.Lengths["SoundManager._sfxAudioClips"] = Enum.GetValues(typeof(E.SFXTYPE)).Length;
		foreach (string field in new[] { "_fingerObj1", "_fingerObj2", "_fingerObj3" })
			scene.Inactive.Add("TutorialManager." + field);
		foreach (string field in new[] { "_cancelPopupObj", "_tutorialCompletePopupObj", "_freeGiftPopupObj", "_exitPopupObj", "_openBoxInFreeGiftObj", "_startButtonInFreeGiftObj", "_loadingScreenObj" })
			scene.Inactive.Add("TUIManager." + field);
		scene.Setup = PlaceTutorialFields;
		return scene;
	}

	// the three fields side by side in the field object, 20 apart, as TStageManager.CoNextField moves them
	static void PlaceTutorialFields()
	{
		TStageManager stage = EngineLoop.Components.OfType<TStageManager>().First();
		for (int i = 0; i < stage._groundInfos.Length; i++)
		{
			GroundInfo ground = stage._groundInfos[i];
			ground.transform.parent = stage._fieldObj.transform;
			// Ground i sits at 20·i along x in the field object; its start and hole positions are
			// local to it, so the third field's hole is at x 44 in the field object.
			ground.transform.localPosition = new Vector3(20f * i, 0f, 0f);
			ground._startPos.localPosition = new Vector3(-6f, -3f, 0f);
			ground._holePos.localPosition = new Vector3(4f, -4f, 0f);
			ground._holeSizePos.localPosition = new Vector3(4f, -3.5f, 0f);
		}
	}
}

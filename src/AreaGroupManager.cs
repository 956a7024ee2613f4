using System;
using System.Collections;
using UnityEngine;

// the stage map's state: which stages are open, cleared and medalled, where the location pin is; the map's pins call OnClickStage
public class AreaGroupManager : MonoBehaviour
{
	public static AreaGroupManager _instance;

	void Awake() { _instance = this; }
	void OnDestroy() { _instance = null; }

	public void CheckStatus()
	{
		StagePointSpot[] _spots = StageUtility.GetStagePointSpots();

		// a cleared stage opens the next one of its area; the next area opens through OPENLOCK
		foreach (StagePointSpot _spot in _spots)
		{
			int _next = _spot._stageId + 1;
			if (DataIOUtil.GetCurStageClearValue(_spot._stageId).Equals("TRUE") && !DataIOUtil.IsLastStageOfArea(_spot._stageId) && !DataIOUtil.GetStageClearOpenValue(_next))
			{
				DataIOUtil.SetStageClearOpen(_next);
				StageUtility.GetCurStagePointSpot(_next).OpenStage();
			}
		}

		foreach (StagePointSpot _spot in _spots)
		{
			_spot.SetStatus();
		}

		StageUIManager._instance.MedalRewardCheck();
	}

	// a pin's button, with its stage id: a stage that is not open yet cannot be chosen
	public void OnClickStage(int _stageId)
	{
		if (!DataIOUtil.GetStageClearOpenValue(_stageId))
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_CANT);
			return;
		}
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
		StageSelectManager._instance.StageSelect(_stageId);
	}

	// after OPENLOCK: the first stage of the newly open area opens, and the location pin moves there
	public void UnlockAreaWithLocationPin()
	{
		StartCoroutine(CoUnlockArea());
	}

	private IEnumerator CoUnlockArea()
	{
		StagePointSpot[] _spots = StageUtility.GetStagePointSpots();
		StagePointSpot _first = Array.Find(_spots, s => DataIOUtil.GetCurArea(s._stageId) == DataIOUtil.GetOpenArea());

		DataIOUtil.SetStageClearOpen(_first._stageId);
		DataIOUtil.SetStageModeData(E.STAGEMODE_SAVE_DATA_TYPE.CURSTAGE, _first._stageId);
		_first.OpenStage();

		Array.Find(_spots, s => s._locationPinObj.activeSelf).PullLocationPin();
		yield return new WaitForSeconds(0.55f);
		_first.DriveLocationPin();
	}
}

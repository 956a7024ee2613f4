/*
 * Handles a stage button press for a zero-based stage id: a player with fewer balls than the stage
 * needs gets the need-ball popup, otherwise the ready popup shows medal state, stage number,
 * mission and ball cost.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Xml.Schema;
using UnityEngine.UI;

public class StageSelectManager : MonoBehaviour 
{
	public static StageSelectManager _instance;

	public GameObject _missionFailObj, _missionCompleteObj; 
	public Text _stageNumText, _missionText, _needBallText, _stageNumInNeedBallPopupText, _needBallInNeedBallPopupText, _needBallInNeedBallPopupText2;

	[HideInInspector]
	public int _readyStage;
	void Awake() { _instance = this; }

	public void StageSelect(int _stageId)
	{
		// Kept even when the need-ball popup opens.
		_readyStage = _stageId;
		int _needBallValue = DataIOUtil.GetCurStageBall(_stageId);
		int _ball = DataIOUtil.GetBall();

		if(_ball < _needBallValue)
		{
			_stageNumInNeedBallPopupText.text = string.Format("# {0}", _stageId + 1);
			_needBallInNeedBallPopupText.text = string.Format(MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.STAGESELECT_NEEDBALLPOPUP_CONTENT_1), _needBallValue, string.Empty);
			_needBallInNeedBallPopupText2.text = string.Format(MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.STAGESELECT_NEEDBALLPOPUP_CONTENT_2), _needBallValue, string.Empty);
			StageUIManager._instance.OpenPopup(E.POPUP_TYPE.STAGEMODE_NEEDBALL);
		}
		else
		{
			// Only "TRUE" and "FALSE" change the markers; any other value leaves both as they
			// were.
			switch(DataIOUtil.GetCurStageClearPerfectValue(_stageId))
			{
				case "TRUE":
					_missionCompleteObj.SetActive(true);
					_missionFailObj.SetActive(false);
					break;
				case "FALSE":
					_missionCompleteObj.SetActive(false);
					_missionFailObj.SetActive(true);
					break;
			}
			_stageNumText.text = string.Format("# {0}", _stageId + 1);
			// Mission value is required balls minus star value, so 5 and 3 show 2.
			int _due = DataIOUtil.GetCurStageBall(_stageId) - DataIOUtil.GetCurStarValue(_stageId);
			_missionText.text = string.Format(MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.STAGESELECT_READYPOPUP_MISSION_CONTENT), _due);
			_needBallText.text = string.Format("-{0}", _needBallValue);
			StageUIManager._instance.OpenPopup(E.POPUP_TYPE.STAGEMODE_READY);
		}
	}
	void OnDestroy() { _instance = null; }
}

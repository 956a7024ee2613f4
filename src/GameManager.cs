using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public static GameManager _instance;

	// true on the first start of the process and after Retry/GoHome: the run opens on Field_0 and putting waits for START
	public static bool _isFirstStart = true;

	public UIManager _uiManager;
	public StageManager _stageManager;
	public BallManager _ballManager;
	public PlayerManager _playerManager;
	public HeightManager _heightManager;
	public CameraMovementManager _cameraMovementManager;
	public Snapshot _snapshot;
	public Image _shutterImage;

	[HideInInspector] public int _score;
	[HideInInspector] public int _highScore;
	[HideInInspector] public int _coin;
	[HideInInspector] public int _life = 2;
	[HideInInspector] public int _curCostumeId;
	[HideInInspector] public bool _isPlaying;
	[HideInInspector] public bool _isPause;
	[HideInInspector] public bool _isWindTutorial;
	[HideInInspector] public bool _isCanPutting;
	[HideInInspector] public bool _isBallFlying;
	[HideInInspector] public bool _isIgnoreDie;
	[HideInInspector] public bool _isAdLifeUse;
	[HideInInspector] public bool _isRenewScore;
	[HideInInspector] public bool _isSpecialScore;
	[HideInInspector] public bool _isStageMode;

	private bool _isAdGodAppear;

	void Awake()
	{
		_instance = this;

		GLManager.InitializeSaveKeyList();
		GLManager.LoadAllData();

		_highScore = GetSaveValue(E.SAVEDATATYPE.HIGHSCORE);
		_coin = GetSaveValue(E.SAVEDATATYPE.COIN);
		_curCostumeId = GetSaveValue(E.SAVEDATATYPE.SELECTEDCOSTUMEID);

		_uiManager._stringBuilder = new StringBuilder();
	}

	// after every Awake: LabelManager and SoundManager are persistent and already there
	void Start()
	{
		LabelManager._instance.InitLabel();
		SoundManager._instance.PlayBGM(E.BGMTYPE.INGAME);
		_uiManager.SetCoinText(_coin);
		_uiManager.StartCoroutine(_uiManager.CoTitleBgAlphaOff());

		if (PlayerPrefs.GetString("SETVIEW").Equals("Result"))
		{
			// back from Gotcha; practice may start from here, so putting is not held for START
			_isFirstStart = false;
			HideHomeUI();
			if (PlayerPrefs.GetString("STAGEMODE_GO_RESULT", "FALSE").Equals("TRUE"))
			{
				_isStageMode = true;
				StageModeManager._instance._isSuccess = PlayerPrefs.GetString("STAGEMODE_CLEAR", "FALSE").Equals("TRUE");
				_stageManager.InitStageForStageModeResultView();
				_uiManager.SetResultViewForStageMode();
				PlayerPrefs.SetString("STAGEMODE_GO_RESULT", "FALSE");
			}
			else
			{
				// SetResultView first: InitStageForResultView then swaps the best label for the renewed one
				_uiManager.SetResultView();
				_stageManager.InitStageForResultView();
			}
			_uiManager.PlayUIAnimation(E.UI_ANIM_TYPE.RESULT_IN);
			PlayerPrefs.SetString("SETVIEW", string.Empty);
		}
		else if (PlayerPrefs.GetString("STAGE_MODE", "FALSE").Equals("TRUE"))
		{
			_isStageMode = true;
			HideHomeUI();
			StageModeManager._instance.StartCoroutine(StageModeManager._instance.CoInitStageModeField());
			_uiManager._homeTopAnimator.SetTrigger("Down");
			_uiManager._stageModeBottomAnimator.SetTrigger("Up");
			_uiManager.SetActive(E.UITYPE.PAUSE, true);
			_uiManager.SetActive(E.UITYPE.SCORE, true);
			_uiManager.SetActive(E.UITYPE.STAGEMODE_BALL, true);
		}
		else
		{
			_stageManager.InitStage();
			_uiManager.PlayUIAnimation(E.UI_ANIM_TYPE.HOME_IN);
			_uiManager.SetStartBestScore();
			_uiManager.SetActive(E.UITYPE.STARTBESTLABEL, true);
			_uiManager.SetActive(E.UITYPE.COSTUME, true);
			// the very first play starts from FIRSTSTART, with the point dwarf on it
			if (PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) == 0)
			{
				_uiManager.SetActive(E.UITYPE.START, false);
				_uiManager.SetActive(E.UITYPE.FIRST_START, true);
			}
		}
	}

	private int GetSaveValue(E.SAVEDATATYPE _type)
	{
		return int.Parse(GLManager.saveDataTableList[(int)_type]["saveValue"].ToString());
	}

	// what CoSetUIPlayMode hides when a run starts
	private void HideHomeUI()
	{
		_uiManager.SetActive(E.UITYPE.TITLE, false);
		_uiManager.SetActive(E.UITYPE.START, false);
		_uiManager.SetActive(E.UITYPE.EXPANDMENU, false);
		_uiManager.SetActive(E.UITYPE.EVERYPLAYMENU, false);
		_uiManager.SetActive(E.UITYPE.COSTUME, false);
		_uiManager.SetActive(E.UITYPE.GAMECENTERHOME, false);
		_uiManager.SetActive(E.UITYPE.STAGE_MODE, false);
		_uiManager._firstStartObj.SetActive(false);
	}

	// the coins of the run are kept: the scene reads the save table afresh
	public void Retry()
	{
		GLManager.SaveData();
		Application.LoadLevel("Game");
	}

	public void GetScore()
	{
		_score++;
		OPAnalytics._score++;
		_isSpecialScore = false;
		ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_TOTALSCORE, 1);
		if (_score > _highScore)
		{
			// beating an existing best: the renewal line, and a longer wait before the next field
			if (!_isRenewScore && _highScore > 0)
			{
				_isSpecialScore = true;
				StartCoroutine(CoRenewScore());
			}
			_isRenewScore = true;
			_highScore = _score;
			// one step per new best, so the condition's count is the best score
			ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_HIGHSCORE, 1);
		}
		_uiManager.SetScoreText();
	}

	private IEnumerator CoRenewScore()
	{
		_uiManager.SetActive(E.UITYPE.RENEW_SCORE, true);
		SoundManager._instance.PlaySFX(E.SFXTYPE.TRUMPET);
		yield return new WaitForSeconds(2f);
		_uiManager.SetActive(E.UITYPE.RENEW_SCORE, false);
	}

	// the coins of a hole, as many as BallManager's coin effect shows
	public void GetCoin()
	{
		int _quantity = _stageManager._isPerfect ? 3 : 1;
		if (_curCostumeId == 53)
		{
			_quantity *= 2;
		}
		OPAnalytics._coin += _quantity;
		GetCoin(_quantity);
	}

	public void GetCoin(int _quantity)
	{
		_coin += _quantity;
		_uiManager.SetCoinText(_coin);
	}

	public void GetAdCoin(int _adCoin)
	{
		_coin += _adCoin;
		StartCoroutine(CoAdCoin());
	}

	// the coin text rolls, then settles on the new total
	private IEnumerator CoAdCoin()
	{
		_uiManager._isBlockBackKey = true;
		_uiManager.SetActive(E.UITYPE.AD_LABEL_COIN, true);
		_uiManager.StartCoroutine(_uiManager.CoAdCoinGetEffect(0f));
		yield return new WaitForSeconds(1f);
		_uiManager._isStopAdCoinGetEffect = true;
		_uiManager.SetActive(E.UITYPE.AD_LABEL_COIN, false);
	}

	public void SetFreeGiftCoin(int _giftCoin)
	{
		_uiManager.SetFreeGiftCoin(_giftCoin);
	}

	public void SetBuyCostumeLabel(int _costumeIndex, string _name, string _price)
	{
		_uiManager.SetBuyCostumeLabel(_costumeIndex, _name, _price);
	}

	public void SetPointDwarf(GameObject _obj, Vector3 _localPos)
	{
		_uiManager.SetPointDwarf(_obj, _localPos);
	}

	// _count: 1 the first label slot, 3 the second, 2 both (LabelManager.ShowLabel)
	public IEnumerator CoSetLabel(bool _isShow, int _count)
	{
		string _trigger = _isShow ? "In" : "Out";
		if (_count != 3)
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_FALLDOWN);
			_uiManager._labelAnimator1.SetTrigger(_trigger);
		}
		if (_count == 2)
		{
			yield return new WaitForSeconds(0.2f);
		}
		if (_count != 1)
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_FALLDOWN);
			_uiManager._labelAnimator2.SetTrigger(_trigger);
		}
	}

	// endless mode's miss; the stage-mode twin is StageModeManager.CoGameOverCheck
	public IEnumerator CoGameOverCheck(float _delay = 0f)
	{
		yield return null;
		if (_isIgnoreDie)
		{
			yield break;
		}
		_isIgnoreDie = true;
		yield return new WaitForSeconds(_delay);
		_heightManager.CheckStop();
		if (_ballManager._ballParticle != null)
		{
			_ballManager._ballParticle.emissionRate = 0f;
		}
		_isBallFlying = false;
		ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_HOLEINONE, 0);
		ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_NO_FAIL_COMBO, 0);

		// 2 -> 1 -> 0 keep playing the same field (0 offers ADLIFE); -1 ends the run
		_life--;
		_uiManager.SetLifeUI();
		SoundManager._instance.PlaySFX(E.SFXTYPE.FAIL);
		yield return new WaitForSeconds(0.3f);
		StartCoroutine(CoCameraShake());
		if (_life >= 0)
		{
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(CoRetry());
			StartCoroutine(CoShutter());
			yield break;
		}

		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.LOSE);
		_uiManager.SetActive(E.UITYPE.MISSED, true);
		SoundManager._instance.PlaySFX(E.SFXTYPE.GAMEOVER);
		yield return new WaitForSeconds(1f);
		_uiManager.SetActive(E.UITYPE.MISSED, false);

		// once a run the ad god may give a life back (its popup leads to CoAdGodAppear)
		if (!_isAdGodAppear)
		{
			_isAdGodAppear = true;
			_uiManager.OpenPopup(E.POPUP_TYPE.AD_GOD);
			yield break;
		}
		StartCoroutine(CoGameOver());
	}

	private IEnumerator CoGameOver()
	{
		OPAnalytics.GameOver(_stageManager._curFieldIndex, PlayerPrefs.GetInt("WindPower", 0), _curCostumeId);
		SoundManager._instance.SetWaterfallSound(false);
		SoundManager._instance._gameoverCount++;
		_ballManager._ballCollider.enabled = false;
		LabelManager._instance._deathCountForRate++;
		LabelManager._instance._deathCountForBuyCostume++;
		PracticeButtonDwarfManager._instance.Death();
		PlayerPrefs.SetInt("PLAY_COUNT", PlayerPrefs.GetInt("PLAY_COUNT", 1) + 1);
		PlayerPrefs.SetInt("PLAY_COUNT_FOR_FLOW", PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) + 1);
		SaveLastStageIndex();
		GLManager.SaveData();
		_uiManager.SetResultView();
		// the result view has chosen the share menu while the run's video was recording: the video ends with the run
		if (Everyplay.IsRecording())
		{
			Everyplay.StopRecording();
			_uiManager.SetActive(E.UITYPE.REC, false);
		}
		_uiManager.PlayUIAnimation(E.UI_ANIM_TYPE.RESULT_IN);
		yield return new WaitForSeconds(1f);
		_snapshot.SetSnapShot();
	}

	// true: revived after the ad (UIManager.AdGodBless gave the life or the balls); false: the popup was closed
	public IEnumerator CoAdGodAppear(bool _isRevival)
	{
		if (!_isRevival)
		{
			if (_isStageMode)
			{
				StageModeManager._instance.StartCoroutine(StageModeManager._instance.CoFinish(false));
			}
			else
			{
				StartCoroutine(CoGameOver());
			}
			yield break;
		}

		// close the popup without UIManager.ClosePopup, whose CoAdGodOut would end the run
		_uiManager._isBlockBackKey = true;
		_uiManager._adGodPopupAnimator.Play("Out", -1, 0f);
		yield return new WaitForSeconds(0.6f);
		_uiManager._adGodPopupObj.SetActive(false);
		_uiManager._isBlockBackKey = false;
		_uiManager._isShowPopup = false;
		_uiManager._curPopupType = E.POPUP_TYPE.NULL;
		StartCoroutine(CoRetry());
		StartCoroutine(CoShutter());
	}

	// the ball back on the same field, behind the shutter
	public IEnumerator CoRetry()
	{
		_cameraMovementManager._isFail = true;
		_cameraMovementManager._isCameraMove = false;
		yield return new WaitForSeconds(0.3f);
		_stageManager.Retry();
	}

	public IEnumerator CoShutter()
	{
		_shutterImage.gameObject.SetActive(true);
		Color _tempColor = new Color(1f, 1f, 1f, 0f);
		while (_tempColor.a < 1f)
		{
			_tempColor.a += 0.1f;
			_shutterImage.color = _tempColor;
			yield return new WaitForSeconds(0.03f);
		}
		yield return new WaitForSeconds(0.1f);
		while (_tempColor.a > 0f)
		{
			_tempColor.a -= 0.1f;
			_shutterImage.color = _tempColor;
			yield return new WaitForSeconds(0.03f);
		}
		_shutterImage.gameObject.SetActive(false);
	}

	public void CameraShake()
	{
		StartCoroutine(CoCameraShake());
	}

	public IEnumerator CoCameraShake()
	{
		Transform _cameraTr = Camera.main.transform;
		Vector3 _tempPos = _cameraTr.position;
		float[] _steps = { -0.05f, 0.1f, -0.1f, 0.1f, -0.05f };
		for (int i = 0; i < _steps.Length; i++)
		{
			if (i > 0)
			{
				yield return new WaitForSeconds(0.03f);
			}
			_tempPos.x += _steps[i];
			_tempPos.y += _steps[i];
			_cameraTr.position = _tempPos;
		}
	}

	// where the result view picks up after the Gotcha scene
	public void SaveLastStageIndex()
	{
		PlayerPrefs.SetInt("LAST_FIELD_INDEX", _stageManager._curFieldIndex);
		PlayerPrefs.SetInt("LAST_SCORE", _score);
		PlayerPrefs.SetInt("LAST_PERFECT_SCORE", ConditionCostumeManager._instance._perfectOneRoundCount);
	}
}

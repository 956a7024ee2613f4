/*
 * Drives the game's whole uGUI layer from one MonoBehaviour: it holds inspector references to
 * every panel, button image, animator and text, and switches them for the home, play, result,
 * practice and stage-mode screens. Buttons report presses as string keys to PointerDown and
 * PointerUp, which give the button a pressed look on press and run its action on release; only one
 * key can be held at a time, through _curTouchUI. Popups go through OpenPopup and ClosePopup,
 * which share _curPopupType, a one-deep _tempPopupType for a popup opened over another, and
 * _isBlockBackKey, which the Back key in Update and most popup changes respect while animations
 * run. Four slide-out button menus are tracked by _curExpandMenuType and moved by near-identical
 * coroutines. PlayerPrefs strings and counters decide which screens, tutorials and recording
 * options appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Scene managers this class calls into; nothing in this class assigns them, so they must be
	/// wired in the inspector before any handler runs.
	/// </summary>
	public GameManager _gameManager;

	public CostumeManager _costumeManager;

	public ParticleManager _particleManager;

	public PlayerManager _playerManager;

	public StageManager _stageManager;

	public CameraMovementManager _cameraMovementManager;

	public CloudManager _cloudManager;

	public TrajectoryManager _trajectoryManager;

	public MaskingManager _maskingManager;

	public JumpManager _jumpManager;

	public Snapshot _snapshot;

	/// <summary>
	/// Root objects of screens, buttons and popups; SetActive, OpenPopup, ClosePopup and the
	/// play-mode coroutines switch them on and off.
	/// </summary>
	public GameObject _startObj;

	public GameObject _titleObj;

	public GameObject _pauseObj;

	public GameObject _scoreObj;

	public GameObject _coinObj;

	public GameObject _bestLabelObj;

	public GameObject _newBestLabelObj;

	public GameObject _shareObj;

	public GameObject _restartObj;

	public GameObject _expandMenuObj;

	public GameObject _gameCenterResultObj;

	public GameObject _gameCenterHomeObj;

	public GameObject _everyPlayMenuObj;

	public GameObject _everyPlayResultMenuObj;

	public GameObject _everyPlayPracticeMenuObj;

	public GameObject _costumeObj;

	public GameObject _pausePopupObj;

	public GameObject _lifeObj;

	public GameObject _freeGiftPopupObj;

	public GameObject _uiBackgroundObj;

	public GameObject _practiceObj;

	public GameObject _practicePopupObj;

	public GameObject _perfectDwarfObj;

	public GameObject _practiceTextObj;

	public GameObject _missedObj;

	public GameObject _firstStartObj;

	public GameObject _exitPopupObj;

	public GameObject _startBestLabelObj;

	public GameObject _windTutorialPopupObj;

	public GameObject _pointDwarfObj;

	public GameObject _everyplayResultLinkObj;

	public GameObject _adLifeObj;

	public GameObject _recObj;

	public GameObject _noAdPopupObj;

	public GameObject _cancelPopupObj;

	public GameObject _adGodPopupObj;

	public GameObject _goHomeObj;

	public GameObject _gameCenterPopupObj;

	public GameObject _adLabelCoinObj;

	public GameObject _noPracticePopupObj;

	public GameObject _renewScoreLabelObj;

	public GameObject _jumpDevilPopupObj;

	public GameObject _perfectScoreObj;

	public GameObject _stageModeObj;

	public GameObject _loadingScreenObj;

	public GameObject _stageModeBallObj;

	public GameObject _stageModeResultObj;

	public GameObject _stageModeRewardPopupObj;

	public GameObject _perfectMedalObj;

	public GameObject _jumpButtonBlockObj;

	/// <summary>
	/// Animators are driven by trigger and state names given as strings, such as Up, Down, Focus,
	/// Idle, In and Out, so the names must match each controller.
	/// </summary>
	public Animator _homeBottomAnimator;

	public Animator _homeTopAnimator;

	public Animator _coinAnimator;

	public Animator _resultBottomAnimator;

	public Animator _resultTopAnimator;

	public Animator _labelAnimator1;

	public Animator _labelAnimator2;

	public Animator _practiceCountAnimator;

	public Animator _lifeAnimator1;

	public Animator _lifeAnimator2;

	public Animator _lifeAnimator3;

	public Animator _titleAnimator;

	public Animator _startButtonAnimator;

	public Animator _adGodPopupAnimator;

	public Animator _adGodButtonAnimator;

	public Animator _practiceBottomAnimator;

	public Animator _jumpDevilPopupAnimator;

	public Animator _stageModeBottomAnimator;

	public Animator _stageBallAnimator;

	/// <summary>
	/// Text components rewritten by the score, coin, label, practice and popup code below.
	/// </summary>
	public Text _scoreText;

	public Text _bestScoreText;

	public Text _newBestScoreText;

	public Text _coinText;

	public Text _practiceCountText;

	public Text _startBestScoreText;

	public Text _buyCostumeLabelNameText;

	public Text _buyCostumeLabelPriceText;

	public Text _missedText;

	public Text _practiceInfoText;

	public Text _practiceInfoText2;

	public Text _renewScoreLabelText;

	public Text _devilLifeText;

	public Text _devilHighScoreText;

	public Text _devilJumpNumberText;

	public Text _perfectScoreText;

	public Text _stageBallText;

	public Text _adGodText;

	public Image _buyCostumeLabelImage;

	public Image _uiBackgroundImage;

	public Image _titleBgImage;

	public Image _lifeMaskImage;

	public Image _lifeBigImage1;

	public Image _lifeBigImage2;

	/// <summary>
	/// Bg/Icon pairs form each flat button's look: for most pairs PointerDown paints the background
	/// white and the icon green, and PointerUp swaps them back, so the colours are the button's
	/// pressed state.
	/// </summary>
	public Image _startBgImage;

	public Image _startIconImage;

	public Image _restartBgImage;

	public Image _restartIconImage;

	public Image _getGiftBgImage;

	public Image _getGiftIconImage;

	public Image _showAdBgImage;

	public Image _showAdIconImage;

	public Image _getCostumeBgImage;

	public Image _getCostumeIconImage;

	public Image _rateBgImage;

	public Image _rateIconImage;

	public Image _inPauseRestartBgImage;

	public Image _inPauseRestarttIconImage;

	public Image _inPausePlayBgImage;

	public Image _inPausePlayIconImage;

	public Image _startInFreeGiftBgImage;

	public Image _startInFreeGiftIconImage;

	public Image _openBoxBgImage;

	public Image _openBoxIconImage;

	public Image _shareBgImage;

	public Image _shareIconImage;

	public Image _practiceBgImage;

	public Image _practiceIconImage;

	public Image _practiceInPopupBgImage;

	public Image _practiceInPopupIconImage;

	public Image _cancelInPracticePopupBgImage;

	public Image _cancelInPracticePopupIconImage;

	public Image _exitInExitPopupBgImage;

	public Image _exitInExitPopupIconImage;

	public Image _cancelInExitPopupBgImage;

	public Image _cancelInExitPopupIconImage;

	public Image _windTutorialPopupBgImage;

	public Image _windTutorialPopupIconImage;

	public Image _shareInSnapshotBgImage;

	public Image _shareInSnapshotIconImage;

	public Image _noAdCheckBgImage;

	public Image _noAdCheckIconImage;

	public Image _cancelPopupPlayButtonBgImage;

	public Image _cancelPopupPlayButtonIconImage;

	public Image _gameCenterPopupCheckButtonBgImage;

	public Image _gameCenterPopupCheckButtonIconImage;

	public Image _okInPracticePopupBgImage;

	public Image _okInPracticePopupIconImage;

	public Image _devilAdBgImage;

	public Image _devilAdIconImage;

	public Image _devilLifeBgImage;

	public Image _devilLifeIconImage;

	public Image _stageModeBgImage;

	public Image _stageModeIconImage;

	public Image _stageModeResultBgImage;

	public Image _stageModeResultIconImage;

	public RectTransform _practiceRectTransform;

	public RectTransform _perfectScoreRectTransform;

	public Image _infoBgImage;

	public Image _infoIconImage;

	public Image _everyplaygBgImage;

	public Image _everyplayIconImage;

	/// <summary>
	/// Slide-out buttons of the home Everyplay menu; each toggle shifts their anchored y by 90 up
	/// or down.
	/// </summary>
	public RectTransform _everyplayLinkBtn;

	public Image _everyplayLinkBgImage;

	public Image _everyplayLinkIconImage;

	public RectTransform _everyplayRecordBtn;

	public Image _everyplayRecordIconImage;

	/// <summary>
	/// On/off sprites chosen from the saved EVERYPLAY_RECORD and EVERYPLAY_CAMERA strings for the
	/// home menu.
	/// </summary>
	public Sprite _everyplayRecordOnSprite;

	public Sprite _everyplayRecordOffSprite;

	public RectTransform _everyplayCameraBtn;

	public Image _everyplayCameraIconImage;

	public Sprite _everyplayCameraOnSprite;

	public Sprite _everyplayCameraOffSprite;

	public Image _everyplayResultBgImage;

	public Image _everyplayResultIconImage;

	public Image _everyplayResultLinkBgImage;

	public Image _everyplayResultLinkIconImage;

	public GameObject _everyplayFaceCamPreviewPanel;

	public Image _everyplayPracticeBgImage;

	public Image _everyplayPracticeIconImage;

	/// <summary>
	/// Practice-screen copy of the Everyplay menu; its on/off sprites follow in-memory toggles
	/// instead of PlayerPrefs.
	/// </summary>
	public RectTransform _everyplayPracticeLinkBtn;

	public Image _everyplayPracticeLinkBgImage;

	public Image _everyplayPracticeLinkIconImage;

	public RectTransform _everyplayPracticeRecordBtn;

	public Image _everyplayPracticeRecordIconImage;

	public Sprite _everyplayPracticeRecordOnSprite;

	public Sprite _everyplayPracticeRecordOffSprite;

	public RectTransform _everyplayPracticeCameraBtn;

	public Image _everyplayPracticeCameraIconImage;

	public Sprite _everyplayPracticeCameraOnSprite;

	public Sprite _everyplayPracticeCameraOffSprite;

	public Image _gameCenterHomeBgImage;

	public Image _gameCenterHomeIconImage;

	/// <summary>
	/// Leaderboard menu buttons on the home screen, moved by CoExpandGameCenterHomeMenu.
	/// </summary>
	public RectTransform _gameCenterHomeAchieveBtn;

	public Image _gameCenterHomeAchieveBgImage;

	public Image _gameCenterHomeAchieveIconImage;

	public RectTransform _gameCenterHomeLeaderBtn;

	public Image _gameCenterHomeLeaderBgImage;

	public Image _gameCenterHomeLeaderIconImage;

	/// <summary>
	/// Root of the result-screen leaderboard menu; SetResultViewForStageMode moves it to (706, 50).
	/// </summary>
	public RectTransform _gameCenterResultRectTr;

	public Image _gameCenterResultBgImage;

	public Image _gameCenterResultIconImage;

	public RectTransform _gameCenterResultAchieveBtn;

	public Image _gameCenterResultAchieveBgImage;

	public Image _gameCenterResultAchieveIconImage;

	public RectTransform _gameCenterResultLeaderBtn;

	public Image _gameCenterResultLeaderBgImage;

	public Image _gameCenterResultLeaderIconImage;

	/// <summary>
	/// Button animators that use the Focus trigger on press and Idle on release.
	/// </summary>
	public Animator _costumeButtonAnimator;

	public Animator _getGiftButtonAnimator;

	public Animator _showAdButtonAnimator;

	public Animator _getCostumeButtonAnimator;

	public Animator _rateButtonAnimator;

	public Animator _buyCostumeButtonAniamtor;

	/// <summary>
	/// When set, the next pass of CoFreeCoinGetEffect stops the random coin roll, shows the real
	/// total and resets this flag to false; nothing in this class sets it to true.
	/// </summary>
	[HideInInspector]
	public bool _isStopFreeCoinGetEffect;

	/// <summary>
	/// Same stop signal for CoAdCoinGetEffect, which then writes the real coin count to the HUD and
	/// resets the flag.
	/// </summary>
	[HideInInspector]
	public bool _isStopAdCoinGetEffect;

	/// <summary>
	/// Gate raised during popup and menu transitions: while true, Update ignores Back, OpenPopup
	/// refuses every type except JUMP_DEVIL, and ClosePopup returns at once. The expand coroutines,
	/// the popup in/out coroutines and the coin-roll coroutines lower it when their animation ends.
	/// </summary>
	[HideInInspector]
	public bool _isBlockBackKey;

	public Animator _boxAnimator;

	public Text _boxCoinText;

	public Text _freeGiftCoinText;

	public Animator _boxCoinAnimator;

	public GameObject _startButtonInFreeGiftObj;

	public Animator _boxTotalCoinAnimator;

	public GameObject _openBoxInFreeGiftObj;

	/// <summary>
	/// Sprites swapped into icons at run time, e.g. the infinite-practice icon and the stage-select
	/// icon for the pause popup.
	/// </summary>
	public Sprite _gamecenterSprite;

	public Sprite _gamecenterAchieve;

	public Sprite _gamecenterLeader;

	public Sprite _infinitePracticeIconSprite;

	public Sprite _stageSelectSprite;

	/// <summary>
	/// Fixed button colours; the expand toggles compare Image.color against _greenColor, so the
	/// colour also records whether a menu is open.
	/// </summary>
	private Color32 _greenColor = new Color32(26, 188, 156, 255);

	private Color32 _redColor = new Color32(219, 83, 83, 255);

	private Color32 _purpleColor = new Color32(191, 48, 251, 255);

	private Color32 _disableColor = new Color32(126, 140, 141, 255);

	/// <summary>
	/// Key of the button currently held; empty means none. PointerDown ignores any other key while
	/// it is set, and PointerUp acts only for the same key and then clears it.
	/// </summary>
	private string _curTouchUI = string.Empty;

	private bool _isExpandGameCenter;

	/// <summary>
	/// -1 until SetBuyCostumeLabel stores the costume index that BUYCOSTUME then asks the store to
	/// purchase.
	/// </summary>
	private int _buyCostumeId = -1;

	/// <summary>
	/// Shared buffer for score, coin and best-score text; every use empties it first. This class
	/// never creates it, so it must be assigned before SetScoreText, SetCoinText or the BESTLABEL
	/// case run.
	/// </summary>
	[HideInInspector]
	public StringBuilder _stringBuilder;

	/// <summary>
	/// Scratch vector for the perfect-pollen position in CoPlayPerfectDwarf.
	/// </summary>
	private Vector3 _tempPos;

	/// <summary>
	/// Popup that ClosePopup will close next. It is not reset to NULL after the last popup closes,
	/// so it keeps the last type shown.
	/// </summary>
	public E.POPUP_TYPE _curPopupType = E.POPUP_TYPE.NULL;

	/// <summary>
	/// One-level stack: holds the popup that was showing when another opened over it; ClosePopup
	/// restores it and then empties it.
	/// </summary>
	[HideInInspector]
	public E.POPUP_TYPE _tempPopupType = E.POPUP_TYPE.NULL;

	/// <summary>
	/// Which slide-out menu is open; NULL when none. Toggled on press and reset by
	/// OtherExpandClose.
	/// </summary>
	private E.EXPAND_MENU_TYPE _curExpandMenuType = E.EXPAND_MENU_TYPE.NULL;

	/// <summary>
	/// Practice-screen camera and record toggles; they live only in memory, unlike the home menu's
	/// saved EVERYPLAY_* strings.
	/// </summary>
	private bool _isEveryplayPracticeCamera;

	private bool _isEveryplayPracticeRecord;

	/// <summary>
	/// True while any popup is open; Update uses it to decide whether Back closes a popup or opens
	/// one.
	/// </summary>
	public bool _isShowPopup;

	private bool _isShowPause;

	/// <summary>
	/// Set when a popup hides the pointing dwarf so that ClosePopup can show it again.
	/// </summary>
	private bool _isPointDwarfActive;

	/// <summary>
	/// True while the matching expand coroutine is moving its buttons; IsExpandingCheck rejects new
	/// expand presses while any of them is true.
	/// </summary>
	private bool _isExpandingMenu;

	private bool _isExpandingEveryplayMenu;

	private bool _isExpandingGameCenterHomeMenu;

	private bool _isExpandingGameCenterResultMenu;

	private bool _isExpandingEveryplayPracticeMenu;

	private void Awake()
	{
		// Both face-camera buttons start hidden; they stay in their menus' button arrays and are
		// still moved by the slide coroutines while hidden.
		_everyplayCameraBtn.gameObject.SetActive(false);
		_everyplayPracticeCameraBtn.gameObject.SetActive(false);
	}

	/// <summary>
	/// Retry and GoHome take the same two steps: mark the next session as a first start, then hand
	/// over to GameManager.Retry.
	/// </summary>
	public void Retry()
	{
		GameManager._isFirstStart = true;
		_gameManager.Retry();
	}

	public void GoHome()
	{
		GameManager._isFirstStart = true;
		_gameManager.Retry();
	}

	public void SetScoreText()
	{
		// Remove(0, Length) empties the shared builder, and the "{0}" format prints the plain
		// integer, so a score of 12 becomes "12".
		_stringBuilder.Remove(0, _stringBuilder.Length);
		_scoreText.text = _stringBuilder.AppendFormat("{0}", _gameManager._score).ToString();
	}

	public void SetCoinText(int _coin)
	{
		_stringBuilder.Remove(0, _stringBuilder.Length);
		_coinText.text = _stringBuilder.AppendFormat("{0}", _coin).ToString();
	}

	/// <summary>
	/// Reports whether the saved owned-costume list, a comma-separated string, contains id 50,
	/// which every caller here treats as unlimited practice. A value without any comma returns
	/// false without being parsed, and a part that is not an integer makes int.Parse throw.
	/// Example: "3,50,12" splits into 3, 50 and 12 and returns true. The string is re-read and
	/// re-parsed on each call.
	/// </summary>
	private bool InfinitePracticeCheck()
	{
		if (GLManager.saveDataTableList[(int)E.SAVEDATATYPE.OWNEDCOSTUMESID]["saveValue"].ToString().Contains(","))
		{
			string[] parts = GLManager.saveDataTableList[(int)E.SAVEDATATYPE.OWNEDCOSTUMESID]["saveValue"].ToString().Split(',');
			int[] ids = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				ids[i] = int.Parse(parts[i]);
			}
			for (int j = 0; j < ids.Length; j++)
			{
				if (ids[j] == 50)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Builds the endless-mode result screen after a run. It stops play, refreshes labels, shows
	/// the remaining practice count (default 5, or ∞ with the unlimited icon), then shows the
	/// background, coin, best or new-best label, restart, practice, leaderboard and Everyplay
	/// buttons. The play-count switch at the end runs last so it can hide again what was just
	/// shown.
	/// </summary>
	public void SetResultView()
	{
		_gameManager._isPlaying = false;
		LabelManager._instance.SetLabel();
		_practiceCountText.text = PlayerPrefs.GetInt("PRACTICE_CHANCE", 5).ToString();
		if (InfinitePracticeCheck())
		{
			_practiceCountText.text = "∞";
			_practiceIconImage.sprite = _infinitePracticeIconSprite;
			_practiceIconImage.SetNativeSize();
		}
		SetScoreColor();
		SetActive(E.UITYPE.BACKGROUND, true);
		// GetString without a default returns an empty string for a missing key, so this slide-in
		// and the perfect-count label appear until SETVIEW holds some value.
		if (PlayerPrefs.GetString("SETVIEW").Equals(string.Empty))
		{
			_homeTopAnimator.SetTrigger("Up");
			SetActive(E.UITYPE.PERFECT_SCORE, true);
		}
		SetActive(E.UITYPE.COIN, true);
		if (_gameManager._isRenewScore)
		{
			SetActive(E.UITYPE.NEWBESTLABEL, true);
			_particleManager.PlayParticle(E.PARTICLE_TYPE.POLLEN);
			SoundManager._instance.PlaySFX(E.SFXTYPE.BESTSCORE);
		}
		else
		{
			SetActive(E.UITYPE.BESTLABEL, true);
		}
		SetActive(E.UITYPE.RESTART, true);
		SetActive(E.UITYPE.PRACTICE, true);
		// Greys the practice button when no chances remain and unlimited practice is not owned;
		// PointerDown and PointerUp repeat this test so the colour survives a press.
		if (PlayerPrefs.GetInt("PRACTICE_CHANCE", 5) <= 0 && !InfinitePracticeCheck())
		{
			_practiceBgImage.color = _disableColor;
		}
		SetActive(E.UITYPE.GAMECENTERRESULT, true);
		// A recording in progress offers the share menu; otherwise only the Everyplay viewer link
		// is shown.
		if (Everyplay.IsRecording())
		{
			SetActive(E.UITYPE.EVERYPLAY_RESULT_MENU, true);
		}
		else
		{
			SetActive(E.UITYPE.EVERYPLAY_RESULT_LINK, true);
		}
		// Staged reveal by play count (default 1): count 1 hides Everyplay, leaderboard and
		// practice, counts 2 to 4 hide only practice, and count 5 points the dwarf at practice and
		// masks it while PRACTICE_TUTORIAL is still FALSE (OpenPopup stores TRUE when the practice
		// popup opens). Counts above 5 keep everything shown above.
		switch (PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 1))
		{
		case 1:
			SetActive(E.UITYPE.EVERYPLAY_RESULT_MENU, false);
			SetActive(E.UITYPE.EVERYPLAY_RESULT_LINK, false);
			SetActive(E.UITYPE.GAMECENTERRESULT, false);
			SetActive(E.UITYPE.PRACTICE, false);
			break;
		case 2:
		case 3:
		case 4:
			SetActive(E.UITYPE.PRACTICE, false);
			break;
		case 5:
			SetPointDwarf(_practiceObj, new Vector3(12.2f, -94f, 0.01f));
			if (PlayerPrefs.GetString("PRACTICE_TUTORIAL", "FALSE").Equals("FALSE"))
			{
				_maskingManager.SetMask(_practiceObj.transform);
			}
			break;
		}
		// From count 6 on, the pointer returns only while PracticeButtonDwarfManager reports its
		// state as set.
		if (PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 1) > 5 && PracticeButtonDwarfManager._instance.GetDwarfState())
		{
			SetPointDwarf(_practiceObj, new Vector3(12.2f, -94f, 0.01f));
		}
	}

	/// <summary>
	/// Stage-mode result screen. Success plays pollen and the best-score sound and shows the clear
	/// label, failure shows the fail label (see the BESTLABEL case). The top and stage bottom bars
	/// slide only while STAGEMODE_GO_RESULT is FALSE or missing, and the leaderboard menu is moved
	/// before it is shown.
	/// </summary>
	public void SetResultViewForStageMode()
	{
		_gameManager._isPlaying = false;
		LabelManager._instance.SetLabel();
		SetScoreColor();
		SetActive(E.UITYPE.BACKGROUND, true);
		if (PlayerPrefs.GetString("STAGEMODE_GO_RESULT", "FALSE").Equals("FALSE"))
		{
			_homeTopAnimator.SetTrigger("Up");
			_stageModeBottomAnimator.SetTrigger("Down");
		}
		SetActive(E.UITYPE.COIN, true);
		if (StageModeManager._instance._isSuccess)
		{
			_particleManager.PlayParticle(E.PARTICLE_TYPE.POLLEN);
			SoundManager._instance.PlaySFX(E.SFXTYPE.BESTSCORE);
		}
		if (StageModeManager._instance._isSuccess)
		{
			SetActive(E.UITYPE.NEWBESTLABEL, true);
		}
		else
		{
			SetActive(E.UITYPE.BESTLABEL, true);
		}
		// The medal appears only when the saved perfect flag for the current stage is the string
		// TRUE.
		if (DataIOUtil.GetCurStageClearPerfectValue().Equals("TRUE"))
		{
			_perfectMedalObj.SetActive(true);
		}
		SetActive(E.UITYPE.STAGE_MODE_RESULT, true);
		_gameCenterResultRectTr.anchoredPosition = new Vector2(706f, 50f);
		SetActive(E.UITYPE.GAMECENTERRESULT, true);
	}

	/// <summary>
	/// Central show/hide switch for single UI elements. Several cases refresh content before
	/// toggling, so that work runs even when _isActive is false: FIRST_START re-places the pointing
	/// dwarf, MISSED and RENEW_SCORE draw new random lines, and SCORE, BESTLABEL, NEWBESTLABEL,
	/// PERFECT_SCORE and STAGEMODE_BALL rewrite text. Values with no case do nothing.
	/// </summary>
	public void SetActive(E.UITYPE _uiType, bool _isActive)
	{
		switch (_uiType)
		{
		case E.UITYPE.START:
			_startObj.SetActive(_isActive);
			break;
		case E.UITYPE.FIRST_START:
			// The pointer is parented to the first-start button before the button itself is
			// toggled.
			SetPointDwarf(_firstStartObj, new Vector3(0f, -26f, 0.01f));
			_firstStartObj.SetActive(_isActive);
			break;
		case E.UITYPE.TITLE:
			_titleObj.SetActive(_isActive);
			break;
		case E.UITYPE.PAUSE:
			_pauseObj.SetActive(_isActive);
			break;
		case E.UITYPE.SCORE:
			_scoreObj.SetActive(_isActive);
			if (_gameManager._isStageMode)
			{
				// Stage mode replaces the score with the stage number; the +1 makes a stored stage
				// 4 read "#5".
				_scoreText.text = string.Format("#{0}", DataIOUtil.GetCurStage() + 1);
			}
			break;
		case E.UITYPE.COIN:
			_coinObj.SetActive(_isActive);
			break;
		case E.UITYPE.BESTLABEL:
			// Stage-mode failure shows the localised fail label; stage success and endless mode
			// show "<best label>   <high score>" with three spaces, e.g. a best of 23 ends in "
			// 23".
			if (_gameManager._isStageMode && !StageModeManager._instance._isSuccess)
			{
				_bestScoreText.text = MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_STAGEMODE_FAILLABEL);
			}
			else
			{
				_stringBuilder.Remove(0, _stringBuilder.Length);
				_bestScoreText.text = _stringBuilder.AppendFormat("{0}   {1}", MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_BESTSCORELABEL), _gameManager._highScore).ToString();
			}
			_bestLabelObj.SetActive(_isActive);
			break;
		case E.UITYPE.NEWBESTLABEL:
			if (_gameManager._isStageMode)
			{
				_newBestScoreText.text = MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_STAGEMODE_CLEARLABEL);
			}
			_newBestLabelObj.SetActive(_isActive);
			break;
		case E.UITYPE.SHARE:
			_shareObj.SetActive(_isActive);
			break;
		case E.UITYPE.RESTART:
			_restartObj.SetActive(_isActive);
			break;
		case E.UITYPE.PRACTICE:
			_practiceObj.SetActive(_isActive);
			break;
		case E.UITYPE.EXPANDMENU:
			_expandMenuObj.SetActive(_isActive);
			break;
		case E.UITYPE.GAMECENTERRESULT:
			_gameCenterResultObj.SetActive(_isActive);
			break;
		case E.UITYPE.EVERYPLAYMENU:
			_everyPlayMenuObj.SetActive(_isActive);
			break;
		case E.UITYPE.EVERYPLAY_RESULT_MENU:
			_everyPlayResultMenuObj.SetActive(_isActive);
			break;
		case E.UITYPE.COSTUME:
			_costumeObj.SetActive(_isActive);
			if (_isActive)
			{
				// Twinkle draws attention when NEW_COSTUME is TRUE (set after a purchase) or the
				// play count is exactly 2; Play with normalized time 0 restarts the clip from its
				// first frame each time.
				if (PlayerPrefs.GetString("NEW_COSTUME", "FALSE").Equals("TRUE") || PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) == 2)
				{
					_costumeButtonAnimator.Play("CostumeButtonTwinkle", -1, 0f);
				}
				else
				{
					_costumeButtonAnimator.Play("CostumeButtonIdle", -1, 0f);
				}
			}
			break;
		case E.UITYPE.LIFE:
			_lifeObj.SetActive(_isActive);
			break;
		case E.UITYPE.BACKGROUND:
			if (_gameManager._isRenewScore)
			{
				// A new high score tints the background; otherwise its current colour is kept.
				_uiBackgroundImage.color = new Color32(253, 246, 188, 230);
			}
			_uiBackgroundObj.SetActive(_isActive);
			break;
		case E.UITYPE.MISSED:
			SetMissedText();
			_missedObj.SetActive(_isActive);
			break;
		case E.UITYPE.STARTBESTLABEL:
			_startBestLabelObj.SetActive(_isActive);
			break;
		case E.UITYPE.EVERYPLAY_RESULT_LINK:
			_everyplayResultLinkObj.SetActive(_isActive);
			break;
		case E.UITYPE.GAMECENTERHOME:
			_gameCenterHomeObj.SetActive(_isActive);
			break;
		case E.UITYPE.ADLIFE:
			_adLifeObj.SetActive(_isActive);
			break;
		case E.UITYPE.REC:
			_recObj.SetActive(_isActive);
			break;
		case E.UITYPE.GO_HOME:
			// Returning home hides the pause button first, whatever _isActive is.
			_pauseObj.SetActive(false);
			_goHomeObj.SetActive(_isActive);
			break;
		case E.UITYPE.EVERYPLAY_PRACTICE:
			_everyPlayPracticeMenuObj.SetActive(_isActive);
			break;
		case E.UITYPE.AD_LABEL_COIN:
			_adLabelCoinObj.SetActive(_isActive);
			break;
		case E.UITYPE.RENEW_SCORE:
			SetRenewText();
			_renewScoreLabelObj.SetActive(_isActive);
			break;
		case E.UITYPE.PERFECT_SCORE:
			_perfectScoreObj.SetActive(_isActive);
			// Scores of 100 or more move the perfect-count label to (291, 194); lower scores leave
			// it where it is.
			if (_gameManager._score >= 100)
			{
				_perfectScoreRectTransform.anchoredPosition = new Vector2(291f, 194f);
			}
			_perfectScoreText.text = string.Format("{0}", ConditionCostumeManager._instance._perfectOneRoundCount);
			break;
		case E.UITYPE.STAGE_MODE:
			_stageModeObj.SetActive(_isActive);
			break;
		case E.UITYPE.STAGEMODE_BALL:
			// Ball count is written as "x N", e.g. 3 balls give "x 3".
			_stageBallText.text = string.Format("x {0}", StageModeManager._instance._curBall);
			_stageModeBallObj.SetActive(_isActive);
			break;
		case E.UITYPE.STAGE_MODE_RESULT:
			_stageModeResultObj.SetActive(_isActive);
			break;
		}
	}

	/// <summary>
	/// Picks a random result line from one block of localisation keys, relying on each block's keys
	/// being consecutive enum values. Priority: stage mode, then a new record, then a score more
	/// than 2 below the best, else the near-miss block. Example: best 10 and score 7 give 8 &gt; 7,
	/// a missed line; score 8 gives 8 &gt; 8, false, so a near-miss line. Random.Range with ints
	/// excludes its upper bound, hence the +1 so the last key of each block can be drawn.
	/// </summary>
	private void SetMissedText()
	{
		int textKey;
		if (GameManager._instance._isStageMode)
		{
			textKey = UnityEngine.Random.Range((int)E.LOCALTEXT_KEY.GAME_LINE_STAGEMODEFAIL_1, (int)E.LOCALTEXT_KEY.GAME_LINE_STAGEMODEFAIL_5 + 1);
		}
		else if (_gameManager._isRenewScore)
		{
			textKey = UnityEngine.Random.Range((int)E.LOCALTEXT_KEY.GAME_LINE_BEST_1, (int)E.LOCALTEXT_KEY.GAME_LINE_BEST_8 + 1);
		}
		else if (_gameManager._highScore - 2 > _gameManager._score)
		{
			textKey = UnityEngine.Random.Range((int)E.LOCALTEXT_KEY.GAME_LINE_MISSED_1, (int)E.LOCALTEXT_KEY.GAME_LINE_MISSED_7 + 1);
		}
		else
		{
			textKey = UnityEngine.Random.Range((int)E.LOCALTEXT_KEY.GAME_LINE_NEARLY_1, (int)E.LOCALTEXT_KEY.GAME_LINE_NEARLY_6 + 1);
		}
		_missedText.text = MALocalize.GetLocalizeText((E.LOCALTEXT_KEY)textKey);
	}

	private void SetRenewText()
	{
		// Stage mode always uses one fixed success line; endless mode draws one of the RENEW_1 to
		// RENEW_6 lines, the +1 again covering the excluded upper bound.
		if (_gameManager._isStageMode)
		{
			_renewScoreLabelText.text = MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_LINE_STAGEMODESUCCESS);
			return;
		}
		int textKey = UnityEngine.Random.Range((int)E.LOCALTEXT_KEY.GAME_LINE_RENEW_1, (int)E.LOCALTEXT_KEY.GAME_LINE_RENEW_6 + 1);
		_renewScoreLabelText.text = MALocalize.GetLocalizeText((E.LOCALTEXT_KEY)textKey);
	}

	/// <summary>
	/// Press handler for buttons identified by string key. The first key pressed is latched in
	/// _curTouchUI and other presses are ignored until its PointerUp. Plain buttons only take a
	/// pressed look here; the expand-menu keys and the record and camera toggles do all their work
	/// on press, and their PointerUp cases do nothing.
	/// </summary>
	public void PointerDown(string _uiType)
	{
		if (_curTouchUI.Equals(string.Empty))
		{
			_curTouchUI = _uiType;
		}
		else
		{
			return;
		}
		switch (_uiType)
		{
		case "START":
			_startBgImage.color = Color.white;
			_startIconImage.color = _greenColor;
			break;
		case "FIRSTSTART":
			_startButtonAnimator.SetTrigger("Focus");
			break;
		case "RESTART":
			_restartBgImage.color = Color.white;
			_restartIconImage.color = _greenColor;
			break;
		case "COSTUME":
			_costumeButtonAnimator.SetTrigger("Focus");
			break;
		case "GETGIFT":
			_getGiftButtonAnimator.SetTrigger("Focus");
			break;
		case "SHOWAD":
			_showAdButtonAnimator.SetTrigger("Focus");
			break;
		case "GETCOSTUME":
			_getCostumeButtonAnimator.SetTrigger("Focus");
			break;
		case "RATE":
			_rateButtonAnimator.SetTrigger("Focus");
			break;
		case "INPAUSERESTART":
			_inPauseRestartBgImage.color = Color.white;
			_inPauseRestarttIconImage.color = _greenColor;
			break;
		case "INPAUSEPLAY":
			_inPausePlayBgImage.color = _greenColor;
			_inPausePlayIconImage.color = Color.white;
			break;
		case "STARTINFREEGIFT":
			_startInFreeGiftBgImage.color = Color.white;
			_startInFreeGiftIconImage.color = _greenColor;
			break;
		case "OPENBOX":
			_openBoxBgImage.color = Color.white;
			_openBoxIconImage.color = _greenColor;
			break;
		case "SHARE":
			_shareBgImage.color = Color.white;
			_shareIconImage.color = _greenColor;
			break;
		case "PRACTICE":
			// The practice icon turns grey instead of green on press when no chance remains and
			// unlimited practice is not owned.
			_practiceBgImage.color = Color.white;
			if (PlayerPrefs.GetInt("PRACTICE_CHANCE", 5) <= 0 && !InfinitePracticeCheck())
			{
				_practiceIconImage.color = _disableColor;
			}
			else
			{
				_practiceIconImage.color = _greenColor;
			}
			break;
		case "PRACTICEINPOPUP":
			_practiceInPopupBgImage.color = Color.white;
			_practiceInPopupIconImage.color = _greenColor;
			break;
		case "CANCELINPRACTICEPOPUP":
			_cancelInPracticePopupBgImage.color = Color.white;
			_cancelInPracticePopupIconImage.color = _greenColor;
			break;
		case "EXITINEXITPOPUP":
			_exitInExitPopupBgImage.color = Color.white;
			_exitInExitPopupIconImage.color = _greenColor;
			break;
		case "CANCELINEXITPOPUP":
			_cancelInExitPopupBgImage.color = Color.white;
			_cancelInExitPopupIconImage.color = _greenColor;
			break;
		case "BUYCOSTUME":
			_buyCostumeButtonAniamtor.SetTrigger("Focus");
			break;
		case "WINDTUTORIAL":
			_windTutorialPopupBgImage.color = Color.white;
			_windTutorialPopupIconImage.color = _greenColor;
			break;
		case "INFO":
			_infoBgImage.color = Color.white;
			_infoIconImage.color = _greenColor;
			break;
		case "EVERYPLAY":
		{
			// A slide still running rejects the press; _curTouchUI stays set until this key's
			// PointerUp clears it.
			if (IsExpandingCheck())
			{
				return;
			}
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_EXPEND);
			// Another open menu is slid shut first so only one menu is out at a time.
			if (_curExpandMenuType != E.EXPAND_MENU_TYPE.NULL && _curExpandMenuType != E.EXPAND_MENU_TYPE.EVERYPLAY)
			{
				OtherExpandClose();
			}
			if (_isExpandingEveryplayMenu)
			{
				break;
			}
			// Toggles the recorded menu: NULL becomes EVERYPLAY and EVERYPLAY becomes NULL.
			switch (_curExpandMenuType)
			{
			case E.EXPAND_MENU_TYPE.NULL:
				_curExpandMenuType = E.EXPAND_MENU_TYPE.EVERYPLAY;
				break;
			case E.EXPAND_MENU_TYPE.EVERYPLAY:
				_curExpandMenuType = E.EXPAND_MENU_TYPE.NULL;
				break;
			}
			float space = 90f;
			float delay = 0.001f;
			RectTransform[] btnArr = new RectTransform[3] { _everyplayLinkBtn, _everyplayRecordBtn, _everyplayCameraBtn };
			// The background colour is the open/closed state: green means the buttons move +90 in
			// y and the colour flips to white, otherwise they move -90 and it turns green.
			// StartCoroutine reads the colour before the flip below.
			StartCoroutine(CoExpandEveryplayMenu(btnArr, (_everyplaygBgImage.color == _greenColor) ? space : -space, delay));
			_everyplaygBgImage.color = ((_everyplaygBgImage.color == _greenColor) ? Color.white : _greenColor);
			_everyplayIconImage.color = ((_everyplayIconImage.color == Color.white) ? _greenColor : Color.white);
			// Icons are re-synced to the saved EVERYPLAY_CAMERA and EVERYPLAY_RECORD strings on
			// every toggle.
			string prefValue = PlayerPrefs.GetString("EVERYPLAY_CAMERA", "FALSE");
			_everyplayCameraIconImage.sprite = ((prefValue == "TRUE") ? _everyplayCameraOnSprite : _everyplayCameraOffSprite);
			prefValue = PlayerPrefs.GetString("EVERYPLAY_RECORD", "FALSE");
			_everyplayRecordIconImage.sprite = ((prefValue == "TRUE") ? _everyplayRecordOnSprite : _everyplayRecordOffSprite);
			// Set after StartCoroutine on purpose: the coroutine quits at once if this flag is
			// already true when it starts, and it has already raised the flag itself before its
			// first yield.
			_isExpandingEveryplayMenu = true;
			break;
		}
		case "EVERYPLAYPRACTICE":
		{
			// Same toggle for the practice menu, except that it does not close another open menu
			// first and its icons follow the in-memory practice toggles.
			if (IsExpandingCheck())
			{
				return;
			}
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_EXPEND);
			if (_isExpandingEveryplayPracticeMenu)
			{
				break;
			}
			switch (_curExpandMenuType)
			{
			case E.EXPAND_MENU_TYPE.NULL:
				_curExpandMenuType = E.EXPAND_MENU_TYPE.EVERYPLAY_PRACTICE;
				break;
			case E.EXPAND_MENU_TYPE.EVERYPLAY_PRACTICE:
				_curExpandMenuType = E.EXPAND_MENU_TYPE.NULL;
				break;
			}
			float space = 90f;
			float delay = 0.001f;
			RectTransform[] btnArr = new RectTransform[3] { _everyplayPracticeLinkBtn, _everyplayPracticeRecordBtn, _everyplayPracticeCameraBtn };
			StartCoroutine(CoExpandEveryplayPracticeMenu(btnArr, (_everyplayPracticeBgImage.color == _greenColor) ? space : -space, delay));
			_everyplayPracticeBgImage.color = ((_everyplayPracticeBgImage.color == _greenColor) ? Color.white : _greenColor);
			_everyplayPracticeIconImage.color = ((_everyplayPracticeIconImage.color == Color.white) ? _greenColor : Color.white);
			_everyplayPracticeCameraIconImage.sprite = (_isEveryplayPracticeCamera ? _everyplayPracticeCameraOnSprite : _everyplayPracticeCameraOffSprite);
			_everyplayPracticeRecordIconImage.sprite = (_isEveryplayPracticeRecord ? _everyplayPracticeRecordOnSprite : _everyplayPracticeRecordOffSprite);
			_isExpandingEveryplayPracticeMenu = true;
			break;
		}
		case "EVERYPLAYPRACTICECAMERA":
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			// Starts or stops the face-camera session; the state lives only in
			// _isEveryplayPracticeCamera and is lost with this object.
			if (!_isEveryplayPracticeCamera)
			{
				_isEveryplayPracticeCamera = true;
				_everyplayPracticeCameraIconImage.sprite = _everyplayPracticeCameraOnSprite;
				DradaVan.EveryplayHelper.FaceCamStartSession();
			}
			else
			{
				_isEveryplayPracticeCamera = false;
				_everyplayPracticeCameraIconImage.sprite = _everyplayPracticeCameraOffSprite;
				Everyplay.FaceCamStopSession();
			}
			break;
		}
		case "EVERYPLAYPRACTICERECORD":
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			// Turning recording on passes true to StartRecording when the practice camera is on
			// and shows the REC badge; turning it off stops Everyplay and hides the badge only if
			// a recording is actually running.
			if (!_isEveryplayPracticeRecord)
			{
				_isEveryplayPracticeRecord = true;
				_everyplayPracticeRecordIconImage.sprite = _everyplayPracticeRecordOnSprite;
				if (_isEveryplayPracticeCamera)
				{
					DradaVan.EveryplayHelper.StartRecording(true);
				}
				else
				{
					DradaVan.EveryplayHelper.StartRecording();
				}
				SetActive(E.UITYPE.REC, true);
			}
			else
			{
				_isEveryplayPracticeRecord = false;
				_everyplayPracticeRecordIconImage.sprite = _everyplayPracticeRecordOffSprite;
				if (Everyplay.IsRecording())
				{
					Everyplay.StopRecording();
					SetActive(E.UITYPE.REC, false);
				}
			}
			break;
		}
		case "EVERYPLAYPRACTICELINK":
			_everyplayPracticeLinkBgImage.color = Color.white;
			_everyplayPracticeLinkIconImage.color = _greenColor;
			break;
		case "GAMECENTERHOME":
		{
			if (IsExpandingCheck())
			{
				return;
			}
			// Without a sign-in the press starts sign-in instead of expanding, and _curTouchUI is
			// cleared here so the next press is accepted.
			if (!GameNetworkManager.IsSignIn())
			{
				_curTouchUI = string.Empty;
				GameNetworkManager.SignIn();
				return;
			}
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_EXPEND);
			if (_curExpandMenuType != E.EXPAND_MENU_TYPE.NULL && _curExpandMenuType != E.EXPAND_MENU_TYPE.GAMECENTER_HOME)
			{
				OtherExpandClose();
			}
			if (_isExpandingGameCenterHomeMenu)
			{
				break;
			}
			switch (_curExpandMenuType)
			{
			case E.EXPAND_MENU_TYPE.NULL:
				_curExpandMenuType = E.EXPAND_MENU_TYPE.GAMECENTER_HOME;
				break;
			case E.EXPAND_MENU_TYPE.GAMECENTER_HOME:
				_curExpandMenuType = E.EXPAND_MENU_TYPE.NULL;
				break;
			}
			float space = 90f;
			float delay = 0.001f;
			RectTransform[] btnArr = new RectTransform[2] { _gameCenterHomeAchieveBtn, _gameCenterHomeLeaderBtn };
			StartCoroutine(CoExpandGameCenterHomeMenu(btnArr, (_gameCenterHomeBgImage.color == _greenColor) ? space : -space, delay));
			_gameCenterHomeBgImage.color = ((_gameCenterHomeBgImage.color == _greenColor) ? Color.white : _greenColor);
			_gameCenterHomeIconImage.color = ((_gameCenterHomeIconImage.color == Color.white) ? _greenColor : Color.white);
			_isExpandingGameCenterHomeMenu = true;
			break;
		}
		case "GAMECENTERRESULT":
		{
			if (IsExpandingCheck())
			{
				return;
			}
			// Same sign-in gate and toggle as the home leaderboard menu, for the result screen's
			// pair of buttons.
			if (!GameNetworkManager.IsSignIn())
			{
				_curTouchUI = string.Empty;
				GameNetworkManager.SignIn();
				return;
			}
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_EXPEND);
			if (_curExpandMenuType != E.EXPAND_MENU_TYPE.NULL && _curExpandMenuType != E.EXPAND_MENU_TYPE.GAMECENTER_RESULT)
			{
				OtherExpandClose();
			}
			if (_isExpandingGameCenterResultMenu)
			{
				break;
			}
			switch (_curExpandMenuType)
			{
			case E.EXPAND_MENU_TYPE.NULL:
				_curExpandMenuType = E.EXPAND_MENU_TYPE.GAMECENTER_RESULT;
				break;
			case E.EXPAND_MENU_TYPE.GAMECENTER_RESULT:
				_curExpandMenuType = E.EXPAND_MENU_TYPE.NULL;
				break;
			}
			float space = 90f;
			float delay = 0.001f;
			RectTransform[] btnArr = new RectTransform[2] { _gameCenterResultAchieveBtn, _gameCenterResultLeaderBtn };
			StartCoroutine(CoExpandGameCenterResultMenu(btnArr, (_gameCenterResultBgImage.color == _greenColor) ? space : -space, delay));
			_gameCenterResultBgImage.color = ((_gameCenterResultBgImage.color == _greenColor) ? Color.white : _greenColor);
			_gameCenterResultIconImage.color = ((_gameCenterResultIconImage.color == Color.white) ? _greenColor : Color.white);
			_isExpandingGameCenterResultMenu = true;
			break;
		}
		case "EVERYPLAYLINK":
			_everyplayLinkBgImage.color = Color.white;
			_everyplayLinkIconImage.color = _greenColor;
			break;
		case "EVERYPLAYRECORD":
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			// The home recording toggle is saved as the strings TRUE and FALSE; any other stored
			// value matches neither case and changes nothing.
			switch (PlayerPrefs.GetString("EVERYPLAY_RECORD", "FALSE"))
			{
			case "FALSE":
				PlayerPrefs.SetString("EVERYPLAY_RECORD", "TRUE");
				_everyplayRecordIconImage.sprite = _everyplayRecordOnSprite;
				break;
			case "TRUE":
				PlayerPrefs.SetString("EVERYPLAY_RECORD", "FALSE");
				_everyplayRecordIconImage.sprite = _everyplayRecordOffSprite;
				break;
			}
			break;
		}
		case "EVERYPLAYCAMERA":
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			// Camera toggle: saves the string, swaps the sprite and starts or stops the
			// face-camera session; other stored values leave all three unchanged.
			switch (PlayerPrefs.GetString("EVERYPLAY_CAMERA", "FALSE"))
			{
			case "FALSE":
				PlayerPrefs.SetString("EVERYPLAY_CAMERA", "TRUE");
				_everyplayCameraIconImage.sprite = _everyplayCameraOnSprite;
				DradaVan.EveryplayHelper.FaceCamStartSession();
				break;
			case "TRUE":
				PlayerPrefs.SetString("EVERYPLAY_CAMERA", "FALSE");
				_everyplayCameraIconImage.sprite = _everyplayCameraOffSprite;
				Everyplay.FaceCamStopSession();
				break;
			}
			break;
		}
		case "EVERYPLAYRESULT":
			_everyplayResultBgImage.color = Color.white;
			_everyplayResultIconImage.color = _greenColor;
			break;
		case "EVERYPLAYRESULTLINK":
			_everyplayResultLinkBgImage.color = Color.white;
			_everyplayResultLinkIconImage.color = _greenColor;
			break;
		case "GAMECENTERHOMEACHIEVE":
			_gameCenterHomeAchieveBgImage.color = Color.white;
			_gameCenterHomeAchieveIconImage.color = _greenColor;
			break;
		case "GAMECENTERHOMELEADER":
			_gameCenterHomeLeaderBgImage.color = Color.white;
			_gameCenterHomeLeaderIconImage.color = _greenColor;
			break;
		case "GAMECENTERRESULTACHIEVE":
			_gameCenterResultAchieveBgImage.color = Color.white;
			_gameCenterResultAchieveIconImage.color = _greenColor;
			break;
		case "GAMECENTERRESULTLEADER":
			_gameCenterResultLeaderBgImage.color = Color.white;
			_gameCenterResultLeaderIconImage.color = _greenColor;
			break;
		case "SHAREINSNAPSHOT":
			_shareInSnapshotBgImage.color = Color.white;
			_shareInSnapshotIconImage.color = _greenColor;
			break;
		case "NOADCHECK":
			_noAdCheckBgImage.color = Color.white;
			_noAdCheckIconImage.color = _greenColor;
			break;
		case "HOWTOCANCEL":
			_cancelPopupPlayButtonBgImage.color = Color.white;
			_cancelPopupPlayButtonIconImage.color = _greenColor;
			break;
		case "ADGOD":
			_adGodButtonAnimator.SetTrigger("Focus");
			break;
		case "GAMECENTERPOPUP":
			_gameCenterPopupCheckButtonBgImage.color = Color.white;
			_gameCenterPopupCheckButtonIconImage.color = _greenColor;
			break;
		case "ADLIFEINGAME":
			// The held state of the in-game extra-life button is handed to TrajectoryManager;
			// PointerUp clears it again.
			_trajectoryManager._isAdLifeTouch = true;
			break;
		case "NOPRACTICE":
			_okInPracticePopupBgImage.color = Color.white;
			_okInPracticePopupIconImage.color = _greenColor;
			break;
		case "DEVILAD":
			_devilAdBgImage.color = Color.white;
			// The devil-ad button uses purple instead of green for its pressed icon, and PointerUp
			// restores purple to its background.
			_devilAdIconImage.color = _purpleColor;
			break;
		case "DEVILLIFE":
			_devilLifeBgImage.color = Color.white;
			_devilLifeIconImage.color = _greenColor;
			_devilLifeText.color = _greenColor;
			break;
		case "STAGEMODE":
			_stageModeBgImage.color = Color.white;
			_stageModeIconImage.color = _greenColor;
			break;
		case "STAGEMODE_RESULT":
			_stageModeResultBgImage.color = Color.white;
			_stageModeResultIconImage.color = _greenColor;
			break;
		}
	}

	/// <summary>
	/// Release handler: runs only for the key latched by PointerDown, and clears the latch before
	/// the action, so popups or scene changes started by the action see no held button.
	/// </summary>
	public void PointerUp(string _uiType)
	{
		if (!_uiType.Equals(_curTouchUI))
		{
			return;
		}
		_curTouchUI = string.Empty;
		switch (_uiType)
		{
		// Normal start: restores the button look, closes any open menu, resets the practice
		// pointer manager, loads coins and the selected costume from the save table and marks play
		// as running.
		case "START":
			_startBgImage.color = _greenColor;
			_startIconImage.color = Color.white;
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			OtherExpandClose();
			PracticeButtonDwarfManager._instance.Reset();
			// Save-table values are strings; int.Parse throws if the stored coin or costume value
			// is not an integer.
			SetCoinText(int.Parse(GLManager.saveDataTableList[(int)E.SAVEDATATYPE.COIN]["saveValue"].ToString()));
			SetLifeUI();
			_gameManager._isPlaying = true;
			_gameManager._curCostumeId = int.Parse(GLManager.saveDataTableList[(int)E.SAVEDATATYPE.SELECTEDCOSTUMEID]["saveValue"].ToString());
			// A best score of 20 or more routes to the jump popup instead; recording, HOME_PLAY,
			// CoFirstStart and InitGameOver then run later from CoJumpDevilOut or
			// CoJumpDevilOutForJump.
			if (_gameManager._highScore > 19)
			{
				StartCoroutine(CoJumpDevilStart());
				break;
			}
			// Auto-recording follows the home menu's saved toggles; a TRUE camera string picks the
			// StartRecording overload with true.
			if (PlayerPrefs.GetString("EVERYPLAY_RECORD", "FALSE").Equals("TRUE"))
			{
				if (PlayerPrefs.GetString("EVERYPLAY_CAMERA", "FALSE").Equals("TRUE"))
				{
					DradaVan.EveryplayHelper.StartRecording(true);
				}
				else
				{
					DradaVan.EveryplayHelper.StartRecording();
				}
				SetActive(E.UITYPE.REC, true);
			}
			PlayUIAnimation(E.UI_ANIM_TYPE.HOME_PLAY);
			StartCoroutine(CoFirstStart());
			OPAnalytics.InitGameOver();
			break;
		case "FIRSTSTART":
			// First start from the tutorial button: the pointer is hidden and the run begins
			// without the coin, costume and recording steps of START.
			_pointDwarfObj.SetActive(false);
			_startButtonAnimator.SetTrigger("Idle");
			SetLifeUI();
			PlayUIAnimation(E.UI_ANIM_TYPE.HOME_PLAY);
			StartCoroutine(CoFirstStart());
			OPAnalytics.InitGameOver();
			_gameManager._isPlaying = true;
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			break;
		case "RESTART":
			_restartBgImage.color = _greenColor;
			_restartIconImage.color = Color.white;
			Retry();
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			break;
		case "COSTUME":
			// Clearing NEW_COSTUME makes the next COSTUME SetActive play the idle clip instead of
			// the twinkle.
			PlayerPrefs.SetString("NEW_COSTUME", "FALSE");
			_costumeButtonAnimator.SetTrigger("Idle");
			OpenPopup(E.POPUP_TYPE.COSTUME);
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			OtherExpandClose();
			break;
		case "GETGIFT":
			_getGiftButtonAnimator.SetTrigger("Idle");
			// A visible pointer is hidden and remembered so ClosePopup can show it again.
			if (_pointDwarfObj.activeSelf)
			{
				_isPointDwarfActive = true;
				_pointDwarfObj.SetActive(false);
			}
			OpenPopup(E.POPUP_TYPE.FREEGIFT);
			OtherExpandClose();
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			break;
		case "SHOWAD":
			_showAdButtonAnimator.SetTrigger("Idle");
			if (_pointDwarfObj.activeSelf)
			{
				_isPointDwarfActive = true;
				_pointDwarfObj.SetActive(false);
			}
			OPAnalytics.AdShowLabel(_gameManager._coin);
			LabelManager._instance.ShowAd();
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			break;
		case "GETCOSTUME":
			_getCostumeButtonAnimator.SetTrigger("Idle");
			LabelManager._instance.GetCostume();
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			break;
		case "RATE":
			_rateButtonAnimator.SetTrigger("Idle");
			LabelManager._instance.Rate();
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			break;
		case "INPAUSERESTART":
			_inPauseRestartBgImage.color = _greenColor;
			_inPauseRestarttIconImage.color = Color.white;
			// Time must run again before leaving: the pause popup set timeScale to 0, and
			// CoChangeScene waits with scaled-time WaitForSeconds, which never finishes at 0.
			Time.timeScale = 1f;
			if (_stageManager._isPracticeMode)
			{
				OPAnalytics.PracticeEnd(_stageManager._curFieldIndex);
			}
			if (Everyplay.IsRecording())
			{
				Everyplay.StopRecording();
			}
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			// Stage mode returns to stage select tagged as coming from stage mode; endless mode
			// goes through GoHome.
			if (_gameManager._isStageMode)
			{
				PlayerPrefs.SetString("FROM_STAGESELECTSCENE", "STAGE_MODE");
				StartCoroutine(CoChangeScene("StageSelect"));
			}
			else
			{
				GoHome();
			}
			break;
		case "INPAUSEPLAY":
			_inPausePlayBgImage.color = Color.white;
			_inPausePlayIconImage.color = _greenColor;
			// Resume: ClosePopup restores timeScale and CoDelay clears the pause flags 0.1 s
			// later.
			ClosePopup();
			break;
		case "STARTINFREEGIFT":
			_startInFreeGiftBgImage.color = _greenColor;
			_startInFreeGiftIconImage.color = Color.white;
			ClosePopup();
			_startButtonInFreeGiftObj.SetActive(false);
			// The box coin popup is collapsed to zero scale when the free-gift popup closes.
			_boxCoinAnimator.transform.localScale = new Vector3(0f, 0f, 1f);
			break;
		case "OPENBOX":
			_openBoxBgImage.color = _greenColor;
			_openBoxIconImage.color = Color.white;
			_openBoxInFreeGiftObj.SetActive(false);
			// The open button is hidden and OpenFreeGift blocks Back until CoFreeCoinGetEffect
			// shows the start button.
			OpenFreeGift();
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			SoundManager._instance.PlaySFX(E.SFXTYPE.FREECOIN_PLAY);
			break;
		case "SHARE":
		{
			_shareBgImage.color = _greenColor;
			_shareIconImage.color = Color.white;
			string shareTitle = "My Score";
			string shareText = string.Format("I got a {0}", _gameManager._score);
			ShareManager.ShowNativeSharePopupWithImage(shareTitle, shareText);
			OPAnalytics.Share("Result");
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			break;
		}
		// Three outcomes: no chance and no unlimited practice opens NO_PRACTICE with the refusal
		// sound; unlimited practice starts at once; otherwise a rewarded ad must complete first,
		// and the failure delegate opens NO_AD_CHECK. Each start adds one to PLAY_PRACTICE_COUNT
		// (default 0).
		case "PRACTICE":
			if (PlayerPrefs.GetInt("PRACTICE_CHANCE", 5) <= 0 && !InfinitePracticeCheck())
			{
				_practiceBgImage.color = _disableColor;
			}
			else
			{
				_practiceBgImage.color = _greenColor;
			}
			_practiceIconImage.color = Color.white;
			_pointDwarfObj.SetActive(false);
			if (PlayerPrefs.GetInt("PRACTICE_CHANCE", 5) <= 0 && !InfinitePracticeCheck())
			{
				SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_CANT);
				OpenPopup(E.POPUP_TYPE.NO_PRACTICE);
			}
			else if (InfinitePracticeCheck())
			{
				SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
				_pointDwarfObj.SetActive(false);
				// Started on StageManager, so the coroutine runs under that component rather than
				// this one.
				_stageManager.StartCoroutine(_stageManager.CoInitPracticeMode());
				OPAnalytics.InitPracticeEnd();
				_snapshot.SetOffSnapshot();
				OtherExpandClose();
				int practiceCount = PlayerPrefs.GetInt("PLAY_PRACTICE_COUNT", 0);
				practiceCount++;
				PlayerPrefs.SetInt("PLAY_PRACTICE_COUNT", practiceCount);
			}
			else
			{
				SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
				// The completion delegate repeats the unlimited branch's steps;
				// AdSwitcherManager.Show receives both delegates.
				Action onAdComplete = delegate
				{
					_pointDwarfObj.SetActive(false);
					_stageManager.StartCoroutine(_stageManager.CoInitPracticeMode());
					OPAnalytics.InitPracticeEnd();
					_snapshot.SetOffSnapshot();
					OtherExpandClose();
					int playCount = PlayerPrefs.GetInt("PLAY_PRACTICE_COUNT", 0);
					playCount++;
					PlayerPrefs.SetInt("PLAY_PRACTICE_COUNT", playCount);
				};
				Action onAdFail = delegate
				{
					OpenPopup(E.POPUP_TYPE.NO_AD_CHECK);
				};
				AdSwitcherManager.Show(onAdComplete, onAdFail);
			}
			break;
		case "PRACTICEINPOPUP":
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			PlayerPrefs.SetInt("FIRST_PRACTICE", 1);
			PlayerPrefs.SetString("NEW_FIRST_PRACTICE", "TRUE");
			_practiceInPopupBgImage.color = _greenColor;
			_practiceInPopupIconImage.color = Color.white;
			// With no chances left the popup stays open, though the tutorial flags above are
			// already saved; unlimited practice is not checked here.
			if (PlayerPrefs.GetInt("PRACTICE_CHANCE", 5) <= 0)
			{
				break;
			}
			_practicePopupObj.SetActive(false);
			_stageManager.StartCoroutine(_stageManager.CoInitPracticeMode());
			OPAnalytics.InitPracticeEnd();
			_snapshot.SetOffSnapshot();
			OtherExpandClose();
			int practiceCount = PlayerPrefs.GetInt("PLAY_PRACTICE_COUNT", 0);
			practiceCount++;
			PlayerPrefs.SetInt("PLAY_PRACTICE_COUNT", practiceCount);
			break;
		}
		case "CANCELINPRACTICEPOPUP":
			_cancelInPracticePopupBgImage.color = _greenColor;
			_cancelInPracticePopupIconImage.color = Color.white;
			ClosePopup();
			break;
		case "EXITINEXITPOPUP":
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_exitInExitPopupBgImage.color = _greenColor;
			_exitInExitPopupIconImage.color = Color.white;
			ExitGame();
			break;
		case "CANCELINEXITPOPUP":
			_cancelInExitPopupBgImage.color = _greenColor;
			_cancelInExitPopupIconImage.color = Color.white;
			ClosePopup();
			break;
		case "BUYCOSTUME":
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_buyCostumeButtonAniamtor.SetTrigger("Idle");
			// Declared before assignment so the delegate can unsubscribe itself on the first
			// purchase result. Responses 0 and 7 refresh the labels and set NEW_COSTUME; any other
			// response only unsubscribes.
			Action<BillingResult> purchasedCallback = null;
			purchasedCallback = delegate(BillingResult result)
			{
				AndroidInAppPurchaseManager.ActionProductPurchased -= purchasedCallback;
				switch (result.response)
				{
				case 0:
				case 7:
					LabelManager._instance.SetLabel();
					PlayerPrefs.SetString("NEW_COSTUME", "TRUE");
					break;
				}
			};
			AndroidInAppPurchaseManager.ActionProductPurchased += purchasedCallback;
			// _buyCostumeId comes from the last SetBuyCostumeLabel call.
			InAppManager.buyItem(InAppManager.GetSkuByID(_buyCostumeId));
			break;
		}
		case "WINDTUTORIAL":
			_windTutorialPopupBgImage.color = _greenColor;
			_windTutorialPopupIconImage.color = Color.white;
			ClosePopup();
			break;
		case "INFO":
			_infoBgImage.color = _greenColor;
			_infoIconImage.color = Color.white;
			OpenPopup(E.POPUP_TYPE.INFO);
			break;
		// These keys act entirely in PointerDown; reaching here only releases the latch.
		case "GAMECENTERHOME":
		case "GAMECENTERRESULT":
		case "EVERYPLAY":
		case "EVERYPLAYRECORD":
		case "EVERYPLAYCAMERA":
		case "EVERYPLAYPRACTICERECORD":
		case "EVERYPLAYPRACTICECAMERA":
		case "EVERYPLAYPRACTICE":
			break;
		case "EVERYPLAYLINK":
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_everyplayLinkBgImage.color = _greenColor;
			_everyplayLinkIconImage.color = Color.white;
			Everyplay.Show();
			break;
		case "EVERYPLAYPRACTICELINK":
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_everyplayPracticeLinkBgImage.color = _greenColor;
			_everyplayPracticeLinkIconImage.color = Color.white;
			// Self-removing close handler: when the Everyplay view closes, recording restarts if
			// the practice record toggle is still on, with the camera overload when the practice
			// camera is on.
			Everyplay.WasClosedDelegate WasClosedCallback = null;
			WasClosedCallback = delegate
			{
				Everyplay.WasClosed -= WasClosedCallback;
				if (_isEveryplayPracticeRecord)
				{
					if (_isEveryplayPracticeCamera)
					{
						DradaVan.EveryplayHelper.StartRecording(true);
					}
					else
					{
						DradaVan.EveryplayHelper.StartRecording();
					}
				}
			};
			Everyplay.WasClosed += WasClosedCallback;
			// A running recording is stopped and tagged before the share dialog opens; otherwise
			// the general Everyplay view opens.
			if (Everyplay.IsRecording())
			{
				Everyplay.StopRecording();
				Everyplay.SetMetadata("stage_num", _stageManager._curFieldIndex);
				// Wind metadata: force 0 gives direction None; forces 50, 75 and 100 map to speeds
				// 1, 2 and 3, and anything else to 0. Example: force 75 blowing right gives Right
				// and 2. A non-zero force with neither direction sets no direction key.
				if (_stageManager._windForce == 0f)
				{
					Everyplay.SetMetadata("wind_direction", "None");
				}
				else if (_stageManager._windDirectionType == E.WIND_DIRECTION_TYPE.LEFT)
				{
					Everyplay.SetMetadata("wind_direction", "Left");
				}
				else if (_stageManager._windDirectionType == E.WIND_DIRECTION_TYPE.RIGHT)
				{
					Everyplay.SetMetadata("wind_direction", "Right");
				}
				if (_stageManager._windForce == 50f)
				{
					Everyplay.SetMetadata("wind_speed", 1);
				}
				else if (_stageManager._windForce == 75f)
				{
					Everyplay.SetMetadata("wind_speed", 2);
				}
				else if (_stageManager._windForce == 100f)
				{
					Everyplay.SetMetadata("wind_speed", 3);
				}
				else
				{
					Everyplay.SetMetadata("wind_speed", 0);
				}
				Everyplay.SetMetadata("mode", "Practice");
				Everyplay.ShowSharingModal();
			}
			else
			{
				Everyplay.Show();
			}
			break;
		}
		case "EVERYPLAYRESULT":
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_everyplayResultBgImage.color = _greenColor;
			_everyplayResultIconImage.color = Color.white;
			// Tags the recording with score, best, mode and the selected costume's Cos_Name before
			// the share dialog; HandleUploadDidComplete removes itself when it fires.
			Everyplay.SetMetadata("score", _gameManager._score);
			Everyplay.SetMetadata("best_score", _gameManager._highScore);
			Everyplay.SetMetadata("mode", "Game Play");
			// The saved costume id, parsed as an int, indexes costumeDataTableList directly.
			int costumeId = int.Parse(GLManager.saveDataTableList[(int)E.SAVEDATATYPE.SELECTEDCOSTUMEID]["saveValue"].ToString());
			string costumeName = GLManager.costumeDataTableList[costumeId]["Cos_Name"].ToString();
			Everyplay.SetMetadata("costume_name", costumeName);
			Everyplay.ShowSharingModal();
			Everyplay.UploadDidComplete += HandleUploadDidComplete;
			break;
		}
		case "EVERYPLAYRESULTLINK":
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_everyplayResultLinkBgImage.color = _greenColor;
			_everyplayResultLinkIconImage.color = Color.white;
			Everyplay.Show();
			break;
		case "GAMECENTERHOMEACHIEVE":
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_gameCenterHomeAchieveBgImage.color = _greenColor;
			_gameCenterHomeAchieveIconImage.color = Color.white;
			// Signed-out players are sent to sign-in; signed-in players see achievements. The
			// three cases below follow the same pattern.
			if (!GameNetworkManager.IsSignIn())
			{
				GameNetworkManager.SignIn();
			}
			else
			{
				GameNetworkManager.showAchievements();
			}
			break;
		case "GAMECENTERHOMELEADER":
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_gameCenterHomeLeaderBgImage.color = _greenColor;
			_gameCenterHomeLeaderIconImage.color = Color.white;
			if (!GameNetworkManager.IsSignIn())
			{
				GameNetworkManager.SignIn();
			}
			else
			{
				GameNetworkManager.showLeaderBoards();
			}
			break;
		case "GAMECENTERRESULTACHIEVE":
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_gameCenterResultAchieveBgImage.color = _greenColor;
			_gameCenterResultAchieveIconImage.color = Color.white;
			if (!GameNetworkManager.IsSignIn())
			{
				GameNetworkManager.SignIn();
			}
			else
			{
				GameNetworkManager.showAchievements();
			}
			break;
		case "GAMECENTERRESULTLEADER":
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_gameCenterResultLeaderBgImage.color = _greenColor;
			_gameCenterResultLeaderIconImage.color = Color.white;
			if (!GameNetworkManager.IsSignIn())
			{
				GameNetworkManager.SignIn();
			}
			else
			{
				GameNetworkManager.showLeaderBoards();
			}
			break;
		case "ADLIFEINGAME":
			// Extra life by rewarded ad: on completion the button hides, the one-use flag is set,
			// life rises by one and CoGetLife animates the restored icon.
			_trajectoryManager._isAdLifeTouch = false;
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			{
				Action onAdComplete = delegate
				{
					SetActive(E.UITYPE.ADLIFE, false);
					_gameManager._isAdLifeUse = true;
					_gameManager._life++;
					StartCoroutine(CoGetLife());
					OPAnalytics.AdShowPlus();
				};
				Action onAdFail = delegate
				{
					OpenPopup(E.POPUP_TYPE.NO_AD_CHECK);
				};
				AdSwitcherManager.Show(onAdComplete, onAdFail);
			}
			break;
		case "SHAREINSNAPSHOT":
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_shareInSnapshotBgImage.color = _greenColor;
			_shareInSnapshotIconImage.color = Color.white;
			OPAnalytics.Share("ShareInSnapshot");
			Action<Texture2D> onSnapshot = delegate(Texture2D snapshotTex)
			{
				ShareManager.ShowNativeSharePopupWithImage("Lonely One", "Play Lonely One! #LonelyOne #IndieGame https://lonelyone.example/get", snapshotTex);
			};
			_snapshot.StartCoroutine(_snapshot.FinalSnapshot(onSnapshot));
			break;
		}
		case "NOADCHECK":
			_noAdCheckBgImage.color = _greenColor;
			_noAdCheckIconImage.color = Color.white;
			ClosePopup();
			break;
		case "HOWTOCANCEL":
			_cancelPopupPlayButtonBgImage.color = _greenColor;
			_cancelPopupPlayButtonIconImage.color = Color.white;
			ClosePopup();
			break;
		// Revival by ad: GameManager plays its appearance and AdGodBless adds balls in stage mode
		// or one life otherwise.
		case "ADGOD":
			_adGodButtonAnimator.SetTrigger("Idle");
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			{
				Action onAdComplete = delegate
				{
					_gameManager.StartCoroutine(_gameManager.CoAdGodAppear(true));
					AdGodBless();
					OPAnalytics.AdShowRevival();
				};
				Action onAdFail = delegate
				{
					OpenPopup(E.POPUP_TYPE.NO_AD_CHECK);
				};
				AdSwitcherManager.Show(onAdComplete, onAdFail);
			}
			break;
		case "GAMECENTERPOPUP":
			_gameCenterPopupCheckButtonBgImage.color = _greenColor;
			_gameCenterPopupCheckButtonIconImage.color = Color.white;
			ClosePopup();
			break;
		case "NOPRACTICE":
			_okInPracticePopupBgImage.color = _greenColor;
			_okInPracticePopupIconImage.color = Color.white;
			ClosePopup();
			break;
		case "DEVILAD":
			_devilAdBgImage.color = _purpleColor;
			_devilAdIconImage.color = Color.white;
			{
				Action onAdComplete = delegate
				{
					_jumpButtonBlockObj.SetActive(true);
					_jumpManager.SetJump(E.JUMP_TYPE.CONSUME_AD);
					// Jump target is (best / 10 - 1) * 10 with integer division, e.g. best 47
					// gives (4 - 1) * 10 = 30; the JUMP_DEVIL popup text uses the same formula.
					OPAnalytics.Jump((GameManager._instance._highScore / 10 - 1) * 10, "AD");
				};
				Action onAdFail = delegate
				{
					OpenPopup(E.POPUP_TYPE.NO_AD_CHECK);
				};
				AdSwitcherManager.Show(onAdComplete, onAdFail);
			}
			break;
		case "DEVILLIFE":
			_devilLifeBgImage.color = _greenColor;
			_devilLifeIconImage.color = Color.white;
			_devilLifeText.color = Color.white;
			// Paying with a life needs no ad, so the jump button is blocked and the jump starts at
			// once.
			_jumpButtonBlockObj.SetActive(true);
			_jumpManager.SetJump(E.JUMP_TYPE.CONSUME_LIFE);
			OPAnalytics.Jump((GameManager._instance._highScore / 10 - 1) * 10, "LIFE");
			break;
		case "STAGEMODE":
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_stageModeBgImage.color = _greenColor;
			_stageModeIconImage.color = Color.white;
			// Three flags are saved before leaving for stage select.
			PlayerPrefs.SetString("STAGE_MODE", "TRUE");
			PlayerPrefs.SetString("FROM_STAGESELECTSCENE", "INFINITY_MODE");
			PlayerPrefs.SetString("STAGEMODE_IN", "TRUE");
			_pointDwarfObj.SetActive(false);
			// Analytics errors are caught and logged so they cannot stop the scene change below.
			try
			{
				TapjoyUnity.Tapjoy.TrackEvent("[StageMode]", "Stage Mode Enter", Convert.ToInt64(PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0)));
			}
			catch (Exception e)
			{
				UnityEngine.Debug.Log(e.ToString());
			}
			StartCoroutine(CoChangeScene("StageSelect"));
			break;
		}
		case "STAGEMODE_RESULT":
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_stageModeResultBgImage.color = _greenColor;
			_stageModeResultIconImage.color = Color.white;
			PlayerPrefs.SetString("FROM_STAGESELECTSCENE", "STAGE_MODE");
			try
			{
				// Event name carries the last cleared stage id and the value is the saved ball
				// count; conversion or tracking errors are logged only.
				string actionID = string.Format("Clear Stage {0}", Convert.ToInt64(DataIOUtil.GetLastClearedStageId()));
				TapjoyUnity.Tapjoy.TrackEvent("[StageMode]", actionID, Convert.ToInt64(DataIOUtil.GetBall()));
			}
			catch (Exception e)
			{
				UnityEngine.Debug.Log(e.ToString());
			}
			StartCoroutine(CoChangeScene("StageSelect"));
			break;
		}
		}
	}

	public void OnClickShareButtonForReward()
	{
		// Forwards the button event to the CostumeGetPopup singleton.
		CostumeGetPopup.instance.OnClickShareButtonForReward();
	}

	public void OnClickGetButton()
	{
		CostumeGetPopup.instance.OnClickGetButton();
	}

	/// <summary>
	/// Shows the loading screen, waits one second of scaled time, stores the target name under
	/// LOADING_SCENE_NAME and then loads the scene named Loading. Callers must make sure
	/// Time.timeScale is not 0, or the wait never ends.
	/// </summary>
	public IEnumerator CoChangeScene(string _sceneName)
	{
		_loadingScreenObj.SetActive(true);
		yield return new WaitForSeconds(1f);
		PlayerPrefs.SetString("LOADING_SCENE_NAME", _sceneName);
		Application.LoadLevel("Loading");
	}

	private void HandleUploadDidComplete(int videoId)
	{
		// Unsubscribes first, then closes any open menu and swaps the result share menu for the
		// viewer link.
		Everyplay.UploadDidComplete -= HandleUploadDidComplete;
		OtherExpandClose();
		_everyPlayResultMenuObj.SetActive(false);
		_everyplayResultLinkObj.SetActive(true);
	}

	public void SetPause()
	{
		OpenPopup(E.POPUP_TYPE.PAUSE);
	}

	public void NoTouch()
	{
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_CANT);
	}

	/// <summary>
	/// Fades the title background by 0.05 alpha every 0.025 s; from 1 that is about 20 steps,
	/// roughly half a second. The final assignment pins alpha at exactly 0, since repeated
	/// subtraction can stop just below it.
	/// </summary>
	public IEnumerator CoTitleBgAlphaOff()
	{
		Color _bgColor = _titleBgImage.color;
		while (_bgColor.a > 0f)
		{
			_bgColor.a -= 0.05f;
			_titleBgImage.color = _bgColor;
			yield return new WaitForSeconds(0.025f);
		}
		_bgColor.a = 0f;
		_titleBgImage.color = _bgColor;
	}

	/// <summary>
	/// Plays the start animation for 2 s, then idle. On the very first play (count 0) the how-to
	/// popup opens and its close clears _isFirstStart; otherwise the flag is cleared here.
	/// </summary>
	private IEnumerator CoFirstStart()
	{
		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.START);
		yield return new WaitForSeconds(2f);
		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.IDLE);
		if (PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) == 0)
		{
			OpenPopup(E.POPUP_TYPE.HOW_TO_CANCEL);
		}
		else
		{
			GameManager._isFirstStart = false;
		}
	}

	/// <summary>
	/// Clears the pause and wind-tutorial flags 0.1 s of scaled time after a popup closes;
	/// ClosePopup restores timeScale before starting it where time was frozen.
	/// </summary>
	private IEnumerator CoDelay()
	{
		yield return new WaitForSeconds(0.1f);
		_gameManager._isPause = false;
		_gameManager._isWindTutorial = false;
	}

	/// <summary>
	/// Maps lives to crossed icons: 2 crosses none, 1 the third, 0 the second and third, -1 all
	/// three. Any other value leaves the icons as they are.
	/// </summary>
	public void SetLifeUI()
	{
		switch (_gameManager._life)
		{
		case 2:
			_lifeAnimator1.Play("Idle");
			_lifeAnimator2.Play("Idle");
			_lifeAnimator3.Play("Idle");
			break;
		case 1:
			_lifeAnimator1.Play("Idle");
			_lifeAnimator2.Play("Idle");
			_lifeAnimator3.Play("ToX");
			break;
		case 0:
			_lifeAnimator1.Play("Idle");
			_lifeAnimator2.Play("ToX");
			_lifeAnimator3.Play("ToX");
			break;
		case -1:
			_lifeAnimator1.Play("ToX");
			_lifeAnimator2.Play("ToX");
			_lifeAnimator3.Play("ToX");
			break;
		}
	}

	/// <summary>
	/// Restarts the bounce clip from its first frame, plays the sound and rewrites the "x N" count.
	/// </summary>
	public void SetBallCountUI()
	{
		_stageBallAnimator.Play("UI_Ball_Bounce", -1, 0f);
		SoundManager._instance.PlaySFX(E.SFXTYPE.BALL_BOUNCE);
		_stageBallText.text = string.Format("x {0}", StageModeManager._instance._curBall);
	}

	/// <summary>
	/// Stage mode adds _adGodBallValue balls and refreshes the count; endless mode adds one life
	/// and uncrosses the first icon.
	/// </summary>
	private void AdGodBless()
	{
		if (_gameManager._isStageMode)
		{
			StageModeManager._instance._curBall += StageModeManager._instance._adGodBallValue;
			SetBallCountUI();
		}
		else
		{
			_gameManager._life++;
			_lifeAnimator1.Play("Idle");
		}
	}

	/// <summary>
	/// Animates one regained life 1.6 s after the ad, reading the already incremented _life: 2
	/// restores the third icon with big image 2 and particle 2, 1 restores the second with set 1.
	/// Other values only run the mask flash and rebind.
	/// </summary>
	public IEnumerator CoGetLife()
	{
		yield return new WaitForSeconds(1.6f);
		StartCoroutine(CoLifeMask());
		// Rebind resets the animator so Play starts Life_1 or Life_2 from a clean state.
		_homeTopAnimator.Rebind();
		switch (_gameManager._life)
		{
		case 2:
			_homeTopAnimator.Play("Life_2");
			yield return new WaitForSeconds(0.1f);
			_lifeAnimator3.Play("Idle");
			SoundManager._instance.PlaySFX(E.SFXTYPE.LIFE_UP);
			StartCoroutine(CoLifeScale(_lifeBigImage2));
			// Toggling the particle object off then on restarts its effect even if it is already
			// active.
			_particleManager._lifeParticleObj2.SetActive(false);
			_particleManager._lifeParticleObj2.SetActive(true);
			break;
		case 1:
			_homeTopAnimator.Play("Life_1");
			yield return new WaitForSeconds(0.1f);
			SoundManager._instance.PlaySFX(E.SFXTYPE.LIFE_UP);
			_lifeAnimator2.Play("Idle");
			StartCoroutine(CoLifeScale(_lifeBigImage1));
			_particleManager._lifeParticleObj1.SetActive(false);
			_particleManager._lifeParticleObj1.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Refills to 2 lives: from 1 it restores the third icon; from 0 it restores the second, waits
	/// 0.3 s, then the third. _life is set to 2 at the end whatever it was, even when no case
	/// animated.
	/// </summary>
	public IEnumerator CoGetFullLife()
	{
		yield return new WaitForSeconds(1f);
		StartCoroutine(CoLifeMask());
		_homeTopAnimator.Rebind();
		switch (_gameManager._life)
		{
		case 1:
			_homeTopAnimator.Play("Life_2");
			yield return new WaitForSeconds(0.1f);
			_lifeAnimator3.Play("Idle");
			SoundManager._instance.PlaySFX(E.SFXTYPE.LIFE_UP);
			StartCoroutine(CoLifeScale(_lifeBigImage2));
			_particleManager._lifeParticleObj2.SetActive(false);
			_particleManager._lifeParticleObj2.SetActive(true);
			break;
		case 0:
			_homeTopAnimator.Play("Life_1");
			yield return new WaitForSeconds(0.1f);
			SoundManager._instance.PlaySFX(E.SFXTYPE.LIFE_UP);
			_lifeAnimator2.Play("Idle");
			StartCoroutine(CoLifeScale(_lifeBigImage1));
			_particleManager._lifeParticleObj1.SetActive(false);
			_particleManager._lifeParticleObj1.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(CoLifeMask());
			_homeTopAnimator.Rebind();
			_homeTopAnimator.Play("Life_2");
			yield return new WaitForSeconds(0.1f);
			_lifeAnimator3.Play("Idle");
			SoundManager._instance.PlaySFX(E.SFXTYPE.LIFE_UP);
			StartCoroutine(CoLifeScale(_lifeBigImage2));
			_particleManager._lifeParticleObj2.SetActive(false);
			_particleManager._lifeParticleObj2.SetActive(true);
			break;
		}
		_gameManager._life = 2;
	}

	/// <summary>
	/// Flashes the overlay: alpha rises by 0.025 every 0.03 s until it reaches 0.3 (about 12 steps
	/// from 0), then falls the same way and the object is hidden. It starts from the image's
	/// current alpha.
	/// </summary>
	private IEnumerator CoLifeMask()
	{
		_lifeMaskImage.gameObject.SetActive(true);
		Color _tempColor = _lifeMaskImage.color;
		while (_tempColor.a < 0.3f)
		{
			_tempColor.a += 0.025f;
			_lifeMaskImage.color = _tempColor;
			yield return new WaitForSeconds(0.03f);
		}
		while (_tempColor.a > 0f)
		{
			_tempColor.a -= 0.025f;
			_lifeMaskImage.color = _tempColor;
			yield return new WaitForSeconds(0.03f);
		}
		_lifeMaskImage.gameObject.SetActive(false);
		yield return null;
	}

	/// <summary>
	/// Shrinks a big life image from 4.4 towards 1 by 0.2 per 0.03 s, about 17 steps or half a
	/// second, then hides it.
	/// </summary>
	private IEnumerator CoLifeScale(Image _lifeImage)
	{
		_lifeImage.gameObject.SetActive(true);
		Vector3 _imageScale = new Vector3(4.4f, 4.4f, 1f);
		_lifeImage.transform.localScale = _imageScale;
		while (_imageScale.x > 1f)
		{
			_imageScale.x -= 0.2f;
			_imageScale.y -= 0.2f;
			_lifeImage.transform.localScale = _imageScale;
			yield return new WaitForSeconds(0.03f);
		}
		_lifeImage.gameObject.SetActive(false);
		yield return null;
	}

	public void OpenFreeGift()
	{
		// Blocks Back while the box opens; CoFreeCoinGetEffect lowers the block when the roll
		// stops.
		_isBlockBackKey = true;
		_boxAnimator.SetTrigger("Open");
		LabelManager._instance.SetNextGiftTime();
	}

	public void SetFreeGiftCoin(int _coin)
	{
		_boxCoinText.text = _coin.ToString();
	}

	public void SetPopCoinAnim()
	{
		_boxCoinAnimator.SetTrigger("BoxCoinScaleUp");
	}

	public void SetStartButtonInFreeGift()
	{
		// The 0.8 s delay lets the total shake once before the roll begins.
		StartCoroutine(CoFreeCoinGetEffect(0.8f));
	}

	/// <summary>
	/// Random coin roll: after the initial delay the total shakes, then each frame a new value from
	/// 100 to 200 is shown (Random.Range with ints excludes 201) by starting a fresh copy of this
	/// coroutine with delay 0. When _isStopFreeCoinGetEffect is seen, the flag is reset, the real
	/// coin count appears, the start button returns and Back is unblocked.
	/// </summary>
	private IEnumerator CoFreeCoinGetEffect(float _delay)
	{
		if (_delay > 0f)
		{
			yield return new WaitForSeconds(_delay);
			_boxTotalCoinAnimator.SetTrigger("Shake");
		}
		else
		{
			yield return null;
		}
		if (_isStopFreeCoinGetEffect)
		{
			_isStopFreeCoinGetEffect = false;
			_freeGiftCoinText.text = _gameManager._coin.ToString();
			_boxTotalCoinAnimator.SetTrigger("Idle");
			_startButtonInFreeGiftObj.SetActive(true);
			_isBlockBackKey = false;
			yield break;
		}
		int _ran = UnityEngine.Random.Range(100, 201);
		_freeGiftCoinText.text = _ran.ToString();
		StartCoroutine(CoFreeCoinGetEffect(0f));
	}

	/// <summary>
	/// Same roll on the HUD coin text: a delay of 0 or less waits one frame, otherwise the given
	/// seconds, and the stop flag restores the real count and unblocks Back.
	/// </summary>
	public IEnumerator CoAdCoinGetEffect(float _delay)
	{
		if (_delay <= 0f)
		{
			yield return null;
		}
		else
		{
			yield return new WaitForSeconds(_delay);
		}
		if (_isStopAdCoinGetEffect)
		{
			_isStopAdCoinGetEffect = false;
			_coinText.text = _gameManager._coin.ToString();
			_isBlockBackKey = false;
			yield break;
		}
		int _ran = UnityEngine.Random.Range(100, 201);
		_coinText.text = _ran.ToString();
		StartCoroutine(CoAdCoinGetEffect(0f));
	}

	public void SetScoreColor()
	{
		// Restores the score text to an opaque colour, undoing the fade to clear done by
		// CoSetScoreTextAlpha.
		_scoreText.color = new Color32(48, 72, 99, 255);
	}

	/// <summary>
	/// Plays a whole-screen transition: HOME_IN and RESULT_IN fire triggers now, HOME_PLAY and
	/// PRACTICE_PLAY run timed coroutines.
	/// </summary>
	public void PlayUIAnimation(E.UI_ANIM_TYPE _type)
	{
		switch (_type)
		{
		case E.UI_ANIM_TYPE.HOME_IN:
			_homeBottomAnimator.SetTrigger("Up");
			break;
		case E.UI_ANIM_TYPE.HOME_PLAY:
			StartCoroutine(CoSetUIPlayMode());
			break;
		case E.UI_ANIM_TYPE.RESULT_IN:
			_resultBottomAnimator.SetTrigger("Up");
			_resultTopAnimator.SetTrigger("Down");
			// Stage mode also slides the coin bar on the result screen.
			if (_gameManager._isStageMode)
			{
				_coinAnimator.SetTrigger("Down");
			}
			SetActive(E.UITYPE.LIFE, false);
			break;
		case E.UI_ANIM_TYPE.PRACTICE_PLAY:
			StartCoroutine(CoSetUIPracticeMode());
			break;
		}
	}

	/// <summary>
	/// Slides the home UI away and shows the HUD; the 1.5 s wait lets the slide finish before the
	/// home objects are deactivated and the score appears.
	/// </summary>
	private IEnumerator CoSetUIPlayMode()
	{
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_FALLDOWN);
		_pauseObj.SetActive(true);
		_lifeObj.SetActive(true);
		_coinObj.SetActive(true);
		_homeTopAnimator.SetTrigger("Down");
		_homeBottomAnimator.SetTrigger("Down");
		_coinAnimator.SetTrigger("Down");
		_titleAnimator.SetTrigger("TitleUp");
		yield return new WaitForSeconds(1.5f);
		_titleObj.SetActive(false);
		_startObj.SetActive(false);
		_expandMenuObj.SetActive(false);
		_everyPlayMenuObj.SetActive(false);
		_costumeObj.SetActive(false);
		_scoreObj.SetActive(true);
		_firstStartObj.SetActive(false);
		_gameCenterHomeObj.SetActive(false);
		_stageModeObj.SetActive(false);
	}

	/// <summary>
	/// Staggered exit of the result screen: first label, 0.2 s, second label, 0.4 s, then the bars
	/// and fades, before the practice info is written.
	/// </summary>
	private IEnumerator CoSetUIPracticeMode()
	{
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_FALLDOWN);
		_labelAnimator1.SetTrigger("Out");
		yield return new WaitForSeconds(0.2f);
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_FALLDOWN);
		_labelAnimator2.SetTrigger("Out");
		yield return new WaitForSeconds(0.4f);
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_FALLDOWN);
		_resultBottomAnimator.SetTrigger("Down");
		_resultTopAnimator.SetTrigger("Up");
		_homeTopAnimator.SetTrigger("Down");
		_coinAnimator.SetTrigger("Up");
		_practiceBottomAnimator.SetTrigger("Up");
		StartCoroutine(CoSetScoreTextAlpha());
		StartCoroutine(CoSetUIBackgroundAlpha());
		_particleManager._pollenObj.SetActive(false);
		int _windPower = 0;
		// Wind levels: forces 50, 75 and 100 map to 1, 2 and 3; any other value, including 0, is
		// level 0 with direction None, which keeps the second info line hidden. Example: force 100
		// blowing left gives level 3, the localised left text and left wind particles.
		if (_stageManager._windForce == 50f)
		{
			_windPower = 1;
		}
		else if (_stageManager._windForce == 75f)
		{
			_windPower = 2;
		}
		else if (_stageManager._windForce == 100f)
		{
			_windPower = 3;
		}
		string _windDir = string.Empty;
		if (_windPower == 0)
		{
			_windDir = "None";
		}
		else if (_stageManager._windDirectionType == E.WIND_DIRECTION_TYPE.LEFT)
		{
			_windDir = MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_PRAC_WINDINFO_LEFT);
			_cloudManager.SetWindParticle(E.WIND_DIRECTION_TYPE.LEFT);
		}
		else if (_stageManager._windDirectionType == E.WIND_DIRECTION_TYPE.RIGHT)
		{
			_windDir = MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_PRAC_WINDINFO_RIGHT);
			_cloudManager.SetWindParticle(E.WIND_DIRECTION_TYPE.RIGHT);
		}
		// The field index is appended right after its label with no separator.
		_practiceInfoText.text = string.Format("{0}{1}", MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_PRAC_FIELDINFO), _stageManager._curFieldIndex);
		_practiceInfoText2.text = string.Format("{0} {1} {2}", MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_PRAC_WINDINFO_WIND), _windPower, _windDir);
		_practiceInfoText.gameObject.SetActive(true);
		if (!_windDir.Equals("None"))
		{
			_practiceInfoText2.gameObject.SetActive(true);
		}
	}

	private IEnumerator CoSetScoreTextAlpha()
	{
		// Fades the score text by 0.05 alpha every 0.025 s and ends on Color.clear, which also
		// zeroes the RGB; SetScoreColor brings it back.
		Color _tempColor = _scoreText.color;
		while (_tempColor.a > 0f)
		{
			_tempColor.a -= 0.05f;
			_scoreText.color = _tempColor;
			yield return new WaitForSeconds(0.025f);
		}
		_scoreText.color = Color.clear;
	}

	private IEnumerator CoSetUIBackgroundAlpha()
	{
		// Same fade for the UI background at half the speed, 0.05 s per step, also ending fully
		// clear.
		Color _tempColor = _uiBackgroundImage.color;
		while (_tempColor.a > 0f)
		{
			_tempColor.a -= 0.05f;
			_uiBackgroundImage.color = _tempColor;
			yield return new WaitForSeconds(0.05f);
		}
		_uiBackgroundImage.color = Color.clear;
	}

	/// <summary>
	/// Spends one practice chance: with unlimited practice only ∞ is shown and nothing is saved;
	/// otherwise the stored count (default 5) is decremented, shown and saved, e.g. 5 becomes 4.
	/// </summary>
	public void PracticeCounting()
	{
		if (InfinitePracticeCheck())
		{
			_practiceCountText.text = "∞";
			return;
		}
		int _count = PlayerPrefs.GetInt("PRACTICE_CHANCE", 5);
		_count--;
		_practiceCountText.text = _count.ToString();
		PlayerPrefs.SetInt("PRACTICE_CHANCE", _count);
	}

	public void PlayPracticeCountingAnim()
	{
		_practiceCountAnimator.SetTrigger("Counting");
	}

	/// <summary>
	/// Shows the perfect dwarf after 0.6 s, plays the trumpet 0.3 s later with pollen at the
	/// camera, and hides both 1.5 s after that.
	/// </summary>
	public IEnumerator CoPlayPerfectDwarf()
	{
		yield return new WaitForSeconds(0.6f);
		_perfectDwarfObj.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		SoundManager._instance.PlaySFX(E.SFXTYPE.TRUMPET);
		// The pollen takes the camera's x and y with z forced to 0.
		_tempPos = Camera.main.transform.position;
		_tempPos.z = 0f;
		_particleManager._perfectPollenObj.transform.position = _tempPos;
		_particleManager._perfectPollenObj.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		_perfectDwarfObj.SetActive(false);
		_particleManager._perfectPollenObj.SetActive(false);
	}

	public void SetStartBestScore()
	{
		_startBestScoreText.text = string.Format("{0}   {1}", MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_BESTSCORELABEL), _gameManager._highScore);
	}

	/// <summary>
	/// Fills the buy label and remembers the index for BUYCOSTUME; the same index picks the
	/// thumbnail sprite.
	/// </summary>
	public void SetBuyCostumeLabel(int _costumeIndex, string _name, string _price)
	{
		_buyCostumeId = _costumeIndex;
		_buyCostumeLabelNameText.text = _name;
		_buyCostumeLabelPriceText.text = _price;
		_buyCostumeLabelImage.sprite = DontDestroyManager.instance._imageContainerManager._costumeTumbSprites[_costumeIndex];
	}

	/// <summary>
	/// Moves the single shared pointing dwarf under _obj and shows it. Assigning transform.parent
	/// keeps the world transform, so localPosition and localScale are overwritten afterwards to
	/// fixed values relative to the new parent.
	/// </summary>
	public void SetPointDwarf(GameObject _obj, Vector3 _localPos)
	{
		_pointDwarfObj.transform.parent = _obj.transform;
		_pointDwarfObj.transform.localPosition = _localPos;
		_pointDwarfObj.transform.localScale = new Vector3(100f, 100f, 100f);
		_pointDwarfObj.SetActive(true);
	}

	public void OpenSnapsotPopup()
	{
		// Opens the snapshot only when it is not already current, Back is not blocked and no
		// button is held, then closes any open menu.
		if (_curPopupType != E.POPUP_TYPE.SNAPSHOT && !_isBlockBackKey && _curTouchUI.Equals(string.Empty))
		{
			OpenPopup(E.POPUP_TYPE.SNAPSHOT);
			OtherExpandClose();
		}
	}

	/// <summary>
	/// Plays the entry clip from its start and lifts the Back block after 0.75 s, when the popup
	/// can be closed.
	/// </summary>
	private IEnumerator CoAdGodIn()
	{
		_adGodPopupAnimator.Play("In", -1, 0f);
		yield return new WaitForSeconds(0.75f);
		_isBlockBackKey = false;
	}

	/// <summary>
	/// Plays the exit clip, then after 0.6 s hides the popup, unblocks Back and tells GameManager
	/// the god has left.
	/// </summary>
	private IEnumerator CoAdGodOut()
	{
		_adGodPopupAnimator.Play("Out", -1, 0f);
		yield return new WaitForSeconds(0.6f);
		_adGodPopupObj.SetActive(false);
		_isBlockBackKey = false;
		_gameManager.StartCoroutine(_gameManager.CoAdGodAppear(false));
	}

	private IEnumerator CoJumpDevilIn()
	{
		_jumpDevilPopupAnimator.Play("In", -1, 0f);
		yield return new WaitForSeconds(0.75f);
		_isBlockBackKey = false;
	}

	/// <summary>
	/// Declining the jump: slides the popup out and starts the run as START would (recording,
	/// CoFirstStart, analytics), then after 0.6 s unblocks Back, hides the popup and home objects
	/// and shows the score.
	/// </summary>
	private IEnumerator CoJumpDevilOut()
	{
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_FALLDOWN);
		_jumpDevilPopupAnimator.Play("Out", -1, 0f);
		_homeTopAnimator.SetTrigger("Down");
		_coinAnimator.SetTrigger("Down");
		if (PlayerPrefs.GetString("EVERYPLAY_RECORD", "FALSE").Equals("TRUE"))
		{
			if (PlayerPrefs.GetString("EVERYPLAY_CAMERA", "FALSE").Equals("TRUE"))
			{
				DradaVan.EveryplayHelper.StartRecording(true);
			}
			else
			{
				DradaVan.EveryplayHelper.StartRecording();
			}
			SetActive(E.UITYPE.REC, true);
		}
		StartCoroutine(CoFirstStart());
		OPAnalytics.InitGameOver();
		yield return new WaitForSeconds(0.6f);
		_isBlockBackKey = false;
		_jumpDevilPopupObj.SetActive(false);
		_titleObj.SetActive(false);
		_startObj.SetActive(false);
		_expandMenuObj.SetActive(false);
		_everyPlayMenuObj.SetActive(false);
		_costumeObj.SetActive(false);
		_scoreObj.SetActive(true);
		_firstStartObj.SetActive(false);
		_gameCenterHomeObj.SetActive(false);
		_stageModeObj.SetActive(false);
	}

	/// <summary>
	/// Variant used once a jump is chosen: it clears _isShowPopup itself instead of going through
	/// ClosePopup, skips CoFirstStart and leaves the score object as it is.
	/// </summary>
	public IEnumerator CoJumpDevilOutForJump()
	{
		_isShowPopup = false;
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_FALLDOWN);
		_jumpDevilPopupAnimator.Play("Out", -1, 0f);
		_homeTopAnimator.SetTrigger("Down");
		_coinAnimator.SetTrigger("Down");
		if (PlayerPrefs.GetString("EVERYPLAY_RECORD", "FALSE").Equals("TRUE"))
		{
			if (PlayerPrefs.GetString("EVERYPLAY_CAMERA", "FALSE").Equals("TRUE"))
			{
				DradaVan.EveryplayHelper.StartRecording(true);
			}
			else
			{
				DradaVan.EveryplayHelper.StartRecording();
			}
			SetActive(E.UITYPE.REC, true);
		}
		OPAnalytics.InitGameOver();
		yield return new WaitForSeconds(0.6f);
		_isBlockBackKey = false;
		_jumpDevilPopupObj.SetActive(false);
		_titleObj.SetActive(false);
		_startObj.SetActive(false);
		_expandMenuObj.SetActive(false);
		_everyPlayMenuObj.SetActive(false);
		_costumeObj.SetActive(false);
		_firstStartObj.SetActive(false);
		_gameCenterHomeObj.SetActive(false);
		_stageModeObj.SetActive(false);
	}

	public void CloseSnapshotPopup()
	{
		// Closing the snapshot is ignored while a button is held.
		if (_curTouchUI.Equals(string.Empty))
		{
			ClosePopup();
		}
	}

	/// <summary>
	/// Fades the score back in: at alpha 0 it rises by 0.01 per frame to 0.24, about 24 frames;
	/// otherwise it re-checks every 0.2 s while alpha is below 0.15 or the score is a multiple of
	/// 10, by starting a new copy of itself. Example: score 30 at alpha 0.24 keeps polling until
	/// the score changes or alpha reaches 0.
	/// </summary>
	public IEnumerator CoScoreFadeInCheck()
	{
		Color _tempColor = _scoreText.color;
		if (_scoreText.color.a == 0f)
		{
			while (_tempColor.a < 0.24f)
			{
				_tempColor.a += 0.01f;
				_scoreText.color = _tempColor;
				yield return null;
			}
		}
		else if (_scoreText.color.a < 0.15f || _gameManager._score % 10 == 0)
		{
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(CoScoreFadeInCheck());
		}
	}

	/// <summary>
	/// Waits one frame, then opens the jump popup, which OpenPopup allows even while Back is
	/// blocked, and brings in the play HUD while the home bar and title leave.
	/// </summary>
	private IEnumerator CoJumpDevilStart()
	{
		yield return null;
		OpenPopup(E.POPUP_TYPE.JUMP_DEVIL);
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_FALLDOWN);
		_pauseObj.SetActive(true);
		_lifeObj.SetActive(true);
		_coinObj.SetActive(true);
		_homeBottomAnimator.SetTrigger("Down");
		_titleAnimator.SetTrigger("TitleUp");
	}

	private bool CheckExpandMenu()
	{
		if (_isShowPause)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Hides the pause popup and clears _isShowPause directly, without touching Time.timeScale or
	/// the popup state that ClosePopup keeps.
	/// </summary>
	public void CloseExpandMenu()
	{
		_pausePopupObj.SetActive(false);
		_isShowPause = false;
	}

	/// <summary>
	/// Slides shut whichever menu _curExpandMenuType names, using the same colour test as the press
	/// handlers so the move reverses the last one, then records NULL. With NULL it only resets the
	/// type, so callers may call it whether or not a menu is open.
	/// </summary>
	private void OtherExpandClose()
	{
		float space = 90f;
		float delay = 0.001f;
		switch (_curExpandMenuType)
		{
		case E.EXPAND_MENU_TYPE.EVERYPLAY:
		{
			RectTransform[] btnArr = new RectTransform[3] { _everyplayLinkBtn, _everyplayRecordBtn, _everyplayCameraBtn };
			StartCoroutine(CoExpandEveryplayMenu(btnArr, (_everyplaygBgImage.color == _greenColor) ? space : -space, delay));
			_everyplaygBgImage.color = ((_everyplaygBgImage.color == _greenColor) ? Color.white : _greenColor);
			_everyplayIconImage.color = ((_everyplayIconImage.color == Color.white) ? _greenColor : Color.white);
			string prefValue = PlayerPrefs.GetString("EVERYPLAY_CAMERA", "FALSE");
			_everyplayCameraIconImage.sprite = ((prefValue == "TRUE") ? _everyplayCameraOnSprite : _everyplayCameraOffSprite);
			prefValue = PlayerPrefs.GetString("EVERYPLAY_RECORD", "FALSE");
			_everyplayRecordIconImage.sprite = ((prefValue == "TRUE") ? _everyplayRecordOnSprite : _everyplayRecordOffSprite);
			break;
		}
		case E.EXPAND_MENU_TYPE.GAMECENTER_HOME:
		{
			RectTransform[] btnArr = new RectTransform[2] { _gameCenterHomeAchieveBtn, _gameCenterHomeLeaderBtn };
			StartCoroutine(CoExpandGameCenterHomeMenu(btnArr, (_gameCenterHomeBgImage.color == _greenColor) ? space : -space, delay));
			_gameCenterHomeBgImage.color = ((_gameCenterHomeBgImage.color == _greenColor) ? Color.white : _greenColor);
			_gameCenterHomeIconImage.color = ((_gameCenterHomeIconImage.color == Color.white) ? _greenColor : Color.white);
			break;
		}
		case E.EXPAND_MENU_TYPE.GAMECENTER_RESULT:
		{
			RectTransform[] btnArr = new RectTransform[2] { _gameCenterResultAchieveBtn, _gameCenterResultLeaderBtn };
			StartCoroutine(CoExpandGameCenterResultMenu(btnArr, (_gameCenterResultBgImage.color == _greenColor) ? space : -space, delay));
			_gameCenterResultBgImage.color = ((_gameCenterResultBgImage.color == _greenColor) ? Color.white : _greenColor);
			_gameCenterResultIconImage.color = ((_gameCenterResultIconImage.color == Color.white) ? _greenColor : Color.white);
			break;
		}
		case E.EXPAND_MENU_TYPE.EVERYPLAY_PRACTICE:
		{
			RectTransform[] btnArr = new RectTransform[3] { _everyplayPracticeLinkBtn, _everyplayPracticeRecordBtn, _everyplayPracticeCameraBtn };
			StartCoroutine(CoExpandEveryplayPracticeMenu(btnArr, (_everyplayPracticeBgImage.color == _greenColor) ? space : -space, delay));
			_everyplayPracticeBgImage.color = ((_everyplayPracticeBgImage.color == _greenColor) ? Color.white : _greenColor);
			_everyplayPracticeIconImage.color = ((_everyplayPracticeIconImage.color == Color.white) ? _greenColor : Color.white);
			break;
		}
		}
		_curExpandMenuType = E.EXPAND_MENU_TYPE.NULL;
	}

	private void Update()
	{
		// Back key: ignored while blocked; with no popup it first closes an open menu, else pauses
		// during play or stage mode, else asks to exit; with a popup open it closes the current
		// one.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (_isBlockBackKey)
			{
				return;
			}
			if (!_isShowPopup)
			{
				if (_curExpandMenuType != E.EXPAND_MENU_TYPE.NULL)
				{
					OtherExpandClose();
				}
				else if (_gameManager._isPlaying || _gameManager._isStageMode)
				{
					OpenPopup(E.POPUP_TYPE.PAUSE);
				}
				else
				{
					OpenPopup(E.POPUP_TYPE.EXIT);
				}
			}
			else
			{
				ClosePopup();
			}
		}
		// F5 opens the AD_GOD popup through the same OpenPopup checks.
		if (Input.GetKeyDown(KeyCode.F5))
		{
			OpenPopup(E.POPUP_TYPE.AD_GOD);
		}
	}

	/// <summary>
	/// Opens one popup by type. Refused while Back is blocked, except for JUMP_DEVIL. Opening over
	/// another popup stores the old type in _tempPopupType, one level deep, so a third popup
	/// overwrites it. EXIT, PAUSE and NO_AD_CHECK freeze time with timeScale 0; SNAPSHOT, AD_GOD,
	/// INFO, CREDIT and JUMP_DEVIL raise the Back block.
	/// </summary>
	public void OpenPopup(E.POPUP_TYPE _type)
	{
		if (_isBlockBackKey && _type != E.POPUP_TYPE.JUMP_DEVIL)
		{
			return;
		}
		if (_isShowPopup)
		{
			_tempPopupType = _curPopupType;
		}
		_isShowPopup = true;
		switch (_type)
		{
		case E.POPUP_TYPE.EXIT:
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			if (_pointDwarfObj.activeSelf)
			{
				_isPointDwarfActive = true;
				_pointDwarfObj.SetActive(false);
			}
			_curPopupType = E.POPUP_TYPE.EXIT;
			_exitPopupObj.SetActive(true);
			Time.timeScale = 0f;
			break;
		case E.POPUP_TYPE.FREEGIFT:
			_curPopupType = E.POPUP_TYPE.FREEGIFT;
			_freeGiftCoinText.text = _gameManager._coin.ToString();
			_freeGiftPopupObj.SetActive(true);
			break;
		case E.POPUP_TYPE.PRACTICE:
			if (_pointDwarfObj.activeSelf)
			{
				_isPointDwarfActive = true;
				_pointDwarfObj.SetActive(false);
			}
			_curPopupType = E.POPUP_TYPE.PRACTICE;
			_practicePopupObj.SetActive(true);
			// Opening the practice popup counts as having seen the tutorial, which stops
			// SetResultView's mask.
			PlayerPrefs.SetString("PRACTICE_TUTORIAL", "TRUE");
			break;
		case E.POPUP_TYPE.PAUSE:
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_curPopupType = E.POPUP_TYPE.PAUSE;
			if (_gameManager._isStageMode)
			{
				// Stage mode swaps the pause restart icon for the stage-select sprite, matching
				// INPAUSERESTART's route to stage select.
				_inPauseRestarttIconImage.sprite = _stageSelectSprite;
				_inPauseRestarttIconImage.SetNativeSize();
			}
			_gameManager._isPause = true;
			_pausePopupObj.SetActive(true);
			Time.timeScale = 0f;
			break;
		case E.POPUP_TYPE.WIND_TUTORIAL:
			_curPopupType = E.POPUP_TYPE.WIND_TUTORIAL;
			_windTutorialPopupObj.SetActive(true);
			break;
		case E.POPUP_TYPE.SNAPSHOT:
			if (_pointDwarfObj.activeSelf)
			{
				_isPointDwarfActive = true;
				_pointDwarfObj.SetActive(false);
			}
			_isBlockBackKey = true;
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_PAPER);
			_curPopupType = E.POPUP_TYPE.SNAPSHOT;
			_snapshot.StartCoroutine(_snapshot.CoOpenSnapshotPopup());
			break;
		case E.POPUP_TYPE.NO_AD_CHECK:
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_curPopupType = E.POPUP_TYPE.NO_AD_CHECK;
			_noAdPopupObj.SetActive(true);
			Time.timeScale = 0f;
			break;
		case E.POPUP_TYPE.COSTUME:
			if (_pointDwarfObj.activeSelf)
			{
				_isPointDwarfActive = true;
				_pointDwarfObj.SetActive(false);
			}
			_curPopupType = E.POPUP_TYPE.COSTUME;
			StoreManager._instance.Show();
			break;
		case E.POPUP_TYPE.HIDDEN:
			_curPopupType = E.POPUP_TYPE.HIDDEN;
			CostumeGetPopup.Show();
			_gameManager._isPause = true;
			break;
		case E.POPUP_TYPE.HOW_TO_CANCEL:
			_curPopupType = E.POPUP_TYPE.HOW_TO_CANCEL;
			_cancelPopupObj.SetActive(true);
			break;
		case E.POPUP_TYPE.AD_GOD:
			SoundManager._instance.PlaySFX(E.SFXTYPE.ADGOD_POPUP);
			_curPopupType = E.POPUP_TYPE.AD_GOD;
			_isBlockBackKey = true;
			if (_gameManager._isStageMode)
			{
				_adGodText.text = MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_STAGEMODE_ADGODPOPUP_TITLE);
			}
			_adGodPopupObj.SetActive(true);
			StartCoroutine(CoAdGodIn());
			break;
		case E.POPUP_TYPE.INFO:
			if (_pointDwarfObj.activeSelf)
			{
				_isPointDwarfActive = true;
				_pointDwarfObj.SetActive(false);
			}
			_curPopupType = E.POPUP_TYPE.INFO;
			_isBlockBackKey = true;
			ConfigPopup.instance.Show();
			break;
		case E.POPUP_TYPE.CREDIT:
			_curPopupType = E.POPUP_TYPE.CREDIT;
			_isBlockBackKey = true;
			ConfigPopup.instance.ShowCredit();
			break;
		case E.POPUP_TYPE.GAMECENTER:
			_curPopupType = E.POPUP_TYPE.GAMECENTER;
			_gameCenterPopupObj.SetActive(true);
			break;
		case E.POPUP_TYPE.NO_PRACTICE:
			if (_pointDwarfObj.activeSelf)
			{
				_isPointDwarfActive = true;
				_pointDwarfObj.SetActive(false);
			}
			_curPopupType = E.POPUP_TYPE.NO_PRACTICE;
			_noPracticePopupObj.SetActive(true);
			break;
		case E.POPUP_TYPE.FUNCTIONAL_COSTUME:
			_curPopupType = E.POPUP_TYPE.FUNCTIONAL_COSTUME;
			StoreManager._instance.ShowFunctionalWindow();
			break;
		case E.POPUP_TYPE.FUNCTIONAL_COSTUME_PURCHASED:
			_curPopupType = E.POPUP_TYPE.FUNCTIONAL_COSTUME_PURCHASED;
			StoreManager._instance.ShowFunctionalCostumePurchasedWindow(-1);
			break;
		case E.POPUP_TYPE.JUMP_DEVIL:
			SoundManager._instance.PlaySFX(E.SFXTYPE.DEVIL_POPUP);
			_curPopupType = E.POPUP_TYPE.JUMP_DEVIL;
			_isBlockBackKey = true;
			_devilHighScoreText.text = string.Format(MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_JUMPPOPUP_BESTSCORE), _gameManager._highScore);
			// Same jump formula as the jump buttons, e.g. best 20 gives (2 - 1) * 10 = 10, the
			// lowest value the START gate can produce.
			int jumpStage = (_gameManager._highScore / 10 - 1) * 10;
			_devilJumpNumberText.text = string.Format(MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_JUMPPOPUP_CONTENT), jumpStage);
			_jumpDevilPopupObj.SetActive(true);
			StartCoroutine(CoJumpDevilIn());
			break;
		case E.POPUP_TYPE.STAGEMODE_REWARD:
			_curPopupType = E.POPUP_TYPE.STAGEMODE_REWARD;
			_stageModeRewardPopupObj.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Closes _curPopupType; does nothing while Back is blocked. _isShowPopup drops only when no
	/// popup is stacked beneath. Example: PAUSE is open and NO_AD_CHECK opens over it (temp PAUSE);
	/// closing hides NO_AD_CHECK, keeps _isShowPopup true, and makes PAUSE current again with temp
	/// NULL.
	/// </summary>
	public void ClosePopup()
	{
		if (_isBlockBackKey)
		{
			return;
		}
		if (_tempPopupType == E.POPUP_TYPE.NULL)
		{
			_isShowPopup = false;
		}
		if (_isPointDwarfActive)
		{
			_isPointDwarfActive = false;
			_pointDwarfObj.SetActive(true);
		}
		if (_curPopupType != E.POPUP_TYPE.SNAPSHOT)
		{
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
		}
		switch (_curPopupType)
		{
		case E.POPUP_TYPE.EXIT:
			_exitPopupObj.SetActive(false);
			// Undoes the timeScale 0 set when the popup opened.
			Time.timeScale = 1f;
			break;
		case E.POPUP_TYPE.FREEGIFT:
			_freeGiftPopupObj.SetActive(false);
			break;
		case E.POPUP_TYPE.PRACTICE:
			_practicePopupObj.SetActive(false);
			break;
		case E.POPUP_TYPE.PAUSE:
			_pausePopupObj.SetActive(false);
			Time.timeScale = 1f;
			// timeScale is restored on the line above first, since CoDelay waits in scaled time.
			StartCoroutine(CoDelay());
			break;
		case E.POPUP_TYPE.WIND_TUTORIAL:
			PlayerPrefs.SetString("WIND_TUTORIAL", "TRUE");
			_windTutorialPopupObj.SetActive(false);
			StartCoroutine(CoDelay());
			break;
		case E.POPUP_TYPE.SNAPSHOT:
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_PAPER);
			// Animated popups raise the Back block before their exit transition; CoAdGodOut and
			// CoJumpDevilOut lower it when done.
			_isBlockBackKey = true;
			_snapshot.StartCoroutine(_snapshot.CoCloseSnapshotPopup());
			break;
		case E.POPUP_TYPE.NO_AD_CHECK:
			_noAdPopupObj.SetActive(false);
			Time.timeScale = 1f;
			StartCoroutine(CoDelay());
			break;
		case E.POPUP_TYPE.COSTUME:
			StoreManager._instance.Hide();
			break;
		case E.POPUP_TYPE.HIDDEN:
			CostumeGetPopup.Hide();
			StartCoroutine(CoDelay());
			break;
		case E.POPUP_TYPE.HOW_TO_CANCEL:
			_cancelPopupObj.SetActive(false);
			// Closing the how-to popup ends the first-start phase begun in CoFirstStart.
			GameManager._isFirstStart = false;
			break;
		case E.POPUP_TYPE.AD_GOD:
			_isBlockBackKey = true;
			StartCoroutine(CoAdGodOut());
			break;
		case E.POPUP_TYPE.INFO:
			_isBlockBackKey = true;
			ConfigPopup.instance.Hide();
			break;
		case E.POPUP_TYPE.CREDIT:
			_isBlockBackKey = true;
			ConfigPopup.instance.HideCredit();
			break;
		case E.POPUP_TYPE.GAMECENTER:
			_gameCenterPopupObj.SetActive(false);
			break;
		case E.POPUP_TYPE.NO_PRACTICE:
			_noPracticePopupObj.SetActive(false);
			break;
		case E.POPUP_TYPE.FUNCTIONAL_COSTUME:
			StoreManager._instance.HideFunctionalWindow();
			break;
		case E.POPUP_TYPE.FUNCTIONAL_COSTUME_PURCHASED:
			StoreManager._instance.HideFunctionalCostumePurchasedWindow();
			break;
		case E.POPUP_TYPE.JUMP_DEVIL:
			_isBlockBackKey = true;
			StartCoroutine(CoJumpDevilOut());
			break;
		case E.POPUP_TYPE.STAGEMODE_REWARD:
			_stageModeRewardPopupObj.SetActive(false);
			break;
		}
		if (_isShowPopup)
		{
			_curPopupType = _tempPopupType;
			_tempPopupType = E.POPUP_TYPE.NULL;
		}
	}

	private void ExitGame()
	{
		// Audio is paused and data saved before Application.Quit, so the save happens first.
		SoundManager._instance.OnApplicationPause(true);
		GLManager.SaveData();
		Application.Quit();
	}

	private bool IsExpandingCheck()
	{
		// True while any of the five slide coroutines is still moving buttons.
		if (_isExpandingMenu || _isExpandingEveryplayMenu || _isExpandingGameCenterHomeMenu || _isExpandingGameCenterResultMenu || _isExpandingEveryplayPracticeMenu)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Slides each button's anchored y by space over about six frames: t goes 0, 0.2, ... 1, Lerp
	/// (which clamps t) is applied each pass, and the pass at t ≥ 1 snaps to the exact target.
	/// Example: from y 0 with space -90 the steps are 0, -18, -36, -54, -72, -90. The 0.001 s wait
	/// still yields at least one frame. Back stays blocked while moving; an empty array or a run
	/// already in progress exits at once.
	/// </summary>
	private IEnumerator CoExpandGameCenterHomeMenu(RectTransform[] btnArr, float space, float delay)
	{
		if (btnArr.Length == 0 || _isExpandingGameCenterHomeMenu)
		{
			yield break;
		}
		_isBlockBackKey = true;
		bool isComplete = false;
		_isExpandingGameCenterHomeMenu = true;
		float[] fromPosY = new float[btnArr.Length];
		float[] toPosY = new float[btnArr.Length];
		for (int i = 0; i < btnArr.Length; i++)
		{
			fromPosY[i] = btnArr[i].anchoredPosition.y;
		}
		for (int i = 0; i < btnArr.Length; i++)
		{
			toPosY[i] = fromPosY[i];
			toPosY[i] += space;
		}
		float t = 0f;
		while (!isComplete)
		{
			isComplete = true;
			for (int i = 0; i < btnArr.Length; i++)
			{
				btnArr[i].anchoredPosition = new Vector2(btnArr[i].anchoredPosition.x, Mathf.Lerp(fromPosY[i], toPosY[i], t));
				if (t < 1f)
				{
					isComplete = false;
				}
				else
				{
					btnArr[i].anchoredPosition = new Vector2(btnArr[i].anchoredPosition.x, toPosY[i]);
				}
			}
			t += 0.2f;
			yield return new WaitForSeconds(delay);
		}
		_isExpandingGameCenterHomeMenu = false;
		_isBlockBackKey = false;
	}

	/// <summary>
	/// Same slide as the other expand coroutines, guarded by _isExpandingMenu, which
	/// IsExpandingCheck also reads.
	/// </summary>
	private IEnumerator CoExpandMenu(RectTransform[] btnArr, float space, float delay)
	{
		if (btnArr.Length == 0 || _isExpandingMenu)
		{
			yield break;
		}
		_isBlockBackKey = true;
		bool isComplete = false;
		_isExpandingMenu = true;
		float[] fromPosY = new float[btnArr.Length];
		float[] toPosY = new float[btnArr.Length];
		for (int i = 0; i < btnArr.Length; i++)
		{
			fromPosY[i] = btnArr[i].anchoredPosition.y;
		}
		for (int i = 0; i < btnArr.Length; i++)
		{
			toPosY[i] = fromPosY[i];
			toPosY[i] += space;
		}
		float t = 0f;
		while (!isComplete)
		{
			isComplete = true;
			for (int i = 0; i < btnArr.Length; i++)
			{
				btnArr[i].anchoredPosition = new Vector2(btnArr[i].anchoredPosition.x, Mathf.Lerp(fromPosY[i], toPosY[i], t));
				if (t < 1f)
				{
					isComplete = false;
				}
				else
				{
					btnArr[i].anchoredPosition = new Vector2(btnArr[i].anchoredPosition.x, toPosY[i]);
				}
			}
			t += 0.2f;
			yield return new WaitForSeconds(delay);
		}
		_isExpandingMenu = false;
		_isBlockBackKey = false;
	}

	/// <summary>
	/// Same slide for the home Everyplay menu, guarded by _isExpandingEveryplayMenu.
	/// </summary>
	private IEnumerator CoExpandEveryplayMenu(RectTransform[] btnArr, float space, float delay)
	{
		if (btnArr.Length == 0 || _isExpandingEveryplayMenu)
		{
			yield break;
		}
		_isBlockBackKey = true;
		bool isComplete = false;
		_isExpandingEveryplayMenu = true;
		float[] fromPosY = new float[btnArr.Length];
		float[] toPosY = new float[btnArr.Length];
		for (int i = 0; i < btnArr.Length; i++)
		{
			fromPosY[i] = btnArr[i].anchoredPosition.y;
		}
		for (int i = 0; i < btnArr.Length; i++)
		{
			toPosY[i] = fromPosY[i];
			toPosY[i] += space;
		}
		float t = 0f;
		while (!isComplete)
		{
			isComplete = true;
			for (int i = 0; i < btnArr.Length; i++)
			{
				btnArr[i].anchoredPosition = new Vector2(btnArr[i].anchoredPosition.x, Mathf.Lerp(fromPosY[i], toPosY[i], t));
				if (t < 1f)
				{
					isComplete = false;
				}
				else
				{
					btnArr[i].anchoredPosition = new Vector2(btnArr[i].anchoredPosition.x, toPosY[i]);
				}
			}
			t += 0.2f;
			yield return new WaitForSeconds(delay);
		}
		_isExpandingEveryplayMenu = false;
		_isBlockBackKey = false;
	}

	/// <summary>
	/// Same slide for the result-screen leaderboard menu, guarded by
	/// _isExpandingGameCenterResultMenu.
	/// </summary>
	private IEnumerator CoExpandGameCenterResultMenu(RectTransform[] btnArr, float space, float delay)
	{
		if (btnArr.Length == 0 || _isExpandingGameCenterResultMenu)
		{
			yield break;
		}
		_isBlockBackKey = true;
		bool isComplete = false;
		_isExpandingGameCenterResultMenu = true;
		float[] fromPosY = new float[btnArr.Length];
		float[] toPosY = new float[btnArr.Length];
		for (int i = 0; i < btnArr.Length; i++)
		{
			fromPosY[i] = btnArr[i].anchoredPosition.y;
		}
		for (int i = 0; i < btnArr.Length; i++)
		{
			toPosY[i] = fromPosY[i];
			toPosY[i] += space;
		}
		float t = 0f;
		while (!isComplete)
		{
			isComplete = true;
			for (int i = 0; i < btnArr.Length; i++)
			{
				btnArr[i].anchoredPosition = new Vector2(btnArr[i].anchoredPosition.x, Mathf.Lerp(fromPosY[i], toPosY[i], t));
				if (t < 1f)
				{
					isComplete = false;
				}
				else
				{
					btnArr[i].anchoredPosition = new Vector2(btnArr[i].anchoredPosition.x, toPosY[i]);
				}
			}
			t += 0.2f;
			yield return new WaitForSeconds(delay);
		}
		_isExpandingGameCenterResultMenu = false;
		_isBlockBackKey = false;
	}

	/// <summary>
	/// Same slide for the practice Everyplay menu, guarded by _isExpandingEveryplayPracticeMenu.
	/// </summary>
	private IEnumerator CoExpandEveryplayPracticeMenu(RectTransform[] btnArr, float space, float delay)
	{
		if (btnArr.Length == 0 || _isExpandingEveryplayPracticeMenu)
		{
			yield break;
		}
		_isBlockBackKey = true;
		bool isComplete = false;
		_isExpandingEveryplayPracticeMenu = true;
		float[] fromPosY = new float[btnArr.Length];
		float[] toPosY = new float[btnArr.Length];
		for (int i = 0; i < btnArr.Length; i++)
		{
			fromPosY[i] = btnArr[i].anchoredPosition.y;
		}
		for (int i = 0; i < btnArr.Length; i++)
		{
			toPosY[i] = fromPosY[i];
			toPosY[i] += space;
		}
		float t = 0f;
		while (!isComplete)
		{
			isComplete = true;
			for (int i = 0; i < btnArr.Length; i++)
			{
				btnArr[i].anchoredPosition = new Vector2(btnArr[i].anchoredPosition.x, Mathf.Lerp(fromPosY[i], toPosY[i], t));
				if (t < 1f)
				{
					isComplete = false;
				}
				else
				{
					btnArr[i].anchoredPosition = new Vector2(btnArr[i].anchoredPosition.x, toPosY[i]);
				}
			}
			t += 0.2f;
			yield return new WaitForSeconds(delay);
		}
		_isExpandingEveryplayPracticeMenu = false;
		_isBlockBackKey = false;
	}
}

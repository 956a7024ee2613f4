/*
 * Runs the stage-select screen. Awake loads saved data, fills the ball, coin and medal counters,
 * lays out the area pages and makes sure a sound manager exists; Start then shows the ad-ball
 * button and fades out the title. Button presses arrive as string keys through PointerDown and
 * PointerUp, which pair up through _curTouchUI so that only the button pressed first reacts when
 * released. Popups go through OpenPopup and ClosePopup, which share _isShowPopup, _curPopupType,
 * _tempPopupType and _isBlockBackKey so that one popup can sit over another. Area pages slide one
 * fixed width at a time with iTween, and coroutines script the stage start, the area unlock, the
 * ball refill and the scene change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageUIManager : MonoBehaviour
{
    #region - CostumeID -

    /// <summary>
    /// Costume ids granted by MedalRewardCheck, one per medal tier; each id also indexes the
    /// costume thumbnail sprite array when the reward popup is filled.
    /// </summary>
    private const int KUNGFU_COSTUME_ID = 32;
    private const int SAMURAI_COSTUME_ID = 63;
    private const int BEIJINGOPERAWOMAN_COSTUME_ID = 57;
    private const int MARSALIEN_COSTUME_ID = 72;
    private const int ALICE_COSTUME_ID = 74;
    private const int SKULLPRINCESS_COSTUME_ID = 75;
    private const int ORANGEGIRL_COSTUME_ID = 77;
    private const int LOVELYGIRL_COSTUME_ID = 78;
    private const int SPARTANGIRL_COSTUME_ID = 79;
    
    #endregion

    /// <summary>
    /// Singleton reference set in Awake and cleared in OnDestroy; other scripts reach this screen
    /// through it.
    /// </summary>
    public static StageUIManager _instance;

    /// <summary>
    /// Instantiated in Awake only when no object named "SoundManager(Clone)" is found.
    /// </summary>
    public GameObject _soundManagerPrefabs = null;
    public GameObject _loadingScreenObj = null;
    public GameObject _adBallObj = null;
    public GameObject _exitPopupObj = null;
    public GameObject _noAdPopupObj = null;
    /// <summary>
    /// Raised by every area slide and lowered by CompleteItween when the tween ends, so the area
    /// buttons can't start a second slide mid-move.
    /// </summary>
    public GameObject _areaTouchBlockObj = null;
    public GameObject _readyPopupObj = null;
    public GameObject _needBallPopupObj = null;
    public GameObject _areaLockObj = null;
    /// <summary>
    /// Full-screen input blocker used during the unlock popup, the ball refill and the stage start
    /// sequence.
    /// </summary>
    public GameObject _allTouchBlockObj = null;
    public GameObject _openLockPopupObj = null;
    public GameObject _ballMaxUpParticleObj = null;
    public GameObject _comingSoonObj = null;
    public GameObject _medalRewardObj = null;
    public GameObject _medalRewardPopupObj = null;

    public RectTransform _nextAreaButtonRectTr = null;
    public RectTransform _prevAreaButtonRectTr = null;

    public Animator _adBallAnimator = null;
    public Animator _costumeButtonAnimator = null;
    public Animator _titleScreenAnimator = null;
    public Animator _ballCountAnimator = null;
    public Animator _openLockAnimator = null;
    public Animator _openAreaButtonAnimator = null;
    public Animator _goInReadyPopupAnimator = null;

    public Image _nextAreaButtonImage = null;
    public Image _prevAreaButtonImage = null;
    public Image _goHomeBgImage = null;
    public Image _goHomeIconImage = null;
    public Image _costumeBgImage = null;
    public Image _costumeIconImage = null;
    public Image _optionBgImage = null;
    public Image _optionIconImage = null;
    public Image _leaderboardIconImage = null;
    public Image _leaderboardBgImage = null;
    public Image _achieveIconImage = null;
    public Image _achieveBgImage = null;
    public Image _exitInExitPopupIconImage = null;
    public Image _exitInExitPopupBgImage = null;
    public Image _cancelInExitPopupIconImage = null;
    public Image _cancelInExitPopupBgImage = null;
    public Image _noAdCheckIconImage = null;
    public Image _noAdCheckBgImage = null;
    public Image _closeInReadyPopupIconImage = null;
    public Image _checkInNeedBallPopupBgImage = null;
    public Image _medalRewardImage = null;
    public Image _medalRewardPopupCostumeImage = null;

    public Text _ballText = null;
    public Text _coinText = null;
    public Text _medalText = null;
    public Text _needMedalText = null;
    public Text _needMedalText2 = null;
    public Text _medalRewardTitleText = null;

    public Sprite _gamecenterAchieve = null;
    public Sprite _gamecenterLeader = null;

    public GameObject _areaParentObj = null;
    public GameObject _readyParentObj = null;
    /// <summary>
    /// Filled in AreaInit from every Area under _readyParentObj, inactive ones included; the array
    /// index is used as the area number everywhere else.
    /// </summary>
    public GameObject[] _areas = null;
    /// <summary>
    /// Indexed 0 to 8 by medal tier in MedalRewardInit, so it needs at least nine entries.
    /// </summary>
    public Sprite[] _medalRewardSprites = null;

    [HideInInspector]
    public string _rewardValueForShare = string.Empty;

    [HideInInspector]
    public bool _isBlockBackKey = false;
    [HideInInspector]
    public int _curArea = 0;

    /// <summary>
    /// Highest area index; the next button is hidden when _curArea reaches it, which is what keeps
    /// _curArea + 1 inside _areas.
    /// </summary>
    private int _lastArea;
    /// <summary>
    /// Highest unlocked area; pages above it show the lock overlay. CoOpenLockArea refreshes it
    /// after an unlock.
    /// </summary>
    private int _openArea = 0;
    private Vector3 _tempPos = Vector3.zero;

    /// <summary>
    /// Key of the button currently held; empty means none. PointerDown claims it and PointerUp
    /// releases it.
    /// </summary>
    private string _curTouchUI = string.Empty;

    /// <summary>
    /// Running destination of _areaParentObj. Each move shifts x by _moveDistance, so two
    /// MoveToNext calls from zero leave x at -35.556.
    /// </summary>
    private Vector3 _targetPos = Vector3.zero;

    /// <summary>
    /// Width of one area page in world units; neighbour pages are placed this far to either side of
    /// the current one.
    /// </summary>
    private const float _moveDistance = 17.778f;

    [HideInInspector]
    public bool _isShowPopup = false;
    [HideInInspector]
    public E.POPUP_TYPE _curPopupType = E.POPUP_TYPE.NULL;
    [HideInInspector]
    public E.POPUP_TYPE _tempPopupType = E.POPUP_TYPE.NULL;

    private Color32 _greenColor = new Color32(26, 188, 156, 255);

    /// <summary>
    /// Pressed positions sit 30 units below the defaults; PointerDown moves the area buttons down
    /// and PointerUp restores them.
    /// </summary>
    private Vector2 _nextButtonDefaultRectPos = new Vector2(-24f , 0);
    private Vector2 _nextButtonClickRectPos = new Vector2(-24f , -30f);
    private Vector2 _prevButtonDefaultRectPos = new Vector2(24f , 0);
    private Vector2 _prevButtonClickRectPos = new Vector2(24f , -30f);
    private Color32 _areaButtonClickColor = new Color32(176, 176, 176, 255);

    private Color32 _closeInReadyPopupIconOverColor = new Color32(126, 126, 126, 255);
    private Color32 _goInReadyPopupBgOverColor = new Color32(31, 223, 185, 255);

    /// <summary>
    /// When not NULL, Escape does nothing while no popup is shown.
    /// </summary>
    private E.EXPAND_MENU_TYPE _curExpandMenuType = E.EXPAND_MENU_TYPE.NULL;

    /// <summary>
    /// Save keys must be registered before LoadAllData, and data must be loaded before any of the
    /// Init calls read counts from DataIOUtil.
    /// </summary>
    private void Awake()
    {
        _instance = this;

        GLManager.InitializeSaveKeyList();
        GLManager.LoadAllData();

        BallInit();
        CoinInit();

        CostumeButtonInit();
        AreaInit();

        MedalInit();
        MedalRewardInit();

        // BGM is started only when this screen creates the sound manager; an existing one keeps
        // playing whatever it already plays.
        if (GameObject.Find("SoundManager(Clone)") == null)
        {
            Instantiate(_soundManagerPrefabs, transform.position, transform.rotation);

            SoundManager._instance.PlayBGM(E.BGMTYPE.INGAME);
        }
        
        SoundManager._instance.SetWaterfallSound(false);
    }
    
    /// <summary>
    /// Start runs after every object's Awake in the scene, so the other managers' Awake methods
    /// have already run when they are read here.
    /// </summary>
    void Start()
    {
        BallAdInit();

        StartCoroutine(CoTitleScreenOff());

        AreaGroupManager._instance.CheckStatus();
    }
    
    void OnDestroy()
    {
        // Clears the static reference so nothing keeps using this instance after the scene
        // unloads.
        _instance = null;    
    }
    
    void Update()
    {
        // Checks run in order: the block flag first, then with no popup shown an expanded menu
        // swallows the key or the exit popup opens, and with a popup shown the top one closes.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(_isBlockBackKey) return;

            if(_isShowPopup == false)
            {
                if(_curExpandMenuType != E.EXPAND_MENU_TYPE.NULL) {
                    return;
                } else
                {
                    OpenPopup(E.POPUP_TYPE.EXIT);
                }
            } else if(_isShowPopup == true)
            {
                ClosePopup();
            }
        }
    }

    /// <summary>
    /// The first press wins: while _curTouchUI holds a key, a press on any other button is ignored
    /// until the held one is released. The switch only sets the pressed look; the action runs in
    /// PointerUp.
    /// </summary>
    public void PointerDown(string _uiType)
    {
        // An unknown key is still claimed here and released by the matching PointerUp, because
        // only the switch ignores it.
        if (_curTouchUI.Equals(string.Empty))
        {
            _curTouchUI = _uiType;
        } else
        {
            return;
        }
        
        switch (_uiType)
        {
            case "GO_HOME" :
                _goHomeBgImage.color = Color.white;
                _goHomeIconImage.color = _greenColor;
                break;
            case "AD_BALL" :
                _adBallAnimator.Play("Focus", -1, 0);
                break;
            case "GAMECENTER_LEADERBOARD" :
                _leaderboardBgImage.color = Color.white;
                _leaderboardIconImage.color = _greenColor;
                break;
            case "GAMECENTER_ACHIEVEMENT" :
                _achieveBgImage.color = Color.white;
                _achieveIconImage.color = _greenColor;
                break;
            case "COSTUME" :
                _costumeButtonAnimator.SetTrigger("Focus");
                break;
            case "OPTION" :
                _optionBgImage.color = Color.white;
                _optionIconImage.color = _greenColor;
                break;
            case "NEXT_AREA" :
                _nextAreaButtonRectTr.anchoredPosition = _nextButtonClickRectPos;
                _nextAreaButtonImage.color = _areaButtonClickColor;
                break;
            case "PREV_AREA" :
                _prevAreaButtonRectTr.anchoredPosition = _prevButtonClickRectPos;
                _prevAreaButtonImage.color = _areaButtonClickColor;
                break;
            case "EXITINEXITPOPUP" :
                _exitInExitPopupBgImage.color = Color.white;
                _exitInExitPopupIconImage.color = _greenColor;
                break;
            case "CANCELINEXITPOPUP" :
                _cancelInExitPopupBgImage.color = Color.white;
                _cancelInExitPopupIconImage.color = _greenColor;
                break;
            case "NOADCHECK" :
                _noAdCheckBgImage.color = Color.white;
                _noAdCheckIconImage.color = _greenColor;
                break;
            case "CLOSE_READYPOPUP" :
                _closeInReadyPopupIconImage.color = _closeInReadyPopupIconOverColor;
                break;
            case "GO_READYPOPUP" :
                _goInReadyPopupAnimator.Play("OpenAreaFocus", -1, 0);
                break;
            case "CHECK_NEEDBALLPOPUP" :
                _checkInNeedBallPopupBgImage.color = _goInReadyPopupBgOverColor;
                break;
            case "OPENLOCK" :
                _openAreaButtonAnimator.Play("OpenAreaFocus");
                break;
        }
    }

    /// <summary>
    /// A release whose key doesn't match the held button does nothing at all, so dragging off one
    /// button onto another neither fires nor resets it.
    /// </summary>
    public void PointerUp(string _uiType)
    {
        if (_uiType.Equals(_curTouchUI) == false) return;
        
        // Cleared before the switch, so the early returns in the sign-in branches still free the
        // touch slot.
        _curTouchUI = string.Empty;

        switch (_uiType)
        {
            case "GO_HOME" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _goHomeBgImage.color = _greenColor;
                _goHomeIconImage.color = Color.white;

                // Written before the scene change starts, so they are already stored when the
                // one-second loading delay ends and the Game scene loads.
                PlayerPrefs.SetString("STAGE_MODE", "FALSE");
                PlayerPrefs.SetInt("FIRST_PLAY_LOADING_SCREEN", 0);

                GameManager._isFirstStart = true;
                                
                StartCoroutine(CoChangeScene("Game"));
                break;
            case "AD_BALL" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _adBallAnimator.Play("Idle", -1, 0);

                // Tapjoy Analytics
                try
                {
                    // Any exception from the analytics call is caught and logged so that the ad
                    // below is still shown.
                    TapjoyUnity.Tapjoy.TrackEvent("[StageMode]", "Touch Ad Ball Button", Convert.ToInt64(DataIOUtil.GetCurStage()));
                }
                catch (Exception e) { Debug.Log(e.ToString()); }

                StageBallAdManager._instance.ShowAd();

                break;
            case "GAMECENTER_LEADERBOARD" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _leaderboardBgImage.color = _greenColor;
                _leaderboardIconImage.color = Color.white;

                // When not signed in, only sign-in starts and the leaderboard is not shown; a
                // second tap is needed after sign-in succeeds.
                if (!GameNetworkManager.IsSignIn())
                {
                    GameNetworkManager.SignIn(null);
                    return;
                }

                GameNetworkManager.showLeaderBoards();

                break;
            case "GAMECENTER_ACHIEVEMENT" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _achieveBgImage.color = _greenColor;
                _achieveIconImage.color = Color.white;

                if (!GameNetworkManager.IsSignIn())
                {
                    GameNetworkManager.SignIn(null);
                    return;
                }

                GameNetworkManager.showAchievements();

                break;
            case "COSTUME" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                // Clearing this flag makes CostumeButtonInit play the idle animation instead of
                // the twinkle on the next visit, unless the play-count rule applies.
                PlayerPrefs.SetString("NEW_COSTUME", "FALSE");
                _costumeButtonAnimator.SetTrigger("Idle");
                OpenPopup(E.POPUP_TYPE.COSTUME);
                
                break;
            case "OPTION" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _optionBgImage.color = _greenColor;
                _optionIconImage.color = Color.white;
                OpenPopup(E.POPUP_TYPE.INFO);

                break;
            case "NEXT_AREA" :
                _nextAreaButtonRectTr.anchoredPosition = _nextButtonDefaultRectPos;
                _nextAreaButtonImage.color = Color.white;
                // MoveToNext has no bounds check of its own; it relies on the next button being
                // hidden at _lastArea.
                MoveToNext();
                break;
            case "PREV_AREA" :
                _prevAreaButtonRectTr.anchoredPosition = _prevButtonDefaultRectPos;
                _prevAreaButtonImage.color = Color.white;
                MoveToPrev();
                break;
            case "EXITINEXITPOPUP" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _exitInExitPopupBgImage.color = _greenColor;
                _exitInExitPopupIconImage.color = Color.white;

                ExitGame();
                break;
            case "CANCELINEXITPOPUP" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _cancelInExitPopupBgImage.color = _greenColor;
                _cancelInExitPopupIconImage.color = Color.white;

                ClosePopup();
                break;
            case "NOADCHECK" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _noAdCheckBgImage.color = _greenColor;
                _noAdCheckIconImage.color = Color.white;

                ClosePopup();
                break;
            case "CLOSE_READYPOPUP" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _closeInReadyPopupIconImage.color = Color.white;

                ClosePopup();
                break;
            case "GO_READYPOPUP" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _goInReadyPopupAnimator.Play("OpenAreaIdle", -1, 0);

                // Must run before CoStartStage: the coroutine's first step sets _isBlockBackKey
                // synchronously, after which ClosePopup would refuse to close the ready popup.
                ClosePopup();

                StartCoroutine(CoStartStage());

                break;
            case "CHECK_NEEDBALLPOPUP" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _checkInNeedBallPopupBgImage.color = _greenColor;

                ClosePopup();
                break;
            case "OPENLOCK" :
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _openAreaButtonAnimator.Play("OpenAreaIdle");
                // Hidden before the unlock, since CoOpenLockArea refills balls to the maximum.
                _adBallObj.SetActive(false);

                StartCoroutine(CoOpenLockArea());
                break;
        }
    }

    /// <summary>
    /// Slides one page right. Moving onto the first locked area after the current area's last stage
    /// is cleared opens the unlock popup and blocks all touch; any other locked area only shows the
    /// lock overlay. For example, with _openArea 2, arriving at area 3 with the clear flag set
    /// opens OPEN_LOCK, and without it shows the overlay.
    /// </summary>
    public void MoveToNext(Action completeCallback)
    {
        _areaTouchBlockObj.SetActive(true);
        _prevAreaButtonImage.gameObject.SetActive(true);
        _curArea++;
        if (_curArea == _openArea + 1 && DataIOUtil.GetAreaLastStageClearValue())
        {
            _allTouchBlockObj.SetActive(true);
            OpenPopup(E.POPUP_TYPE.OPEN_LOCK);
        } else if (_curArea > _openArea)
        {
            _areaLockObj.SetActive(true);
        } else
        {
            _areaLockObj.SetActive(false);
        }
        if (_curArea == _lastArea)
        {
            _nextAreaButtonImage.gameObject.SetActive(false);
            _comingSoonObj.SetActive(true);
        }
        // Preloads the next page one width to the right of the new current page so it is already
        // in place for the following move.
        if (_curArea != _lastArea)
        {
            _tempPos = _areas[_curArea].transform.position;
            _tempPos.x += _moveDistance;
            _areas[(_curArea + 1)].transform.position = _tempPos;
            _areas[(_curArea + 1)].transform.parent = _areaParentObj.transform;
            _areas[(_curArea + 1)].SetActive(true);
        }
        // Pages three behind are deactivated and parked under _readyParentObj; arriving at area 3
        // parks area 0 and leaves areas 1 to 4 active.
        if (_curArea >= 3)
        {
            _areas[(_curArea - 3)].SetActive(false);
            _areas[(_curArea - 3)].transform.parent = _readyParentObj.transform;
        }
        // The parent moves one width left so the new current page slides into the spot the old one
        // held.
        this._targetPos.x -= _moveDistance;
        SoundManager._instance.PlaySFX(E.SFXTYPE.SM_PAGE);
        this._areas[this._curArea].SendMessage("DrawPathWithAnimation");
        // The tween lasts 0.8 s and passes completeCallback as its completion handler; the
        // parameterless overload passes CompleteItween, which lowers the touch blockers.
        iTween.MoveTo(_areaParentObj, iTween.Hash(new object[]
        {
            "position",
            this._targetPos,
            "time",
            0.8f,
            "oncomplete",
            completeCallback,
            "oncompletetarget",
            base.gameObject,
            "easetype",
            iTween.EaseType.easeOutQuart
        }));
    }

    public void MoveToNext()
    {
        MoveToNext(CompleteItween);
    }
    /// <summary>
    /// Mirror of MoveToNext one page left. Going back never raises the unlock popup, only the lock
    /// overlay for areas above _openArea, and it always clears the coming-soon marker.
    /// </summary>
    public void MoveToPrev(Action completeCallback)
    {
        this._areaTouchBlockObj.SetActive(true);
        this._nextAreaButtonImage.gameObject.SetActive(true);
        this._comingSoonObj.SetActive(false);
        this._curArea--;
        if (this._curArea > this._openArea)
        {
            this._areaLockObj.SetActive(true);
        }
        else
        {
            this._areaLockObj.SetActive(false);
        }
        if (this._curArea == 0)
        {
            this._prevAreaButtonImage.gameObject.SetActive(false);
        }
        if (this._curArea != 0)
        {
            this._tempPos = this._areas[this._curArea].transform.position;
            this._tempPos.x -= _moveDistance;
            this._areas[(this._curArea - 1)].transform.position = this._tempPos;
            this._areas[(this._curArea - 1)].transform.parent = this._areaParentObj.transform;
            this._areas[(this._curArea - 1)].SetActive(true);
        }
        // Parks the page three ahead; with _lastArea 5, arriving at area 2 parks area 5.
        if (this._curArea <= this._lastArea - 3)
        {
            this._areas[(this._curArea + 3)].SetActive(false);
            this._areas[(this._curArea + 3)].transform.parent = this._readyParentObj.transform;
        }
        this._targetPos.x += _moveDistance;
        SoundManager._instance.PlaySFX(E.SFXTYPE.SM_PAGE);
        this._areas[this._curArea].SendMessage("DrawPathWithAnimation");
        iTween.MoveTo(_areaParentObj, iTween.Hash(new object[]
        {
            "position",
            this._targetPos,
            "time",
            0.8f,
            "oncomplete",
            completeCallback,
            "oncompletetarget",
            base.gameObject,
            "easetype",
            iTween.EaseType.easeOutQuart
        }));
    }
    
    public void MoveToPrev()
    {
        MoveToPrev(CompleteItween);
    }

    /// <summary>
    /// Also lowers the all-touch blocker that MoveToNext raised for the unlock popup once the slide
    /// ends.
    /// </summary>
    private void CompleteItween()
    {
        this._areaTouchBlockObj.SetActive(false);
        this._allTouchBlockObj.SetActive(false);
    }

    // 스테이지셀렉트 씬이 중간에 튕겼을 경우 사용.
    private void AreaInit(int areaId)
    {
        List<Area> aLst = new List<Area>();

        // get Areas and convert to GameObject
        _readyParentObj.GetComponentsInChildren<Area>(true, aLst);
        _areas = aLst.ConvertAll<GameObject>((Area a) => a.gameObject).ToArray();

        // SetAreaGroup in StageUtility
        StageUtility.SetAreaGroupData(_readyParentObj.GetComponent<AreaGroup>());

        this._curArea = areaId;
        this._lastArea = DataIOUtil.GetLastArea();
        this._openArea = DataIOUtil.GetOpenArea();

        // Positioned before reparenting; setting transform.parent keeps the world position, so the
        // page stays at the origin under _areaParentObj.
        this._areas[this._curArea].transform.position = Vector3.zero;
        this._areas[this._curArea].transform.parent = this._areaParentObj.transform;
        this._areas[this._curArea].SetActive(true);
        this._areas[this._curArea].SendMessage("DrawPathWithAnimation");
        if (this._curArea != 0)
        {
            this._tempPos = this._areas[this._curArea].transform.position;
            this._tempPos.x -= _moveDistance;
            this._areas[this._curArea - 1].transform.position = this._tempPos;
            this._areas[this._curArea - 1].transform.parent = this._areaParentObj.transform;
            this._areas[this._curArea - 1].SetActive(true);
        }
        else
        {
            this._prevAreaButtonImage.gameObject.SetActive(false);
        }
        if (this._curArea != this._lastArea)
        {
            this._tempPos = this._areas[this._curArea].transform.position;
            this._tempPos.x += _moveDistance;
            this._areas[(this._curArea + 1)].transform.position = this._tempPos;
            this._areas[(this._curArea + 1)].transform.parent = this._areaParentObj.transform;
            this._areas[(this._curArea + 1)].SetActive(true);
        } else
        {
            this._nextAreaButtonImage.gameObject.SetActive(false);
        }
    }

    private void AreaInit()
    {
        // Starts from the saved current area.
        this.AreaInit(DataIOUtil.GetCurArea());
    }

    /// <summary>
    /// Any popup except MEDAL_REWARD is refused while the block flag is set. Opening over a shown
    /// popup moves the current one into _tempPopupType; there is one slot, so a third popup
    /// replaces what the slot held.
    /// </summary>
    public void OpenPopup(E.POPUP_TYPE _type)
    {
        if (_isBlockBackKey && _type != E.POPUP_TYPE.MEDAL_REWARD) return;

        if (_isShowPopup)
        {
            _tempPopupType = _curPopupType;
        }

        _isShowPopup = true;

        switch (_type) {
            case E.POPUP_TYPE.COSTUME:
                _curPopupType = E.POPUP_TYPE.COSTUME;
                StoreManager._instance.Show();
                break;
            case E.POPUP_TYPE.INFO:
                _curPopupType = E.POPUP_TYPE.INFO;
                // INFO, CREDIT and OPEN_LOCK raise the block flag, so Escape is ignored while they
                // are open and ClosePopup refuses them until the flag is cleared; CoOpenLockArea
                // clears it for OPEN_LOCK.
                _isBlockBackKey = true;
                ConfigPopup.instance.Show();
                break;
            case E.POPUP_TYPE.FUNCTIONAL_COSTUME:
                _curPopupType = E.POPUP_TYPE.FUNCTIONAL_COSTUME;
                StoreManager._instance.ShowFunctionalWindow();
            break;
            case E.POPUP_TYPE.FUNCTIONAL_COSTUME_PURCHASED:
                _curPopupType = E.POPUP_TYPE.FUNCTIONAL_COSTUME_PURCHASED;
                StoreManager._instance.ShowFunctionalCostumePurchasedWindow(-1);
                break;
            case E.POPUP_TYPE.CREDIT:
                _curPopupType = E.POPUP_TYPE.CREDIT;
                _isBlockBackKey = true;
                ConfigPopup.instance.ShowCredit();
                break;
            case E.POPUP_TYPE.EXIT:
                _curPopupType = E.POPUP_TYPE.EXIT;
                _exitPopupObj.SetActive(true);

                // Stops scaled time, which also pauses WaitForSeconds coroutines; closing the exit
                // or no-ad popup sets it back to 1.
                Time.timeScale = 0;

                break;
            case E.POPUP_TYPE.NO_AD_CHECK:
                _curPopupType = E.POPUP_TYPE.NO_AD_CHECK;
                _noAdPopupObj.SetActive(true);

                Time.timeScale = 0;

                break;
            case E.POPUP_TYPE.STAGEMODE_READY:
                _curPopupType = E.POPUP_TYPE.STAGEMODE_READY;
                _readyPopupObj.SetActive(true);
                break;
            case E.POPUP_TYPE.STAGEMODE_NEEDBALL:
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_CANT);

                _curPopupType = E.POPUP_TYPE.STAGEMODE_NEEDBALL;
                _needBallPopupObj.SetActive(true);
                break;
            case E.POPUP_TYPE.OPEN_LOCK:
                _curPopupType = E.POPUP_TYPE.OPEN_LOCK;
                _openLockPopupObj.SetActive(true);
                _isBlockBackKey = true;
                break;
            case E.POPUP_TYPE.MEDAL_REWARD:
                _curPopupType = E.POPUP_TYPE.MEDAL_REWARD;
                _medalRewardPopupObj.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Closes the popup on top and then restores the remembered one beneath it. With COSTUME open
    /// and FUNCTIONAL_COSTUME opened over it, the first close hides the functional window and makes
    /// COSTUME current again; the second close sets _isShowPopup to false and hides the store.
    /// </summary>
    public void ClosePopup()
    {
        if(_isBlockBackKey && _curPopupType != E.POPUP_TYPE.MEDAL_REWARD) return;

        // _isShowPopup stays true only while a lower popup is remembered.
        if (_tempPopupType == E.POPUP_TYPE.NULL)
        {
            _isShowPopup = false;
        }

        switch (_curPopupType) {
            case E.POPUP_TYPE.COSTUME:
                StoreManager._instance.Hide();
                break;
            case E.POPUP_TYPE.INFO:
                _isBlockBackKey = true;
                ConfigPopup.instance.Hide();
                break;
            case E.POPUP_TYPE.FUNCTIONAL_COSTUME:
                StoreManager._instance.HideFunctionalWindow();
                break;
            case E.POPUP_TYPE.FUNCTIONAL_COSTUME_PURCHASED:
                StoreManager._instance.HideFunctionalCostumePurchasedWindow();
                break;
            case E.POPUP_TYPE.CREDIT:
                _isBlockBackKey = true;
                ConfigPopup.instance.HideCredit();
                break;
            case E.POPUP_TYPE.EXIT:
                _exitPopupObj.SetActive(false);

                Time.timeScale = 1;

                break;
            case E.POPUP_TYPE.NO_AD_CHECK:
                _noAdPopupObj.SetActive(false);
                
                Time.timeScale = 1;
                
                break;
            case E.POPUP_TYPE.STAGEMODE_READY:
                _readyPopupObj.SetActive(false);
                break;
            case E.POPUP_TYPE.STAGEMODE_NEEDBALL:
                _needBallPopupObj.SetActive(false);
                break;
            case E.POPUP_TYPE.OPEN_LOCK:
                _openLockPopupObj.SetActive(false);
                break;
            case E.POPUP_TYPE.MEDAL_REWARD:
                SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

                _medalRewardPopupObj.SetActive(false);
                break;
        }

        if (_isShowPopup)
        {
            _curPopupType = _tempPopupType;
            _tempPopupType = E.POPUP_TYPE.NULL;
        }
    }

    /// <summary>
    /// Formats _rewardValueForShare into the share message; before any medal reward it holds an
    /// empty string.
    /// </summary>
    public void ShareRewardCostume()
    {
        SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

        string subject = "Lonely One";
        string message = string.Format("I got {0} in #LonelyOne http://share.example/reward", _rewardValueForShare);

        ShareManager.ShowNativeSharePopupWithImage(subject, message);
    }

    /// <summary>
    /// The medal count selects one tier, each 30 medals wide up to 210 and 35 wide after that, and
    /// each tier names one costume. If that costume is already owned, the method returns; otherwise
    /// it grants it and shows the reward popup. For example, 95 medals falls in the under-120 tier
    /// and checks BEIJINGOPERAWOMAN only. Counts under 30 or above 300 do nothing.
    /// </summary>
    public void MedalRewardCheck()
    {
        int _haveMedal = DataIOUtil.GetMedal();

        bool _isDecidedReward = false;
        int _rewardCostumeID = 0;

        if(_haveMedal < 30) {
            return;
        }

        // Only the costume for the tier the count falls in is looked up; lower tiers are not
        // revisited.
        int[] _ownedCostumes = DataIOUtil.GetOwnedCostumeIds();

        if(_haveMedal < 60) { // KUNGFU

            for(int i = 0 ; i < _ownedCostumes.Length ; ++i)
            {
                if(_ownedCostumes[i] == KUNGFU_COSTUME_ID)
                {
                    return;
                }
            }

            _rewardCostumeID = KUNGFU_COSTUME_ID;
            _isDecidedReward = true;
        }
        else if(_haveMedal < 90) { // SAMURAI

            for(int i = 0 ; i < _ownedCostumes.Length ; ++i)
            {
                if(_ownedCostumes[i] == SAMURAI_COSTUME_ID)
                {
                    return;
                }
            }

            _rewardCostumeID = SAMURAI_COSTUME_ID;
            _isDecidedReward = true;
        }
        else if(_haveMedal < 120) { // BEIJINGOPERAWOMAN

            for(int i = 0 ; i < _ownedCostumes.Length ; ++i)
            {
                if(_ownedCostumes[i] == BEIJINGOPERAWOMAN_COSTUME_ID)
                {
                    return;
                }
            }

            _rewardCostumeID = BEIJINGOPERAWOMAN_COSTUME_ID;
            _isDecidedReward = true;
        }
        else if(_haveMedal < 150) { // MARSALIEN

            for(int i = 0 ; i < _ownedCostumes.Length ; ++i)
            {
                if(_ownedCostumes[i] == MARSALIEN_COSTUME_ID)
                {
                    return;
                }
            }

            _rewardCostumeID = MARSALIEN_COSTUME_ID;
            _isDecidedReward = true;
        }
        else if(_haveMedal < 180) { // ALICE

            for(int i = 0 ; i < _ownedCostumes.Length ; ++i)
            {
                if(_ownedCostumes[i] == ALICE_COSTUME_ID)
                {
                    return;
                }
            }

            _rewardCostumeID = ALICE_COSTUME_ID;
            _isDecidedReward = true;
        }
        else if(_haveMedal < 210) { // SKULLPRINCESS

            for(int i = 0 ; i < _ownedCostumes.Length ; ++i)
            {
                if(_ownedCostumes[i] == SKULLPRINCESS_COSTUME_ID)
                {
                    return;
                }
            }

            _rewardCostumeID = SKULLPRINCESS_COSTUME_ID;
            _isDecidedReward = true;
        }
        else if(_haveMedal < 245) { // ORANGEGIRL

            for(int i = 0 ; i < _ownedCostumes.Length ; ++i)
            {
                if(_ownedCostumes[i] == ORANGEGIRL_COSTUME_ID)
                {
                    return;
                }
            }

            _rewardCostumeID = ORANGEGIRL_COSTUME_ID;
            _isDecidedReward = true;
        }
        else if(_haveMedal < 280) { // LOVELYGIRL

            for(int i = 0 ; i < _ownedCostumes.Length ; ++i)
            {
                if(_ownedCostumes[i] == LOVELYGIRL_COSTUME_ID)
                {
                    return;
                }
            }

            _rewardCostumeID = LOVELYGIRL_COSTUME_ID;
            _isDecidedReward = true;
        }
        else if(_haveMedal < 301) { // SPARTANGIRL

            for(int i = 0 ; i < _ownedCostumes.Length ; ++i)
            {
                if(_ownedCostumes[i] == SPARTANGIRL_COSTUME_ID)
                {
                    return;
                }
            }

            _rewardCostumeID = SPARTANGIRL_COSTUME_ID;
            _isDecidedReward = true;
        }

        // Fills the popup title and thumbnail, grants the costume through StoreManager, keeps the
        // name for sharing, and opens MEDAL_REWARD, which passes even when the block flag is set.
        if(_isDecidedReward) {
            _medalRewardTitleText.text = DataIOUtil.GetCostumeName(_rewardCostumeID);
            _medalRewardPopupCostumeImage.sprite = DontDestroyManager.instance._imageContainerManager._costumeTumbSprites[_rewardCostumeID];

            StoreManager._instance.RestoreCostume(_rewardCostumeID);

            _rewardValueForShare = DataIOUtil.GetCostumeName(_rewardCostumeID);
            OpenPopup(E.POPUP_TYPE.MEDAL_REWARD);
        }
    }

    /// <summary>
    /// Shows how many medals remain until the next tier threshold, along with that tier's reward
    /// sprite. With 47 medals the text gets 60 - 47 = 13 and sprite index 1. Counts below 1 or at
    /// least 280 return early without activating _medalRewardObj.
    /// </summary>
    private void MedalRewardInit()
    {
        int _haveMedal = DataIOUtil.GetMedal();

        string _firstString = MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.STAGESELECT_NEEDMEDAL_CONTENT_1);
        string _secondString = MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.STAGESELECT_NEEDMEDAL_CONTENT_2);

        if(_haveMedal < 1 || _haveMedal >= 280) {
            //hide
            return;
        }
        else if(_haveMedal < 30) {
            _needMedalText.text = string.Format(_firstString, 30 - _haveMedal);
            _needMedalText2.text = string.Format(_secondString, 30 - _haveMedal);
            _medalRewardImage.sprite = _medalRewardSprites[0];
        }
        else if(_haveMedal < 60) {
            _needMedalText.text = string.Format(_firstString, 60 - _haveMedal);
            _needMedalText2.text = string.Format(_secondString, 60 - _haveMedal);
            _medalRewardImage.sprite = _medalRewardSprites[1];
        }
        else if(_haveMedal < 90) {
            _needMedalText.text = string.Format(_firstString, 90 - _haveMedal);
            _needMedalText2.text = string.Format(_secondString, 90 - _haveMedal);
            _medalRewardImage.sprite = _medalRewardSprites[2];
        }
        else if(_haveMedal < 120) {
            _needMedalText.text = string.Format(_firstString, 120 - _haveMedal);
            _needMedalText2.text = string.Format(_secondString, 120 - _haveMedal);
            _medalRewardImage.sprite = _medalRewardSprites[3];
        }
        else if(_haveMedal < 150) {
            _needMedalText.text = string.Format(_firstString, 150 - _haveMedal);
            _needMedalText2.text = string.Format(_secondString, 150 - _haveMedal);
            _medalRewardImage.sprite = _medalRewardSprites[4];
        }
        else if(_haveMedal < 180) {
            _needMedalText.text = string.Format(_firstString, 180 - _haveMedal);
            _needMedalText2.text = string.Format(_secondString, 180 - _haveMedal);
            _medalRewardImage.sprite = _medalRewardSprites[5];
        }
        else if(_haveMedal < 210) {
            _needMedalText.text = string.Format(_firstString, 210 - _haveMedal);
            _needMedalText2.text = string.Format(_secondString, 210 - _haveMedal);
            _medalRewardImage.sprite = _medalRewardSprites[6];
        }
        else if(_haveMedal < 245) {
            _needMedalText.text = string.Format(_firstString, 245 - _haveMedal);
            _needMedalText2.text = string.Format(_secondString, 245 - _haveMedal);
            _medalRewardImage.sprite = _medalRewardSprites[7];
        }
        else if(_haveMedal < 280) {
            _needMedalText.text = string.Format(_firstString, 280 - _haveMedal);
            _needMedalText2.text = string.Format(_secondString, 280 - _haveMedal);
            _medalRewardImage.sprite = _medalRewardSprites[8];
        }

        _medalRewardObj.SetActive(true);
    }
    
    /// <summary>
    /// Blocks input, saves the ready stage as the current stage, deducts its ball cost and saves
    /// it, animates the counter, then plays the pin and entry animations and changes the scene.
    /// </summary>
    private IEnumerator CoStartStage()
    {
        _isBlockBackKey = true;
        SetAllTouchBlock(true);

        // Read before CURSTAGE is overwritten below, because the pin animation needs the stage the
        // player was on.
        int _curStage = DataIOUtil.GetCurStage();
        int _readyStage = StageSelectManager._instance._readyStage;

        // 임시적으로 할당 - CurStage : readyStage , ball : CurBall - curStage's Costbybytes
        DataIOUtil.SetStageModeData(E.STAGEMODE_SAVE_DATA_TYPE.CURSTAGE, StageSelectManager._instance._readyStage);

        int _curBall = DataIOUtil.GetBall();
        _curBall -= DataIOUtil.GetCurStageBall(StageSelectManager._instance._readyStage);
        DataIOUtil.SetStageModeData(E.STAGEMODE_SAVE_DATA_TYPE.BALL, _curBall);

        SoundManager._instance.PlaySFX(E.SFXTYPE.SM_BALLSET);
        _ballCountAnimator.Play("UI_Ball_Bounce", -1, 0);
        // Rich text shows the count followed by a grey "/max".
        _ballText.text = string.Format("{0}{1}{2}", _curBall, "<color=#7E8C8DFF>/", DataIOUtil.GetMaxBall() + "</color>");
        
        yield return new WaitForSeconds(0.7f);

        PlayerPrefs.SetString("STAGE_MODE", "TRUE");
        PlayerPrefs.SetInt("FIRST_PLAY_LOADING_SCREEN", 0);
        PlayerPrefs.SetString("STAGEMODE_GO_RESULT", "FALSE");

        // When both stages are in the same area, the old stage's pin is pulled before the ready
        // stage's pin is driven.
        bool _isSameArea = (DataIOUtil.GetCurArea(_curStage) == DataIOUtil.GetCurArea(_readyStage));

        // current stage 
        StagePointSpot _curStageView = StageUtility.GetCurStagePointSpot(_curStage);
        // ready stage
        StagePointSpot _readyStageView = StageUtility.GetCurStagePointSpot(_readyStage);

        if(_curStage != _readyStage) { // 현재 스테이지와 레디 스테이지가 다를 때 - 예전에는 같으면 다른 애니메이션 실행했지만 gamespot version에서 없앰

            // 현재 스테이지와 레디 스테이지가 다를 때이고 현재 스테이지쪽이 현재 열려있는 에어리어면
            if(_isSameArea) {
                _curStageView.PullLocationPin();
                yield return new WaitForSeconds(0.55f); // 위치 핀 이동 애니 기다림
            }

            // 레디 스테이지는 무조건 재생
            _readyStageView.DriveLocationPin();
            yield return new WaitForSeconds(0.55f); // 레디 스테이지의 위치핀 이동 애니 기다림시
        }

        // 같을 때와 다를 때 모두 입장 재생.
        _readyStageView.EnterStage();

        yield return new WaitForSeconds(0.55f); // 레디 스테이지로 입장 후 씬 전환전 기다림
        ChangeScene("Game");
    }

    public void SetAreaTouchBlock(bool _b)
    {
        _areaTouchBlockObj.SetActive(_b);
    }

    public void SetAllTouchBlock(bool _b)
    {
        _allTouchBlockObj.SetActive(_b);
    }
    
    /// <summary>
    /// Waits one frame, then saves the current area as open and advances the saved current stage by
    /// one. _openArea is refreshed so later slides treat the area as unlocked. The unlock, lock and
    /// fog sounds are timed 0.8 s and 0.3 s apart with a further 1.2 s wait, after which balls are
    /// refilled to the maximum and saved, and the area's pin is unlocked.
    /// </summary>
    private IEnumerator CoOpenLockArea()
    {
        yield return null;
        _openAreaButtonAnimator.gameObject.SetActive(false);

        DataIOUtil.SetStageModeData(E.STAGEMODE_SAVE_DATA_TYPE.OPEN_AREA, _curArea);

        DataIOUtil.SetStageModeData(E.STAGEMODE_SAVE_DATA_TYPE.CURSTAGE, DataIOUtil.GetCurStage() + 1);
        
        _openArea = DataIOUtil.GetOpenArea();

        _openLockAnimator.Play("UI_Area_Unlock", -1, 0);
        yield return new WaitForSeconds(0.8f);

        SoundManager._instance.PlaySFX(E.SFXTYPE.LOCK_OPEN);

        yield return new WaitForSeconds(0.3f);

        SoundManager._instance.PlaySFX(E.SFXTYPE.FOG_OPEN);

        yield return new WaitForSeconds(1.2f);
        
        _ballCountAnimator.Play("UI_Ball_Bounce", -1, 0);

        int _maxBall = DataIOUtil.GetMaxBall();
        DataIOUtil.SetStageModeData(E.STAGEMODE_SAVE_DATA_TYPE.BALL, _maxBall);
        _ballText.text = string.Format("{0}{1}{2}", _maxBall, "<color=#7E8C8DFF>/", _maxBall + "</color>");
        
        _ballMaxUpParticleObj.SetActive(true);

        SoundManager._instance.PlaySFX(E.SFXTYPE.LIFE_UP);

        yield return new WaitForSeconds(0.5f);

        AreaGroupManager._instance.UnlockAreaWithLocationPin();

        yield return new WaitForSeconds(0.5f);
        
        // Cleared before ClosePopup, which would otherwise refuse to close OPEN_LOCK because
        // opening it set the flag.
        _isBlockBackKey = false;
        ClosePopup();
    }

    /// <summary>
    /// Twinkles when the NEW_COSTUME flag is "TRUE" or when the play count equals exactly 2;
    /// otherwise the button plays its idle animation.
    /// </summary>
    private void CostumeButtonInit()
    {
        if(PlayerPrefs.GetString("NEW_COSTUME", "FALSE").Equals("TRUE"))
        {
            _costumeButtonAnimator.Play("CostumeButtonTwinkle", -1, 0);
        } else if(PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) == 2)
        {
            _costumeButtonAnimator.Play("CostumeButtonTwinkle", -1, 0);
        }
        else
        {
            _costumeButtonAnimator.Play("CostumeButtonIdle", -1, 0);
        }
    }

    private void MedalInit() {
        _medalText.text = DataIOUtil.GetMedal().ToString();
    }
    
    private void CoinInit() {
        _coinText.text = DataIOUtil.GetCoin().ToString();
    }

    private void BallInit() {
        // Shows the current count with the maximum in grey through rich-text color tags.
        _ballText.text = string.Format("{0}{1}{2}", DataIOUtil.GetBall(), "<color=#7E8C8DFF>/", DataIOUtil.GetMaxBall()) + "</color>";
    }

    /// <summary>
    /// Shows the ad-ball button only when the ad cooldown is off and balls are below the maximum;
    /// it never hides the button here.
    /// </summary>
    private void BallAdInit()
    {
        int _ball = DataIOUtil.GetBall();
        int _maxBall = DataIOUtil.GetMaxBall();

        if (!StageBallAdManager._instance._isAdCooltime && _ball < _maxBall)
        {
            _adBallObj.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the loading screen and waits one second of scaled time, which stalls while timeScale
    /// is 0. It then stores the target name under LOADING_SCENE_NAME and loads the Loading scene
    /// rather than the target.
    /// </summary>
    public IEnumerator CoChangeScene(string _sceneName)
    {
        _loadingScreenObj.SetActive(true);

        yield return new WaitForSeconds(1.0f);

        PlayerPrefs.SetString("LOADING_SCENE_NAME", _sceneName);
        Application.LoadLevel("Loading");
    }

    public void ChangeScene(string _sceneName) {
        StartCoroutine(CoChangeScene(_sceneName));
    }

    private void ExitGame()
    {
        // Sound pause handling is called directly before quitting.
        SoundManager._instance.OnApplicationPause(true);
        Application.Quit();
    }

    /// <summary>
    /// Adds the ad reward, clamps it to the maximum, saves it at once and then animates the counter
    /// from the old value. With 3 balls, a reward of 5 and a maximum of 6, the sum 8 is clamped to
    /// 6 and the counter counts 3 to 6. Analytics gets the pre-reward count.
    /// </summary>
    public void GetBallByAd()
    {
        int _ball = DataIOUtil.GetBall();
        int _maxBall = DataIOUtil.GetMaxBall();
        int _adBallValue = DataIOUtil.GetAdBallValue();

        int _originBall = _ball;
        OPAnalytics.AdShowBall(_ball, DataIOUtil.GetOpenArea());
        
        _ball = _ball + _adBallValue;
        if (_ball > _maxBall)
        {
            _ball = _maxBall;
        }

        DataIOUtil.SetStageModeData(E.STAGEMODE_SAVE_DATA_TYPE.BALL, _ball);

        StartCoroutine(CoBallIncreasePerformance(_originBall, _ball, _maxBall));
    }

    /// <summary>
    /// Counts up by one per frame while all touch is blocked; if the end value isn't above the
    /// start, it only resets the animator and lifts the block.
    /// </summary>
    private IEnumerator CoBallIncreasePerformance(int _adStartBall, int _endBall, int _maxBall)
    {
        _allTouchBlockObj.SetActive(true);

        _ballCountAnimator.Play("UI_Ball_Charge", -1, 0);
        SoundManager._instance.PlaySFX(E.SFXTYPE.BALL_CHARGE);

        while (_adStartBall < _endBall)
        {
            _adStartBall++;
            _ballText.text = string.Format("{0}{1}{2}", _adStartBall, "<color=#7E8C8DFF>/", _maxBall + "</color>");
            
            yield return null;
        }

        _ballCountAnimator.Play("Empty", -1, 0);

        _allTouchBlockObj.SetActive(false);
    }
    
    /// <summary>
    /// Plays TitleOff, waits one second, then destroys the title object; _titleScreenAnimator
    /// refers to a destroyed object afterwards.
    /// </summary>
    private IEnumerator CoTitleScreenOff()
    {
        _titleScreenAnimator.Play("TitleOff", -1, 0);
        yield return new WaitForSeconds(1.0f);
        Destroy(_titleScreenAnimator.gameObject);
    }
}

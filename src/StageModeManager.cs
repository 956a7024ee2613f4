/*
 * Runs one stage-mode round. It builds one field prefab per stage field in a row 20 units apart,
 * places the ball and player at the first field's start, and applies that field's wind. When a
 * field is cleared, the field row slides 20 units left and the ball, trajectory points and wind
 * are reset for the next field, until the last field ends in CoFinish(true). Each miss spends a
 * ball, and with none left CoFinish(false) runs, offering the ad popup once before recording the
 * failure. _curField indexes _fields, _winds and _goalInfos together, so those arrays must stay
 * aligned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;
using System.Xml.Schema;

public class StageModeManager : MonoBehaviour
{
    /// <summary>
    /// Folder joined with "Field_" and a field id, so id 3 loads
    /// "Prefabs/Fields/ellania_new/Field_3".
    /// </summary>
    private const string _prefabPath = "Prefabs/Fields/ellania_new/";
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside this object's lifetime.
    /// </summary>
    public static StageModeManager _instance;
    public StageManager _stageManager;
    public BallManager _ballManager;
    public PlayerManager _playerManager;
    public UIManager _uiManager;
    public Snapshot _snapshot;
    public GameObject _playerObj;
    /// <summary>
    /// One goal marker per field, indexed like _fields; it must hold at least _fields.Length
    /// entries.
    /// </summary>
    public GoalInfo[] _goalInfos;
    public RectTransform _goalBarRectTr;
    public GameObject _costumeRewardObj, _coinRewardObj;
    public Text _rewardTitleText, _coinRewardText;
    public Image _costumeRewardImage;
    /// <summary>
    /// _curField reaches _fields.Length once the last field is cleared; _curBall is the balls left,
    /// reduced by one on each miss.
    /// </summary>
    [HideInInspector]
    public int _curField = 0, _curBall = 0;
    [HideInInspector]
    public int[] _fields;
    /// <summary>
    /// Written by CoFinish and read by SaveStageInfo.
    /// </summary>
    [HideInInspector]
    public bool _isSuccess = false;
    /// <summary>
    /// Per-field wind grades, each raised by one in CoInitStageModeField before SetWind uses it as
    /// a case value.
    /// </summary>
    private int[] _winds;
    private float _startX, _endX;
    /// <summary>
    /// Set the first time a failure opens the ad popup; it blocks a second offer and also blocks
    /// the medal in GetMedalCheck.
    /// </summary>
    private bool _isAdGodAppear = false;
    private Vector3 _tempPos = Vector3.zero;
    [HideInInspector]
    public Vector3 _startPos = Vector3.zero;
    /// <summary>
    /// White at full and zero alpha; the invisible one hides the player while fields slide.
    /// </summary>
    private Color _visibleColor = new Color(1f, 1f, 1f, 1f), _invisibleColor = new Color(1f, 1f, 1f, 0f);
    [HideInInspector]
    public int _adGodBallValue = 5;
    /// <summary>
    /// Restored on the ball at every new field, undoing whatever the last shot left.
    /// </summary>
    private float _gravityScale = 0.99f;
    /// <summary>
    /// Coin amount or costume name granted by StageModeRewardCheck; stays empty when nothing is
    /// granted.
    /// </summary>
    [HideInInspector]
    public string _rewardValue = string.Empty;
    private UnityEngine.Object _fieldPrefab;
    private GameObject _fieldGameObject;

    void Awake() { _instance = this; }

    /// <summary>
    /// Must finish before play starts, because only its last steps enable putting, after a 2 second
    /// start animation.
    /// </summary>
    public IEnumerator CoInitStageModeField()
    {
        _fields = DataIOUtil.GetCurFields();
        // A stored wind grade matching no SetWind case after the shift leaves the previous wind
        // settings untouched.
        _winds = DataIOUtil.GetCurStageWinds();
        _curBall = DataIOUtil.GetCurStageBall();

        // 골 정보
        InitGoal();

        // 바람 정보
        for (int i = 0; i < _winds.Length; i++)
            _winds[i]++;

        // 필드 만들기
        for (int i = 0; i < _fields.Length; i++)
        {
            // Field i sits at local x = i * 20, so three fields lie at 0, 20 and 40, matching the
            // 20-unit slide in CoNextField.
            _fieldPrefab = Resources.Load(string.Format("{0}Field_{1}", _prefabPath, _fields[i]));
            _fieldGameObject = Instantiate(_fieldPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            // Parenting to the field container lets one tween move every field at once.
            _fieldGameObject.transform.parent = _stageManager._fieldObj.transform;
            _fieldGameObject.transform.localPosition = new Vector3(i * 20, 0);
            _fieldGameObject.SetActive(true);
        }

        // 폭포 체크
        if (GLManager.fieldDataTableList[_fields[0]]["field_waterfall"].ToString().Equals("1"))
            SoundManager._instance.SetWaterfallSound(true);
        else
            SoundManager._instance.SetWaterfallSound(false);

        // 시작 지점 init
        _tempPos = GroundInfoManager._instance.GetStartPos(_fields[0]);
        // The player stands one unit further on z than the ball, and the stored start is 0.5
        // higher; start (2,1,0) gives player (2,1,1) and _startPos (2,1.5,0).
        _ballManager.transform.parent.position = _tempPos;
        _tempPos.z++;
        _playerObj.transform.position = _tempPos;
        _tempPos.z--;
        _tempPos.y += 0.5f;
        _startPos = _tempPos;

        TrajectoryManager._instance.SetPointGroup();

        // Wind is applied for the first field only; later fields get theirs in CoNextField.
        SetWind(_winds[0]);

        _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.START);
        yield return new WaitForSeconds(2f);
        _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.IDLE);
        GameManager._instance._isCanPutting = true;
        GameManager._isFirstStart = false;
    }
    /// <summary>
    /// Wind is switched off before the transition so it cannot push the ball while fields change.
    /// </summary>
    public void NextField() 
    {
        _stageManager._windCollider.enabled = false;
        _stageManager._isWindy = false;
        StartCoroutine(CoNextField());
    }
    private IEnumerator CoNextField()
    {
        // A perfect clear waits a fixed 2.5 seconds; any other clear waits the stage manager's
        // delay.
        _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.WIN);
        if (_stageManager._isPerfect) yield return new WaitForSeconds(2.5f);
        else yield return new WaitForSeconds(_stageManager._nextStageDelay);
        
        // The increment must come before SetGoal, which finishes the marker at _curField - 1.
        _curField++;
        SetGoal();

        // After the last field nothing is reset or moved; the round ends as a success.
        if (_curField == _fields.Length)
        {
            StartCoroutine(CoFinish(true));
            yield break;
        }

        // Both point groups are hidden and reset; the loop indexes _pointGroup2 with
        // _pointGroup1's length.
        for (int i = 0; i < TrajectoryManager._instance._pointGroup1.Length; i++)
        {
            TrajectoryManager._instance._pointGroup1[i]._pointSprite.color = Color.white;
            TrajectoryManager._instance._pointGroup1[i].gameObject.SetActive(false);
            TrajectoryManager._instance._pointGroup1[i].gameObject.transform.position = Vector3.zero;
            TrajectoryManager._instance._pointGroup2[i]._pointSprite.color = Color.white;
            TrajectoryManager._instance._pointGroup2[i].gameObject.SetActive(false);
            TrajectoryManager._instance._pointGroup2[i].gameObject.transform.position = Vector3.zero;
        }

        // 폭포 체크
        if (GLManager.fieldDataTableList[_fields[_curField]]["field_waterfall"].ToString().Equals("1"))
            SoundManager._instance.SetWaterfallSound(true);
        else
            SoundManager._instance.SetWaterfallSound(false);

        _endX = _startX - 20;
        _startX = _endX;

        // Camera following stops and the player is hidden during the slide; SetPlayerVisible shows
        // the player again afterwards.
        _stageManager._cameraMovementManager._isCameraMove = false;
        _stageManager._playerMaterial.color = _invisibleColor;
        _stageManager.StartCoroutine(_stageManager.CoCloudMove());

        // Sliding the container 20 units left brings the next field to where the previous one
        // stood; after the first clear a container at x 0 ends at x -20.
        Vector3 _targetPos = _stageManager._fieldObj.transform.position;
        _targetPos.x -= 20f;

        iTween.MoveTo(_stageManager._fieldObj, iTween.Hash("position", _targetPos, "time", 1.5f, "easetype", iTween.EaseType.easeOutQuart));
        // Waits past the 1.5 second tween before reading the new field's start position.
        yield return new WaitForSeconds(1.6f);

        // Same offsets as the first field: the player is one unit further on z, and the ball is
        // back at the start z and 0.5 higher.
        _startPos = GroundInfoManager._instance.GetStartPos(_fields[_curField]);
        _startPos.z++;
        _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.IDLE);
        _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.MOVE);
        yield return new WaitForSeconds(0.1f);

        _playerObj.transform.position = _startPos;
        _stageManager.SetPlayerVisible(true);
        _startPos.z--;
        _startPos.y += 0.5f;
        _ballManager.transform.position = _startPos;
        // Clears the colour, spin, speed, gravity and collider state left by the previous shot so
        // the ball rests at the start.
        _ballManager._ballSpriteRenderer.color = Color.white;
        _ballManager._ballRigidbody.velocity = Vector2.zero;
        _ballManager._ballRigidbody.angularVelocity = 0f;
        _ballManager._ballRigidbody.gravityScale = _gravityScale;
        _ballManager._ballCollider.enabled = true;

        // Wind, then trajectory points, then putting, in the same order as the first field.
        SetWind(_winds[_curField]);
        TrajectoryManager._instance.SetPointGroup();
        GameManager._instance._isCanPutting = true;
        yield return new WaitForSeconds(1f);
        _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.IDLE);
    }
    /// <summary>
    /// The one-frame wait and the _isIgnoreDie flag let only the first call per miss continue;
    /// later calls return at once until something resets the flag.
    /// </summary>
    public IEnumerator CoGameOverCheck(float _delay)
    {
        yield return null;
        if (GameManager._instance._isIgnoreDie)
        {
            yield break;
        }
        GameManager._instance._isIgnoreDie = true;
        GameManager._instance._heightManager.CheckStop();
        // Particle emission stops only when the ball has a particle system.
        if (_ballManager._ballParticle != null)
        {
            _ballManager._ballParticle.emissionRate = 0f;
        }

        GameManager._instance._isBallFlying = false;
        // Both costume conditions are reported with 0 on every miss.
        ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_HOLEINONE, 0);
        ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_NO_FAIL_COMBO, 0);

        // With 3 balls a miss leaves 2 and takes the retry path; with 1 it leaves 0 and ends the
        // run.
        _curBall--;
        _uiManager.SetBallCountUI();

        if (_curBall > 0)
        {
            SoundManager._instance.PlaySFX(E.SFXTYPE.FAIL);
            yield return new WaitForSeconds(0.3f);
            GameManager._instance.StartCoroutine(GameManager._instance.CoCameraShake());
            yield return new WaitForSeconds(0.2f);
            // Retry and shutter start together after the shake, about half a second after the
            // miss.
            GameManager._instance.StartCoroutine(GameManager._instance.CoRetry());
            GameManager._instance.StartCoroutine(GameManager._instance.CoShutter());
        }
        else
        {
            SoundManager._instance.PlaySFX(E.SFXTYPE.FAIL);
            yield return new WaitForSeconds(0.3f);
            GameManager._instance.StartCoroutine(GameManager._instance.CoCameraShake());
            _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.LOSE);

            _uiManager.SetActive(E.UITYPE.MISSED, true);
            SoundManager._instance.PlaySFX(E.SFXTYPE.GAMEOVER);
            yield return new WaitForSeconds(1f);
            _uiManager.SetActive(E.UITYPE.MISSED, false);

            // Hands off to CoFinish(false), which may only open the ad popup on the first failure.
            StartCoroutine(CoFinish(false));
        }
    }
    /// <summary>
    /// The parameter hides the field of the same name, so the field is written through this.
    /// </summary>
    public IEnumerator CoFinish(bool _isSuccess)
    {
        switch (_isSuccess)
        {
            // 실패
            case false:
                // The first failure opens the ad popup and stops with no result; only a later
                // failing call records the loss.
                if (!_isAdGodAppear)
                {
                    _isAdGodAppear = true;
                    // 광고보고 볼 주기
                    _uiManager.OpenPopup(E.POPUP_TYPE.AD_GOD);
                    yield break;
                }
                
				// Analytics gets a one-based field number, so _curField 0 is reported as 1.
				OPAnalytics.StageModeFail (DataIOUtil.GetCurStage (), _curField + 1);
                SoundManager._instance.SetWaterfallSound(false);
                this._isSuccess = false;
                SoundManager._instance._gameoverCount++;
                _ballManager._ballCollider.enabled = false;
                GLManager.SaveData();
                LabelManager._instance._deathCountForRate++;
                LabelManager._instance._deathCountForBuyCostume++;
                _uiManager.SetResultViewForStageMode();
                break;

            // 성공
            case true:
                SoundManager._instance.SetWaterfallSound(false);
                this._isSuccess = true;
                _stageManager._cameraMovementManager._isCameraMove = false;
                _uiManager.SetActive(E.UITYPE.RENEW_SCORE, true);
                SoundManager._instance.PlaySFX(E.SFXTYPE.TRUMPET);
                yield return new WaitForSeconds(1f);
                _uiManager.SetActive(E.UITYPE.RENEW_SCORE, false);
                
                // Must run before SetStageClear, since it skips stages already marked cleared; in
                // the reverse order no reward would ever be granted.
                StageModeRewardCheck();
                GLManager.SaveData();

                // A medal needs balls left at or above the star value: star value 2 with 3 balls
                // left qualifies, with 1 it does not.
                DataIOUtil.SetStageClear();
                
                // 성공했을 때만, 메달을 준다
                if (_curBall >= DataIOUtil.GetCurStarValue())
                    GetMedalCheck();

                _uiManager.SetResultViewForStageMode();
                yield return new WaitForSeconds(1f);
                // The snapshot is taken a second after the result view opens.
                _snapshot.SetSnapShot();
                break;
        }
        yield return null;
    }
    /// <summary>
    /// Skips stages already marked perfect and runs where the ad popup was shown; otherwise it adds
    /// one to the stored medal count and marks the stage perfect, so each stage pays one medal.
    /// </summary>
    private void GetMedalCheck()
    {
        // 이미 퍼펙트(메달)을 해 냈을 때
        if (DataIOUtil.GetCurStageClearPerfectValue().Equals("TRUE") || _isAdGodAppear)
            return;
            
        int _medal = DataIOUtil.GetMedal();
        _medal++;
        DataIOUtil.SetStageModeData(E.STAGEMODE_SAVE_DATA_TYPE.MEDAL, _medal);
        DataIOUtil.SetStageClearPerfect();
    }
    /// <summary>
    /// Grants the stage reward only on the first clear of a stage that has one.
    /// </summary>
    private void StageModeRewardCheck()
    {
        // 이미 보상을 받은 스테이지
        if (DataIOUtil.GetCurStageClearValue().Equals("TRUE"))
            return;

        int _rewardType = DataIOUtil.GetCurRewardType();

        // 보상이 없는 스테이지
        if (_rewardType == (int)E.REWARD_TYPE.NONE)
            return;

        // A type matching neither case still reaches the reward popup with nothing filled in.
        switch (_rewardType)
        {
            // 보상이 코인일 경우
            case (int)E.REWARD_TYPE.COIN:
                _coinRewardObj.SetActive(true);
                _coinRewardText.text = DataIOUtil.GetCurRewardValue().ToString();
                GameManager._instance.GetCoin(DataIOUtil.GetCurRewardValue());
                _rewardValue = DataIOUtil.GetCurRewardValue().ToString();
                break;

            // 보상이 코스튬일 경우
            case (int)E.REWARD_TYPE.COSTUME:
                _costumeRewardObj.SetActive(true);
                int _costumeId = DataIOUtil.GetCurRewardValue();
                _rewardTitleText.text = DataIOUtil.GetCostumeName(_costumeId);
                // The thumbnail array is indexed directly by costume id.
                _costumeRewardImage.sprite = DontDestroyManager.instance._imageContainerManager._costumeTumbSprites[_costumeId];
                StoreManager._instance.RestoreCostume(_costumeId);
                _rewardValue = DataIOUtil.GetCostumeName(_costumeId);
                break;
        }
        _uiManager.OpenPopup(E.POPUP_TYPE.STAGEMODE_REWARD);
    }
    /// <summary>
    /// The bar is 80 units per gap between markers: 3 fields give width 160, a single field gives
    /// 0.
    /// </summary>
    private void InitGoal()
    {
        for (int _i = 0; _i < _fields.Length; _i++)
        {
            _goalInfos[_i].gameObject.SetActive(true);
        }
        _goalBarRectTr.gameObject.SetActive(true);
        _goalBarRectTr.sizeDelta = new Vector2(80 * (_fields.Length - 1), 11);
        _goalInfos[0]._stageGoalAnimator.Play("Player_Start", -1, 0);
    }
    /// <summary>
    /// Needs _curField of at least 1; it finishes the previous marker and starts the next only
    /// while fields remain.
    /// </summary>
    private void SetGoal()
    {
        _goalInfos[_curField - 1]._stageGoalAnimator.Play("Player_End", -1, 0);
        _goalInfos[_curField - 1]._stageGoalAnimator.Play("BG_Start", -1, 0);

        if (_curField < _fields.Length)
        {
            _goalInfos[_curField]._stageGoalAnimator.Play("Player_Start", -1, 0);
        }
    }
    /// <summary>
    /// Sets direction, a force of 50, 75 or 100 and cloud speed 1 to 3 by grade; any windy grade
    /// starts the wind tutorial until the WIND_TUTORIAL pref differs from "FALSE".
    /// </summary>
    private void SetWind(int _windPower)
    {
        switch (_windPower)
        {
            // 무
            case (int)E.WIND_GRADE_TYPE.NONE:
                _stageManager._isWindy = false;
                _stageManager._windForce = 0f;
                _stageManager._cloudManager.SetCloudSpeed(0, E.WIND_DIRECTION_TYPE.LEFT);
                _stageManager._particleManager.CoSetWind(E.WIND_DIRECTION_TYPE.LEFT, (int)E.WIND_GRADE_TYPE.NONE);
                break;

            // 약하게 오른쪽
            case (int)E.WIND_GRADE_TYPE.WEAK_RIGHT:
                _stageManager._isWindy = true;
                _stageManager._windDirectionType = E.WIND_DIRECTION_TYPE.RIGHT;
                _stageManager._windForce = 50f;
                _stageManager._cloudManager.SetCloudSpeed(1, _stageManager._windDirectionType);
                _stageManager._particleManager.CoSetWind(_stageManager._windDirectionType, (int)E.WIND_GRADE_TYPE.WEAK_RIGHT);
                SoundManager._instance.PlaySFX(E.SFXTYPE.WIND_WEAK);
                break;

            // 중상
            case (int)E.WIND_GRADE_TYPE.MIDDLE_RIGHT:
                _stageManager._isWindy = true;
                _stageManager._windDirectionType = E.WIND_DIRECTION_TYPE.RIGHT;
                _stageManager._windForce = 75f;
                _stageManager._cloudManager.SetCloudSpeed(2, _stageManager._windDirectionType);
                _stageManager._particleManager.CoSetWind(_stageManager._windDirectionType, (int)E.WIND_GRADE_TYPE.MIDDLE_RIGHT);
                SoundManager._instance.PlaySFX(E.SFXTYPE.WIND_MEDIUM);
                break;

            // 강하게 오른쪽
            case (int)E.WIND_GRADE_TYPE.STRONG_RIGHT:
                _stageManager._isWindy = true;
                _stageManager._windDirectionType = E.WIND_DIRECTION_TYPE.RIGHT;
                _stageManager._windForce = 100f;
                _stageManager._cloudManager.SetCloudSpeed(3, _stageManager._windDirectionType);
                _stageManager._particleManager.CoSetWind(_stageManager._windDirectionType, (int)E.WIND_GRADE_TYPE.STRONG_RIGHT);
                SoundManager._instance.PlaySFX(E.SFXTYPE.WIND_STRONG);
                break;

            // 약하게 왼쪽
            case 4:
                // Cases 4 to 6 mirror the right-hand grades with LEFT direction; the particle call
                // takes the matching right grade as strength, with direction passed separately.
                _stageManager._isWindy = true;
                _stageManager._windDirectionType = E.WIND_DIRECTION_TYPE.LEFT;
                _stageManager._windForce = 50f;
                _stageManager._cloudManager.SetCloudSpeed(1, _stageManager._windDirectionType);
                _stageManager._particleManager.CoSetWind(_stageManager._windDirectionType, (int)E.WIND_GRADE_TYPE.WEAK_RIGHT);
                SoundManager._instance.PlaySFX(E.SFXTYPE.WIND_WEAK);
                break;

            // 중상
            case 5:
                _stageManager._isWindy = true;
                _stageManager._windDirectionType = E.WIND_DIRECTION_TYPE.LEFT;
                _stageManager._windForce = 75f;
                _stageManager._cloudManager.SetCloudSpeed(2, _stageManager._windDirectionType);
                _stageManager._particleManager.CoSetWind(_stageManager._windDirectionType, (int)E.WIND_GRADE_TYPE.MIDDLE_RIGHT);
                SoundManager._instance.PlaySFX(E.SFXTYPE.WIND_MEDIUM);
                break;

            // 강하게 왼쪽
            case 6:
                _stageManager._isWindy = true;
                _stageManager._windDirectionType = E.WIND_DIRECTION_TYPE.LEFT;
                _stageManager._windForce = 100f;
                _stageManager._cloudManager.SetCloudSpeed(3, _stageManager._windDirectionType);
                _stageManager._particleManager.CoSetWind(_stageManager._windDirectionType, (int)E.WIND_GRADE_TYPE.STRONG_RIGHT);
                SoundManager._instance.PlaySFX(E.SFXTYPE.WIND_STRONG);
                break;
        }

        // 바람 튜토리얼 진행
        if (PlayerPrefs.GetString("WIND_TUTORIAL", "FALSE").Equals("FALSE") && _stageManager._isWindy)
            _stageManager._windTutorialManager.WindTutorial();
    }
    /// <summary>
    /// Looks up the current field id, so it is valid only while _curField &lt; _fields.Length.
    /// </summary>
    public Vector3 GetHolePos()
    {
        return GroundInfoManager._instance.GetHolePos(_fields[_curField]);
    }
    public Transform GetHoleSizeTr()
    {
        return GroundInfoManager._instance.GetHoleSizeTr(_fields[_curField]);
    }
    /// <summary>
    /// Reloads _fields from saved data and stores the last field's id and the clear result as
    /// strings for the result screen.
    /// </summary>
    public void SaveStageInfo()
    {
        PlayerPrefs.SetString("STAGEMODE_GO_RESULT", "TRUE");
        _fields = DataIOUtil.GetCurFields();
        PlayerPrefs.SetInt("STAGEMODE_LAST_FIELD_INDEX", _fields[_fields.Length - 1]);
        if (_isSuccess)
            PlayerPrefs.SetString("STAGEMODE_CLEAR", "TRUE");
        else
            PlayerPrefs.SetString("STAGEMODE_CLEAR", "FALSE");
    }
    void OnDestroy() { _instance = null; }
}

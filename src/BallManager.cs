/*
 * Turns the ball's physics contacts into game outcomes. Field collisions start a perfect-shot
 * timer and spawn a limited number of splatter effects. Triggers decide the hole, out-of-bounds,
 * water and ceiling results and pass them to the game, stage, stage-mode and UI managers; in
 * practice mode these results go through the PracticeJudge coroutine instead. While the ball stays
 * inside water or wind volumes, its velocity is damped or pushed on each physics step. The
 * splatter counters carry over between shots until ResetSplatterCount runs, and CoPerfectCheck
 * clears the stage manager's shared _isPerfect flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallManager : MonoBehaviour
{
    public GameManager _gameManager;
    public StageManager _stageManager;
    public UIManager _uiManager;
    public SplatterManager _splatterManager;
    public DwarfManager _dwarfManager;
    public CameraMovementManager _cameraMovementManager;
    public ParticleManager _particleManager;
    public HeightManager _heightManager;
    public FailCheckMachine _failCheckMachine;
    public Ball_Lenth _ballLenth;
    public SpriteRenderer _ballSpriteRenderer;
    public Rigidbody2D _ballRigidbody;
    public CircleCollider2D _ballCollider;
    public PhysicsMaterial2D _ballPhysics;
    public fx_Effect _fxFireWorkEffect;
    public fx_Effect _fxFireWorkPerfectEffect;
    public fx_CoinSet _fxCoinEffect;

    /// <summary>
    /// Scratch value reused by the water damping in OnTriggerStay2D.
    /// </summary>
    Vector2 _velocityVector;

    bool isInRough;
    bool isInIce;

    /// <summary>
    /// Counts consecutive perfect holes in normal play. It grows on each perfect, drops to 0 on any
    /// non-perfect hole, and is checked against 5, 10 and 15 for achievements.
    /// </summary>
    int _perfectComboCount;

    /// <summary>
    /// Counts splatters already spawned. Basic splatters are capped at 3 and water splatters at 1
    /// until ResetSplatterCount clears both, and any water splatter also blocks further basic
    /// splatters.
    /// </summary>
    int _basicSplatterCount;
    int _waterSplatterCount;

    [HideInInspector]
    public bool _isPerfectChecking;

    [HideInInspector]
    public ParticleSystem _ballParticle;
    [HideInInspector]
    public float _ballParticleEmission;

    /// <summary>
    /// While the ball rests on or rolls along the field, this switches the wind collider off and
    /// stops the Ball_Lenth effect on every physics step of the contact.
    /// </summary>
    void OnCollisionStay2D(Collision2D coll)
    {
        if(coll.gameObject.CompareTag("Field"))
        {
            _stageManager.SetOffWindCollider();
            _ballLenth.StopEffect();
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // The shot's first contact starts a 0.5 second timer that clears _isPerfect. A hole
        // reached more than that after the first bounce therefore takes the general success path
        // unless the flag is set again.
        if (!_isPerfectChecking)
        {
            _isPerfectChecking = true;
            StartCoroutine(CoPerfectCheck());
        }    

        switch (coll.gameObject.tag)
        {
            case "Field":
                // A splatter needs fewer than 3 earlier ones, the ball still in flight and no
                // water splatter yet. The velocity test is signed, so a ball moving at (-5, 2)
                // leaves no mark while one at (4, -1) does.
                if (_basicSplatterCount < 3 && _gameManager._isBallFlying && _waterSplatterCount < 1) 
                {
                    if (_ballRigidbody.velocity.x > 3 || _ballRigidbody.velocity.y > 3)
                    {
                        _basicSplatterCount += 1;
                        _splatterManager.SetSplatterEffect(E.SPLATTER_TYPE.BASIC, transform.position);
                        SoundManager._instance.PlaySFX(E.SFXTYPE.BALL_BOUNCE);
                    }
                }
                break;

            default:
                break;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        switch (coll.gameObject.tag)
        {
            // The ball is frozen by zero gravity and zero velocity, and the fail machine and
            // height check are stopped before any mode-specific handling.
            case "Hole":
                _heightManager.CheckStop();
                SoundManager._instance.PlayHoleCupSFX();
                _ballRigidbody.gravityScale = 0.0f;
                _ballRigidbody.velocity = Vector2.zero;
                _failCheckMachine.MachineStop();

                if (_ballParticle != null)
                {
                    _ballParticle.emissionRate = 0.0f;
                }

                if (_stageManager._isPracticeMode)
                {
                    // In practice mode the whole result, including hiding the ball, is handed to
                    // PracticeJudge.
                    StartCoroutine(PracticeJudge(true, coll));
                }
                else
                {
                    if (_gameManager._isIgnoreDie)
                    {
                        // With _isIgnoreDie set, nothing past this point runs: no score, no next
                        // field, and the ball stays visible with its collider on.
                        return;
                    }

                    // The achievement depends on lives left when holing: 2, 1 and 0 each map to a
                    // different one, and any other value checks none.
                    if (_gameManager._life == 2)
                    {
                        AchievementManager.CheckAchievement(E.ACHIEVEMENT_TYPE.Golf_Perfect);
                    }
                    else if (_gameManager._life == 1)
                    {
                        AchievementManager.CheckAchievement(E.ACHIEVEMENT_TYPE.Golf_Buddy);
                    }
                    else if (_gameManager._life == 0)
                    {
                        AchievementManager.CheckAchievement(E.ACHIEVEMENT_TYPE.Golf_Par);
                    }

                    if (_stageManager._isPerfect)
                    {
                        SoundManager._instance.PlaySFX(E.SFXTYPE.SUCCESS_PERFECT);
                        _perfectComboCount += 1;
                        // Only the exact counts 5, 10 and 15 report a combo achievement; counts in
                        // between report none.
                        switch (_perfectComboCount)
                        {
                            case 5:
                                AchievementManager.CheckAchievement(E.ACHIEVEMENT_TYPE.Golf_Combo_5);
                                break;
                            case 10:
                                AchievementManager.CheckAchievement(E.ACHIEVEMENT_TYPE.Golf_Combo_10);
                                break;
                            case 15:
                                AchievementManager.CheckAchievement(E.ACHIEVEMENT_TYPE.Golf_Combo_15);
                                break;
                        }

                        // Turning the effect object off and on re-enables it even if it is already
                        // active, so a quick second success restarts it.
                        _fxFireWorkPerfectEffect.gameObject.SetActive(false);
                        _fxFireWorkPerfectEffect.gameObject.SetActive(true);
                        _fxFireWorkPerfectEffect.StartEffect(coll.transform.position);

                        if (_gameManager._isStageMode == false)
                        {
                            _fxCoinEffect.gameObject.SetActive(false);
                            _fxCoinEffect.gameObject.SetActive(true);

                            // Costume id 53 doubles the coin effect count: 6 instead of 3 here,
                            // and 2 instead of 1 on a general success.
                            if (_gameManager._curCostumeId == 53)
                            {
                                _fxCoinEffect.StartEffect(coll.transform.position, 6);
                            }
                            else
                            {
                                _fxCoinEffect.StartEffect(coll.transform.position, 3);
                            }

                            _particleManager.PlayPerfectParticle(GroundInfoManager._instance.GetHoleSizePos(_stageManager._curFieldIndex));
                            // A perfect restores one life, up to a cap of 2. The exception is when
                            // a nonzero high score is matched exactly and not yet renewed: life 1
                            // becomes 2 unless, say, score and highScore are both 40 with
                            // _isRenewScore false.
                            if (_gameManager._life < 2)
                            {
                                if (!(_gameManager._highScore != 0 && _gameManager._score == _gameManager._highScore && _gameManager._isRenewScore == false))
                                {
                                    _gameManager._life += 1;
                                    _uiManager.StartCoroutine(_uiManager.CoGetLife());
                                }
                            }
                        }
                        else
                        {
                            // Stage mode takes the hole position from StageModeManager rather than
                            // from GroundInfoManager's per-field lookup.
                            _particleManager.PlayPerfectParticle(StageModeManager._instance.GetHoleSizeTr().position);
                        }

                        _dwarfManager.SetDwarfShout();
                        ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_HOLEINONE, 1);
                        ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_PERFECT_ONE_ROUND, 1);
                        ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_PERFECT_TOTAL, 1);
                    }
                    else
                    {
                        SoundManager._instance.PlaySFX(E.SFXTYPE.SUCCESS_GENERAL);
                        // Any non-perfect hole breaks the combo.
                        _perfectComboCount = 0;
                        _fxFireWorkEffect.gameObject.SetActive(false);
                        _fxFireWorkEffect.gameObject.SetActive(true);
                        _fxFireWorkEffect.StartEffect(coll.transform.position);

                        if (_gameManager._isStageMode == false)
                        {
                            _fxCoinEffect.gameObject.SetActive(false);
                            _fxCoinEffect.gameObject.SetActive(true);

                            if (_gameManager._curCostumeId == 53)
                            {
                                _fxCoinEffect.StartEffect(coll.transform.position, 2);
                            }
                            else
                            {
                                _fxCoinEffect.StartEffect(coll.transform.position, 1);
                            }
                        }

                        ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_HOLEINONE, 0);
                    }
                 

                    // Both perfect and general holes count toward the no-fail combo and the quest
                    // score event before play moves to the next field.
                    ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_NO_FAIL_COMBO, 1);
                    GooglePlayQuestManager.ScoreUpEvent();
                    _gameManager._isBallFlying = false;

                    // Stage mode advances its own field sequence, while normal play awards score
                    // and coin first and then moves the StageManager on.
                    if (_gameManager._isStageMode)
                    {
                        StageModeManager._instance.NextField();
                    }
                    else
                    {
                        _gameManager.GetScore();
                        _gameManager.GetCoin();
                        _stageManager.NextField();
                    }

                    // Disabling the collider stops further trigger calls for this shot, and the
                    // clear colour makes the ball invisible.
                    _ballCollider.enabled = false;
                    _ballLenth.StopEffect();
                    _ballSpriteRenderer.color = Color.clear;
                }
                break;

            case "OB":
                // In practice mode the method returns before disabling the collider; PracticeJudge
                // does that itself on its failure path.
                _failCheckMachine.MachineStop();

                if (_stageManager._isPracticeMode)
                {
                    StartCoroutine(PracticeJudge(false, coll));
                    return;
                }
                else
                {
                    // Forward and backward out-of-bounds report different achievements, and the
                    // stage-mode game-over check starts with no delay.
                    AchievementManager.CheckAchievement(E.ACHIEVEMENT_TYPE.Golf_OB_R_50);

                    if (_gameManager._isStageMode)
                    {
                        StageModeManager._instance.StartCoroutine(StageModeManager._instance.CoGameOverCheck(0f));
                    }
                    else
                    {
                        _gameManager.StartCoroutine(_gameManager.CoGameOverCheck());
                    }

                    _ballCollider.enabled = false;
                }
                break;

            case "OB_Back":
                _failCheckMachine.MachineStop();

                if (_stageManager._isPracticeMode)
                {
                    StartCoroutine(PracticeJudge(false, coll));
                    return;
                }
                else
                {
                    AchievementManager.CheckAchievement(E.ACHIEVEMENT_TYPE.Golf_OB_L_10);
                    ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_BACKSHOT, 1);

                    if (_gameManager._isStageMode)
                    {
                        StageModeManager._instance.StartCoroutine(StageModeManager._instance.CoGameOverCheck(0f));
                    }
                    else
                    {
                        _gameManager.StartCoroutine(_gameManager.CoGameOverCheck());
                    }

                    _ballCollider.enabled = false;
                }
                break;

            case "Water":
                SoundManager._instance.PlaySFX(E.SFXTYPE.WATER_DROP);
                _failCheckMachine.MachineStop();
                _ballLenth.StopEffect();
                // High drag and gravity reduced to 0.3 make the ball sink slowly, and
                // OnTriggerStay2D damps it further on each step.
                _ballRigidbody.drag = 3.0f;
                _ballRigidbody.gravityScale = 0.3f;

                if (_stageManager._isPracticeMode)
                {
                    if (_waterSplatterCount < 1)
                    {
                        _waterSplatterCount += 1;
                        _splatterManager.SetSplatterEffect(E.SPLATTER_TYPE.WATER, transform.position);
                    }

                    StartCoroutine(PracticeJudge(false, coll));
                    return;
                }
                else
                {
                    if (_gameManager._isStageMode)
                    {
                        // Here the game-over check is delayed by 0.5 seconds, where out-of-bounds
                        // passes 0.
                        StageModeManager._instance.StartCoroutine(StageModeManager._instance.CoGameOverCheck(0.5f));
                    }
                    else
                    {
                        _gameManager.StartCoroutine(_gameManager.CoGameOverCheck(0.5f));
                    }

                    // Only the first water entry since the last reset spawns a splatter and counts
                    // toward the water-hazard costume.
                    if (_waterSplatterCount < 1)
                    {
                        _waterSplatterCount += 1;
                        _splatterManager.SetSplatterEffect(E.SPLATTER_TYPE.WATER, transform.position);
                        ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_WATERHAZARD, 1);
                    }
                }
                break;            

            case "Ceiling":
                // Hitting the ceiling only records progress outside practice mode; the ball keeps
                // flying.
                if (!_stageManager._isPracticeMode)
                {
                    ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_HIGHSHOT, 1);
                    AchievementManager.CheckAchievement(E.ACHIEVEMENT_TYPE.Golf_OB_U_10);
                }                
                break;

            default:
                break;
        }

    }

    /// <summary>
    /// Runs on every physics step while the ball overlaps a water or wind volume.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)
    {
        switch (coll.gameObject.tag)
        {
            case "Water":
                // Dividing by 1.1 on each step shrinks speed geometrically: 5.5 becomes 5, then
                // about 4.55, so the ball settles quickly in water.
                _velocityVector = _ballRigidbody.velocity;
                _velocityVector.x /= 1.1f;
                _velocityVector.y /= 1.1f;
                _ballRigidbody.velocity = _velocityVector;
                break;

            case "Wind":
                // Wind pushes with _windForce scaled by Time.deltaTime, which is the fixed step
                // inside a physics callback. Direction types other than LEFT and RIGHT add no
                // force.
                switch (_stageManager._windDirectionType)
                {
                    case E.WIND_DIRECTION_TYPE.LEFT:
                        _ballRigidbody.AddForce(Vector2.left * _stageManager._windForce * Time.deltaTime);
                        break;
                    case E.WIND_DIRECTION_TYPE.RIGHT:
                        _ballRigidbody.AddForce(Vector2.right * _stageManager._windForce * Time.deltaTime);
                        break;
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Clears both splatter caps so that later contacts can spawn splatters again.
    /// </summary>
    public void ResetSplatterCount()
    {
        _basicSplatterCount = 0;
        _waterSplatterCount = 0;
    }

    /// <summary>
    /// Clears the shared perfect flag half a second after the first collision started this timer.
    /// </summary>
    IEnumerator CoPerfectCheck()
    {
        yield return new WaitForSeconds(0.5f);
        _stageManager._isPerfect = false;
    }

    /// <summary>
    /// Practice-mode outcome. Failure ends flight, disables the collider, stops effects, shakes the
    /// camera and restarts practice after 0.2 seconds. Success hides the ball and plays the perfect
    /// or general effects before restarting practice.
    /// </summary>
    public IEnumerator PracticeJudge(bool _isSuccess, Collider2D _coll)
    {
        _heightManager.CheckStop();
        if (!_isSuccess)
        {
            _gameManager._isBallFlying = false;
            _ballCollider.enabled = false;
            _ballLenth.StopEffect();

            if (_ballParticle != null)
            {
                _ballParticle.emissionRate = 0.0f;
            }

            _gameManager.CameraShake();

            yield return new WaitForSeconds(0.2f);
            _stageManager.StartCoroutine(_stageManager.CoSetPractice());
        }
        else
        {
            _gameManager._isBallFlying = false;
            SoundManager._instance.PlayHoleCupSFX();

            _ballCollider.enabled = false;
            _ballLenth.StopEffect();
            _ballSpriteRenderer.color = Color.clear;

            if (_stageManager._isPerfect)
            {
                SoundManager._instance.PlaySFX(E.SFXTYPE.SUCCESS_PERFECT);

                _fxFireWorkPerfectEffect.gameObject.SetActive(false);
                _fxFireWorkPerfectEffect.gameObject.SetActive(true);
                _fxFireWorkPerfectEffect.StartEffect(_coll.transform.position);

                _particleManager.PlayPerfectParticle(GroundInfoManager._instance.GetHoleSizePos(_stageManager._curFieldIndex));
                _dwarfManager.SetDwarfShout();

                // The perfect path waits a fixed 2.5 seconds, while the general path uses the
                // stage's _nextStageDelay.
                yield return new WaitForSeconds(2.5f);
                _stageManager.StartCoroutine(_stageManager.CoSetPractice());
            }
            else
            {
                SoundManager._instance.PlaySFX(E.SFXTYPE.SUCCESS_GENERAL);
                _fxFireWorkEffect.gameObject.SetActive(false);
                _fxFireWorkEffect.gameObject.SetActive(true);
                _fxFireWorkEffect.StartEffect(_coll.transform.position);

                yield return new WaitForSeconds(_stageManager._nextStageDelay);
                _stageManager.StartCoroutine(_stageManager.CoSetPractice());
            }

            // On both success paths the go-home UI appears 0.5 seconds after practice setup
            // starts; the failure path never shows it.
            yield return new WaitForSeconds(0.5f);
            _uiManager.SetActive(E.UITYPE.GO_HOME, true);



        }
    }
}

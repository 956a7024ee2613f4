/*
 * Plays one golf shot. Putting starts a coroutine that picks a weak, medium or strong swing from
 * the force and waits for the swing animation. It then applies the force as an impulse to the ball
 * and arms the flight, camera, wind, height and fail checks in the other managers. A parallel
 * coroutine shows the matching splatter object for one second, and one second after the hit a
 * screenshot may be taken.
 */
using UnityEngine;
using System.Collections;

public class PuttingManager : MonoBehaviour
{

    public Rigidbody2D _ballRigid;
    public GameManager _gameManager;
    public StageManager _stageManager;
    public BallManager _ballManager;
    public PlayerManager _playerManager;
    public DwarfManager _dwarfManager;
    public CameraMovementManager _cameraMovementManager;
    public FailCheckMachine _failCheckMachine;
    public Ball_Lenth _ballLenth;
    public Snapshot _snapsot;
    public HeightManager _heightManager;
    public GameObject _splatterWeakObj;
    public GameObject _splatterNormalObj;
    public GameObject _splatterStrongObj;

    private float powerX = 200f;
    private float powerY = 200f;
    /// <summary>
    /// Only ever cleared, so the last-field stage-mode screenshot happens once per instance of this
    /// component.
    /// </summary>
    private bool _isFirstSnapShotInStageMode = true;

    public void Putting(Vector2 _force)
    {
        StartCoroutine(CoPutting(_force));
    }

    private IEnumerator CoPutting(Vector2 _force)
    {
        _cameraMovementManager._isEarlyReset = true;
        _cameraMovementManager._isCameraMove = false;
        
        // Weak needs both components under 6, strong needs either one over 10, and anything else
        // is medium, so (5, 8) is medium. CoSplatterEffect uses the same thresholds, so the effect
        // and the sound agree.
        if (_force.x < 6.0f && _force.y < 6.0f)
        {
            _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.SWING0);
            yield return new WaitForSeconds(0.5f);
            SoundManager._instance.PlaySFX(E.SFXTYPE.SWING_WEAK);
        }
        else if (_force.x > 10.0f || _force.y > 10.0f)
        {
            _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.SWING2);
            yield return new WaitForSeconds(0.4f);
            SoundManager._instance.PlaySFX(E.SFXTYPE.SWING_STRONG);
        }
        else
        {
            _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.SWING1);
            yield return new WaitForSeconds(0.3f);
            SoundManager._instance.PlaySFX(E.SFXTYPE.SWING_MEDIUM);
        }

        if(!_stageManager._isPracticeMode)
        {
            AchievementManager.CheckAchievement(E.ACHIEVEMENT_TYPE.Golf_Swing_100);
        }
        
        _ballLenth.StartEffect();
        // The impulse comes after the swing delay, so the ball moves only once the swing animation
        // has run for 0.3 to 0.5 seconds.
        _ballRigid.AddForce(_force, ForceMode2D.Impulse);
        StartCoroutine(CoSplatterEffect(_force));
        _gameManager._isBallFlying = true;
        _dwarfManager.SlowZoomCheck();
        _cameraMovementManager.CheckBallHeight();
        _stageManager.WindCheck();
        _stageManager._isPerfect = true;
        _ballManager._isPerfectChecking = false;
        _ballManager.ResetSplatterCount();
          if (_ballManager._ballParticle != null)
         _ballManager._ballParticle.emissionRate = _ballManager._ballParticleEmission;

        _heightManager.CheckStart();
 
        _failCheckMachine.MachineStart();

        yield return new WaitForSeconds(1.0f);
        // Captures a screenshot when no lives remain, or on the first qualifying shot on the last
        // field in stage mode.
        if(_gameManager._life == 0 || (_gameManager._isStageMode && StageModeManager._instance._curField + 1 == StageModeManager._instance._fields.Length && _isFirstSnapShotInStageMode ))
        {
            _isFirstSnapShotInStageMode = false;
            _snapsot.SetCurrentScreenshot(_snapsot._minSizeRate);
        }
    }

    private IEnumerator CoSplatterEffect(Vector2 _force)
    {
        if (_force.x < 6.0f && _force.y < 6.0f)
        {
            _splatterWeakObj.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            _splatterWeakObj.SetActive(false);
        }
        else if (_force.x > 10.0f || _force.y > 10.0f)
        {
            _splatterStrongObj.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            _splatterStrongObj.SetActive(false);
        }
        else
        {
            _splatterNormalObj.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            _splatterNormalObj.SetActive(false);
        }
    }
}

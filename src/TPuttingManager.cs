/*
 * Turns a shot force into a swing. It picks one of three swing strengths from the force, plays the
 * matching animation and sound, waits, then applies the force as an impulse and starts the shot on
 * the other managers. The per-shot state reset happens here, after the impulse, so the camera,
 * zoom, perfect and fail checks all begin from the moment the ball leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TPuttingManager : MonoBehaviour
{
    public PlayerManager _playerManager;
    public Ball_Lenth _ballLenth;
    public TTrajectoryManager _tTrajectoryManager;
    public TDwarfManager _tDwarfManager;
    public TCameraMovementManager _tCameraMovementManager;
    public TBallManager _tBallManager;
    public TFailCheckMachine _tFailCheckMachine;
    public GameObject _splatterWeakObj;
    public GameObject _splatterNormalObj;
    public GameObject _splatterStrongObj;
    public Rigidbody2D _ballRigid;

    public void Putting(Vector2 _force)
    {
        StartCoroutine(CoPutting(_force));
    }

    private IEnumerator CoPutting(Vector2 _force)
    {
        // Strength tiers use signed components: weak needs both below 6, strong needs either above
        // 10, and anything else is medium. Force (5, 7) is medium, (4, 11) is strong and (-12, 3)
        // is weak.
        if(_force.x < 6 && _force.y < 6)
        {
            _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.SWING0);
            // The impulse waits 0.5, 0.4 or 0.3 s after the animation starts, depending on the
            // tier.
            yield return new WaitForSeconds(0.5f);
            SoundManager._instance.PlaySFX(E.SFXTYPE.SWING_WEAK);
        }
        else if(_force.x > 10 || _force.y > 10)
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
        _ballLenth.StartEffect();
        SoundManager._instance.PlaySFX(E.SFXTYPE.PUTTING);
        _ballRigid.AddForce(_force, ForceMode2D.Impulse);
        StartCoroutine(CoSplatterEffect(_force));
        // Flight must be flagged before SlowZoomCheck, because that routine exits at once when the
        // ball is not flying.
        _tTrajectoryManager._isBallFlying = true;
        _tDwarfManager.SlowZoomCheck();
        // Clearing the follow flag ends any running follow loop, so the height watcher can start a
        // fresh one.
        _tCameraMovementManager._isCameraMove = false;
        _tCameraMovementManager.CheckBallHeight();
        // Perfect starts true and is cleared by the ball manager 0.5 s after the first collision;
        // clearing _isPerfectChecking arms that timer for this shot.
        _tBallManager._isPerfect = true;
        _tBallManager._isPerfectChecking = false;
        _tBallManager.ResetSplatterCount();
        _tFailCheckMachine.MachineStart();
    }

    private IEnumerator CoSplatterEffect(Vector2 _force)
    {
        // Uses the same tier tests as the swing, so the splatter shown matches the swing played;
        // each object stays visible for 1 s.
        if (_force.x < 6 && _force.y < 6)
        {
            _splatterWeakObj.SetActive(true);
            yield return new WaitForSeconds(1f);
            _splatterWeakObj.SetActive(false);
        }
        else if (_force.x > 10 || _force.y > 10)
        {
            _splatterStrongObj.SetActive(true);
            yield return new WaitForSeconds(1f);
            _splatterStrongObj.SetActive(false);
        }
        else
        {
            _splatterNormalObj.SetActive(true);
            yield return new WaitForSeconds(1f);
            _splatterNormalObj.SetActive(false);
        }
    }
}

/*
 * Reacts to the ball's collisions and triggers during a shot. Bounces on ground tagged Field raise
 * a limited number of splatter effects. A Hole ends the shot with a perfect or normal celebration
 * and hands off to the stage manager's next-field routine. OB, OB_Back and Water start the shared
 * retry sequence. Putting must set _isPerfect true, clear _isPerfectChecking and call
 * ResetSplatterCount before each shot, because in this class _isPerfect is only ever cleared and
 * the splatter counters only grow outside ResetSplatterCount. CoRetry is also started by the fail
 * checker, so it guards itself with the trajectory manager's _isIgnoreDie flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TBallManager : MonoBehaviour
{
    public Ball_Lenth _ballLenth;
    public TTrajectoryManager _tTrajectoryManager;
    public SplatterManager _splatterManager;
    public TFailCheckMachine _tFailCheckMachine;
    public TDwarfManager _tDwarfManager;
    public TStageManager _tStageManager;
    public TCameraMovementManager _tCameraMovementManager;
    public TUIManager _tUiManager;
    public Transform _cameraTr;
    public Rigidbody2D _ballRigidbody;
    public CircleCollider2D _ballCollider;
    public fx_Effect _fxFireWorkPerfectEffect;
    public fx_Effect _fxFireWorkEffect;
    public SpriteRenderer _ballSpriteRenderer;
    public UnityEngine.UI.Image _shutterImage;
    /// <summary>
    /// Stays true until 0.5 s after the ball's first collision of the shot, so a shot is perfect
    /// when the ball drops into the hole before touching anything or within that half second.
    /// </summary>
    [HideInInspector]
    public bool _isPerfect;
    [HideInInspector]
    public bool _isPerfectChecking;
    private int _basicSplatterCount;
    private int _waterSplatterCount;
    private Vector2 _velocityVector;
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Only the first collision of a shot starts the half-second timer; later bounces leave it
        // running.
        if (!_isPerfectChecking)
        {
            _isPerfectChecking = true;
            StartCoroutine(CoPerfectCheck());
        }
        switch (coll.gameObject.tag)
        {
            case "Field":
                // At most three bounce splatters per shot, only while the ball is flying, and none
                // once a water splatter has happened.
                if (_basicSplatterCount < 3 && _tTrajectoryManager._isBallFlying && _waterSplatterCount < 1)
                {
                    // The check is signed: velocity (-5, 2) has no component above 3, so a fast
                    // leftward or downward hit makes no splatter.
                    if (_ballRigidbody.velocity.x > 3 || _ballRigidbody.velocity.y > 3)
                    {
                        _basicSplatterCount++;
                        _splatterManager.SetSplatterEffect(E.SPLATTER_TYPE.BASIC, transform.position);
                        SoundManager._instance.PlaySFX(E.SFXTYPE.BALL_BOUNCE);
                    }
                }
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        switch (coll.gameObject.tag)
        {
            case "Hole":
                // Stopping the fail checker first keeps it from starting CoRetry while the hole
                // sequence runs.
                _tFailCheckMachine.MachineStop();
                if (_isPerfect)
                {
                    SoundManager._instance.PlaySFX(E.SFXTYPE.SUCCESS_PERFECT);
                    // Toggling the effect object off and then on re-enables it even when it is
                    // still active from an earlier hole.
                    _fxFireWorkPerfectEffect.gameObject.SetActive(false);
                    _fxFireWorkPerfectEffect.gameObject.SetActive(true);
                    _fxFireWorkPerfectEffect.StartEffect(coll.transform.position);
                    _tDwarfManager.SetDwarfShout();
                }
                else
                {
                    SoundManager._instance.PlaySFX(E.SFXTYPE.SUCCESS_GENERAL);
                    _fxFireWorkEffect.gameObject.SetActive(false);
                    _fxFireWorkEffect.gameObject.SetActive(true);
                    _fxFireWorkEffect.StartEffect(coll.transform.position);
                }
                _tUiManager.GetScore();

                // The ball is frozen and made invisible in place rather than removed;
                // TStageManager.Retry later restores its collider, gravity and colour.
                _tTrajectoryManager._isBallFlying = false;
                SoundManager._instance.PlayHoleCupSFX();
                _ballCollider.enabled = false;
                _ballRigidbody.gravityScale = 0;
                _ballRigidbody.velocity = Vector2.zero;
                _ballLenth.StopEffect();
                _ballSpriteRenderer.color = Color.clear;

                // Started on the stage manager's own component, so the next-field sequence runs on
                // that object.
                _tStageManager.StartCoroutine(_tStageManager.CoNextField());
                break;
            case "OB":
                // OB fails immediately; the collider is switched off so the ball raises no further
                // contacts while the retry runs.
                _tFailCheckMachine.MachineStop();
                _ballCollider.enabled = false;
                StartCoroutine(CoRetry(0f));
                break;
            case "OB_Back":
                _tFailCheckMachine.MachineStop();
                _ballCollider.enabled = false;
                StartCoroutine(CoRetry(0f));
                break;
            case "Water":
                SoundManager._instance.PlaySFX(E.SFXTYPE.WATER_DROP);
                _tFailCheckMachine.MachineStop();
                _ballLenth.StopEffect();
                // Heavy drag and low gravity make the ball sink slowly, and the 0.5 s retry delay
                // below lets that play before the fail effects.
                _ballRigidbody.drag = 3;
                _ballRigidbody.gravityScale = 0.3f;

                // Only one water splatter per shot; it also blocks further bounce splatters until
                // ResetSplatterCount.
                if (_waterSplatterCount < 1)
                {
                    _waterSplatterCount++;
                    _splatterManager.SetSplatterEffect(E.SPLATTER_TYPE.WATER, transform.position);
                }
                
                StartCoroutine(CoRetry(0.5f));
                break;
        }
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        switch (coll.gameObject.tag)
        {
            case "Water":
                // Runs every physics step while the ball is inside water and divides its speed by
                // 1.1 each time: 5 becomes about 4.55, then 4.13. This adds to the drag set on
                // entry.
                _velocityVector = _ballRigidbody.velocity;
                _velocityVector.x /= 1.1f;
                _velocityVector.y /= 1.1f;
                _ballRigidbody.velocity = _velocityVector;
                break;
        }
    }

    public void ResetSplatterCount()
    {
        _basicSplatterCount = 0;
        _waterSplatterCount = 0;
    }

    private void OnCollisionStay2D(Collision2D coll)
    {
        // Resting or rolling on the field stops the _ballLenth effect that putting starts.
        if (coll.gameObject.CompareTag("Field"))
        {
            _ballLenth.StopEffect();
        }
    }

    private IEnumerator CoPerfectCheck()
    {
        yield return new WaitForSeconds(0.5f);
        _isPerfect = false;
    }

    public IEnumerator CoRetry(float delay)
    {
        // While a retry is already in progress, later calls return at once. The flag is set before
        // the delay, so calls that arrive during the delay are ignored too.
        if (_tTrajectoryManager._isIgnoreDie)
        {
            yield break;
        }
        _tTrajectoryManager._isIgnoreDie = true;
        yield return new WaitForSeconds(delay);
        // Clearing the follow flag makes the camera movement loop hand over to its reset routine.
        _tCameraMovementManager._isCameraMove = false;
        _tTrajectoryManager._isBallFlying = false;
        SoundManager._instance.PlaySFX(E.SFXTYPE.FAIL);
        StartCoroutine(CoCameraShake());
        StartCoroutine(CoShutter());
        yield return new WaitForSeconds(0.5f);
        // ReTutorial runs 0.5 s after the fail effects start, so it overlaps the shutter fade.
        TutorialManager._instance.ReTutorial();
    }

    private IEnumerator CoCameraShake()
    {
        // Offsets from the starting position go -0.05, +0.05, -0.05, +0.05 and back to 0 on both
        // axes, one step every 0.03 s.
        Vector3 _tempPos = _cameraTr.position;
        _tempPos.x -= 0.05f;
        _tempPos.y -= 0.05f;
        _cameraTr.position = _tempPos;
        yield return new WaitForSeconds(0.03f);
        _tempPos.x += 0.1f;
        _tempPos.y += 0.1f;
        _cameraTr.position = _tempPos;
        yield return new WaitForSeconds(0.03f);
        _tempPos.x -= 0.1f;
        _tempPos.y -= 0.1f;
        _cameraTr.position = _tempPos;
        yield return new WaitForSeconds(0.03f);
        _tempPos.x += 0.1f;
        _tempPos.y += 0.1f;
        _cameraTr.position = _tempPos;
        yield return new WaitForSeconds(0.03f);
        _tempPos.x -= 0.05f;
        _tempPos.y -= 0.05f;
        _cameraTr.position = _tempPos;
    }

    private IEnumerator CoShutter()
    {
        _shutterImage.gameObject.SetActive(true);
        Color tempColor = new Color(1, 1, 1, 0);
        // Alpha climbs by 0.1 every 0.03 s, about ten steps or 0.3 s to opaque. It holds for 0.1
        // s, then fades out the same way before the image is hidden.
        while (tempColor.a < 1)
        {
            tempColor.a += 0.1f;
            _shutterImage.color = tempColor;
            yield return new WaitForSeconds(0.03f);
        }
        yield return new WaitForSeconds(0.1f);
        while (tempColor.a > 0)
        {
            tempColor.a -= 0.1f;
            _shutterImage.color = tempColor;
            yield return new WaitForSeconds(0.03f);
        }
        _shutterImage.gameObject.SetActive(false);
    }
}

/*
 * Plays a timed jump sequence that spends either a life or an ad. The background darkens, smoke
 * and a devil sprite appear, and the player spins and shrinks while the camera zooms in on it. The
 * stage is then swapped and the camera zooms back out. SetJump resets the shared stop flags and
 * starts CoSetJump, which sequences everything with waits and launches the helper coroutines.
 * CoZoomIn, CoZoomOut and CoPlayerRotate restart themselves every frame until CoSetJump sets their
 * flag, and Start must run first so the default zoom size exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static E;

public class JumpManager : MonoBehaviour
{
    #region Inspector

    public Camera _mainCamera;
    public UIManager _uiManager;
    public PlayerManager _playerManager;
    public StageManager _stageManager;
    public Transform _playerTr;
    public Transform _cameraTr;
    public SpriteRenderer _blackBackgroundSpriteRenderer;
    public GameObject _devilObj;
    public ParticleSystem _smokeParticle;
    public ParticleSystem _consumeLifeParticle;
    public Image _smokeMask;
    public GameObject _lightMaskObj;
    public Material _playerMaterial;
    public Transform _playerFbxTr;

    #endregion

    #region INIT

    /// <summary>
    /// Captured in Start from the camera; CoZoomOut eases the orthographic size back toward this
    /// value.
    /// </summary>
    private float _defaultZoomSize;
    /// <summary>
    /// Checked at the top of each CoZoomIn and CoZoomOut frame; once set, the self-restarting chain
    /// ends.
    /// </summary>
    private bool _isStopZoomIn;
    private bool _isStopZoomOut;
    /// <summary>
    /// When true, CoSetJump skips the life decrement and the life particle.
    /// </summary>
    private bool _isConsumeAd;
    /// <summary>
    /// Set by CoPlayerScale when the scale reaches zero and again by CoSetJump; either one ends the
    /// CoPlayerRotate chain.
    /// </summary>
    private bool _isPlayerScaleZero;

    #endregion

    #region SCRIPT

    /// <summary>
    /// Lerp factor per second: at 60 fps each frame covers 2 × 1/60 ≈ 3.3% of the remaining
    /// distance, so the approach slows and never lands exactly.
    /// </summary>
    private float _zoomSpeed = 2.0f;
    private float _targetZoomSize = 1.5f;
    private Vector3 _playerRotate = Vector3.zero;

    #endregion

    #region UNITY EVENT FUNCTION

    void Start()
    {
        _defaultZoomSize = _mainCamera.orthographicSize;
        // Replaces whatever was assigned in the inspector with the main camera's own transform.
        _cameraTr = _mainCamera.transform;
    }

    #endregion

    #region PUBLIC

    /// <summary>
    /// The flags are cleared so the loops of a previous jump don't stop the new ones at once; a
    /// JUMP_TYPE outside these two cases still plays the sound but starts no sequence.
    /// </summary>
    public void SetJump(JUMP_TYPE _jType)
    {
        SoundManager._instance.PlaySFX(SFXTYPE.DEVIL_DISAPPEAR);
        _isStopZoomIn = _isStopZoomOut = _isPlayerScaleZero = false;
        switch (_jType)
        {
            case JUMP_TYPE.CONSUME_LIFE:
                _isConsumeAd = false;
                StartCoroutine(CoSetJump());
                break;
            case JUMP_TYPE.CONSUME_AD:
                _isConsumeAd = true;
                StartCoroutine(CoSetJump());
                break;
        }
    }

    #endregion

    #region COROUTINE FUNCTION

    IEnumerator CoSetJump()
    {
        yield return null;
        Vector3 _playerPos = _playerTr.position;
        // Flattening z puts the player on the z = 0 plane, and the smoke is then placed at that
        // spot.
        _playerPos.z = 0;
        _playerTr.position = _playerPos;
        _uiManager.StartCoroutine(_uiManager.CoJumpDevilOutForJump());
        StartCoroutine(CoSetBlackBackground());
        _smokeParticle.transform.position = _playerTr.position;
        _smokeParticle.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        // The devil shares the player's x but sits at y = 1 and slightly nearer the camera, which
        // the zoom coroutines keep at z = -10.
        _playerPos.z = -0.01f;
        _playerPos.y = 1;
        _devilObj.transform.position = _playerPos;
        _devilObj.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        if (!_isConsumeAd)
        {
            _consumeLifeParticle.gameObject.SetActive(true);
            GameManager._instance._life--;
            _uiManager.SetLifeUI();
        }
        yield return new WaitForSeconds(.5f);
        // Unparenting the model before raising the root 0.5 and then reattaching it leaves the
        // model where it was in world space. The root, and so the rotation pivot, ends up 0.5
        // above the model.
        _playerFbxTr.parent = _uiManager.transform;
        Vector3 _tempPos = _playerTr.position;
        _tempPos.y += .5f;
        _playerTr.position = _tempPos;
        _playerFbxTr.parent = _playerTr;
        // These three run in parallel; the waits below only time later steps and don't wait for
        // them to finish.
        StartCoroutine(CoZoomIn());
        StartCoroutine(CoPlayerRotate());
        StartCoroutine(CoPlayerScale());
        SoundManager._instance.PlaySFX(SFXTYPE.DEVIL_MOVE);
        yield return new WaitForSeconds(1.2f);
        _lightMaskObj.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        // Forcing the flag here stops the rotation chain even if the shrink loop has not reached
        // zero, for example at a low frame rate.
        _isPlayerScaleZero = true;
        _playerTr.eulerAngles = Vector3.zero;
        // Reverses the earlier pivot shift by lowering the root 0.5 with the model held in place.
        // The model's local offset and scale are then set explicitly.
        _playerFbxTr.parent = _uiManager.transform;
        _tempPos = _playerTr.position;
        _tempPos.y -= .5f;
        _playerTr.position = _tempPos;
        _playerFbxTr.parent = _playerTr;
        _playerFbxTr.localPosition = new Vector3(0, -0.06f, 0);
        _playerFbxTr.localScale = Vector3.one;
        _stageManager.SetJumpStage();
        _smokeParticle.transform.position = _playerTr.position;
        _uiManager.SetScoreText();
        _uiManager.SetActive(UITYPE.SCORE, true);
        // Zoom-in is stopped before zoom-out starts so the two chains don't pull the camera toward
        // different targets in the same frame.
        _isStopZoomIn = true;
        _devilObj.gameObject.SetActive(false);
        _consumeLifeParticle.gameObject.SetActive(false);
        StartCoroutine(CoZoomOut());
        StartCoroutine(CoSetWhiteGround());
        StartCoroutine(CoSetVisiblePlayer());
        _playerManager.PlayAnim(PLAYER_ANIMATION_TYPE.START);
        yield return new WaitForSeconds(.5f);
        _smokeParticle.Stop(true);
        yield return new WaitForSeconds(1.5f);
        _playerManager.PlayAnim(PLAYER_ANIMATION_TYPE.IDLE);
        _isStopZoomOut = true;
        _smokeParticle.gameObject.SetActive(false);
        _lightMaskObj.SetActive(false);
        GameManager._isFirstStart = false;
    }

    /// <summary>
    /// Each frame adds 20° on z and starts a fresh instance, so one full turn takes 18 frames; the
    /// angle wraps to 0 when it reaches exactly 360.
    /// </summary>
    IEnumerator CoPlayerRotate()
    {
        if (_isPlayerScaleZero)
        {
            yield break;
        }

        _playerRotate = _playerTr.eulerAngles;
        _playerRotate.z += 20;
        if (_playerRotate.z == 360)
        {
            _playerRotate.z = 0;
        }

        _playerTr.eulerAngles = _playerRotate;
        yield return null;
        StartCoroutine(CoPlayerRotate());
    }

    /// <summary>
    /// Shrinks x and y by 0.015 per frame, about 67 frames from scale 1. It then waits 1.5 s and
    /// regrows by 0.1 per frame, about 10 frames; z scale is left untouched.
    /// </summary>
    IEnumerator CoPlayerScale()
    {
        Vector3 _playerScale = _playerTr.localScale;
        while (_playerScale.x > 0)
        {
            _playerScale.x -= 0.015f;
            _playerScale.y -= 0.015f;
            _playerTr.localScale = _playerScale;
            yield return null;
        }
        // The loop exits after the scale goes slightly below zero, so the value is clamped back to
        // exactly 0.
        _playerScale.x = 0;
        _playerScale.y = 0;
        _playerTr.localScale = _playerScale;
        _isPlayerScaleZero = true;
        yield return new WaitForSeconds(1.5f);
        while (_playerScale.x < 1)
        {
            _playerScale.x += 0.1f;
            _playerScale.y += 0.1f;
            _playerTr.localScale = _playerScale;
            yield return null;
        }

        _playerScale.x = 1;
        _playerScale.y = 1;
        _playerTr.localScale = _playerScale;
    }
    /// <summary>
    /// Fades the mask by 0.01 alpha per frame, about 100 frames from fully opaque, then hides its
    /// object.
    /// </summary>
    IEnumerator CoSetInVisibleMask()
    {
        Color _maskColor = _smokeMask.color;
        while (_maskColor.a > 0)
        {
            _maskColor.a -= 0.01f;
            _smokeMask.color = _maskColor;
            yield return new WaitForEndOfFrame();
        }

        _maskColor.a = 0;
        _smokeMask.color = _maskColor;
        _smokeMask.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// After a 1 s delay the mask is shown and faded up 0.01 per frame, then clamped to 1 because
    /// the steps overshoot.
    /// </summary>
    IEnumerator CoSetVisibleMask()
    {
        yield return new WaitForSeconds(1f);
        _smokeMask.gameObject.SetActive(true);
        Color _maskColor = _smokeMask.color;
        while (_maskColor.a < 1)
        {
            _maskColor.a += 0.01f;
            _smokeMask.color = _maskColor;
            yield return new WaitForEndOfFrame();
        }
        _maskColor.a = 1;
        _smokeMask.color = _maskColor;
    }
    
    /// <summary>
    /// Lowers the material alpha by 0.01 per frame until it reaches 0.
    /// </summary>
    IEnumerator CoSetInVisiblePlayer()
    {
        Color playerColor = _playerMaterial.color;
        while (playerColor.a > 0f)
        {
            playerColor.a -= 0.01f;
            _playerMaterial.color = playerColor;
            yield return new WaitForEndOfFrame();
        }
        playerColor.a = 0;
        _playerMaterial.color = playerColor;
    }

    /// <summary>
    /// Raises the alpha 0.05 per frame, about 20 frames from 0, and clamps it to 1.
    /// </summary>
    IEnumerator CoSetVisiblePlayer()
    {
        Color playerColor = _playerMaterial.color;
        while (playerColor.a < 1f)
        {
            playerColor.a += 0.05f;
            _playerMaterial.color = playerColor;
            yield return new WaitForEndOfFrame();
        }
        playerColor.a = 1;
        _playerMaterial.color = playerColor;
    }

    /// <summary>
    /// Vector2.Lerp drops z, so z is restored to -10 to keep the camera in front of the scene. The
    /// size eases toward 1.5 with the same factor.
    /// </summary>
    IEnumerator CoZoomIn()
    {
        if (_isStopZoomIn)
        {
            yield break;
        }
        Vector3 _targetPos = _playerTr.position;
        Vector3 _cameraPos = Vector2.Lerp(_cameraTr.position, _targetPos, _zoomSpeed * Time.deltaTime);
        _cameraPos.z = -10;
        _cameraTr.position = _cameraPos;
        if (_mainCamera.orthographicSize != _targetZoomSize)
        {
            _mainCamera.orthographicSize =
                Mathf.Lerp(_mainCamera.orthographicSize, _targetZoomSize, _zoomSpeed * Time.deltaTime);
        }
        yield return null;
        StartCoroutine(CoZoomIn());
    }

    /// <summary>
    /// Same stepping as CoZoomIn but toward the world origin, with the size easing back to the size
    /// saved in Start.
    /// </summary>
    IEnumerator CoZoomOut()
    {
        if (_isStopZoomOut)
        {
            yield break;
        }
        Vector3 _targetPos = Vector3.zero;
        Vector3 _cameraPos = Vector2.Lerp(_cameraTr.position, _targetPos, _zoomSpeed * Time.deltaTime);
        _cameraPos.z = -10;
        _cameraTr.position = _cameraPos;
        if (_mainCamera.orthographicSize != _targetZoomSize)
        {
            _mainCamera.orthographicSize =
                Mathf.Lerp(_mainCamera.orthographicSize, _defaultZoomSize, _zoomSpeed * Time.deltaTime);
        }
        yield return null;
        StartCoroutine(CoZoomOut());
    }
    
    /// <summary>
    /// Alpha rises 0.1 per frame, about 7 frames from 0, and is then clamped to 0.7 so rounding
    /// can't leave it above the target.
    /// </summary>
    IEnumerator CoSetBlackBackground()
    {
        _blackBackgroundSpriteRenderer.gameObject.SetActive(true);
        var _tempColor = _blackBackgroundSpriteRenderer.color;
        while (_tempColor.a < 0.7f)
        {
            _tempColor.a += 0.1f;
            _blackBackgroundSpriteRenderer.color = _tempColor;
            yield return new WaitForEndOfFrame();
        }
        _tempColor.a = 0.7f;
        _blackBackgroundSpriteRenderer.color = _tempColor;
    }
    
    /// <summary>
    /// Fades from the 0.7 set by CoSetBlackBackground in 0.1 steps, about 7 frames, then clamps to
    /// 0 and hides the sprite.
    /// </summary>
    IEnumerator CoSetWhiteGround()
    {
        var _tempColor = _blackBackgroundSpriteRenderer.color;
        while (_tempColor.a > 0)
        {
            _tempColor.a -= 0.1f;
            _blackBackgroundSpriteRenderer.color = _tempColor;
            yield return new WaitForEndOfFrame();
        }
        _tempColor.a = 0;
        _blackBackgroundSpriteRenderer.color = _tempColor;
        _blackBackgroundSpriteRenderer.gameObject.SetActive(false);
    }

    #endregion
}

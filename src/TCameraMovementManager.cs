/*
 * Drives the main camera during a shot with coroutines that restart themselves once per frame.
 * SetCameraMovement stores a target and zoom and starts the follow loop. That loop runs until
 * another class sets _isCameraMove false, then hands off to a reset loop that eases back to the
 * origin and the default zoom. The height watcher started by CheckBallHeight switches on a
 * vertical-only follow when the ball climbs high; _isTrajectoryMove selects a second vertical-only
 * follow with its own offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TCameraMovementManager : MonoBehaviour
{
    public TTrajectoryManager _tTrajectoryManager;
    public Camera _mainCamera;
    public Transform _ballTr;
    private Transform _cameraTr;
    [HideInInspector]
    public float _defaultZoomSize;
    [HideInInspector]
    public bool _isCameraMove;
    private bool _isHeightCameraMove;
    [HideInInspector]
    public bool _isTrajectoryMove;
    private float _smooth = 1f;
    private float _resetSmooth = 3.5f;
    private Vector3 _tempPos = Vector3.zero;
    private Transform _targetTr;
    private Vector3 _cameraPos = Vector3.zero;
    private float _targetZoom;

    private void Start()
    {
        // Cached so the reset loop and the height follow can return to the starting zoom.
        _defaultZoomSize = _mainCamera.orthographicSize;
        _cameraTr = _mainCamera.transform;
    }

    public void CheckBallHeight()
    {
        StartCoroutine(CoCheckBallHeight());
    }

    private IEnumerator CoCheckBallHeight()
    {
        // After one frame's wait, this polls every 0.1 s while the ball is flying. The watch ends
        // for the shot once the flag drops or the ball rises above 3.5.
        yield return null;
        if (!_tTrajectoryManager._isBallFlying)
        {
            yield break;
        }
        yield return new WaitForSeconds(0.1f);
        if (_ballTr.position.y > 3.5f)
        {
            _isHeightCameraMove = true;
            SetCameraMovement(_ballTr, _defaultZoomSize);
        }
        else
        {
            StartCoroutine(CoCheckBallHeight());
        }
    }

    public void SetCameraMovement(Transform _targetTr, float _targetZoom)
    {
        this._targetTr = _targetTr;
        this._targetZoom = _targetZoom;
        // A request while the loop runs only swaps the target and zoom and cancels height mode, so
        // the dwarf's zoom onto the ball turns a vertical follow into a full follow.
        if (!_isCameraMove)
        {
            _isCameraMove = true;
            StartCoroutine(CoCameraMovement());
        }
        else
        {
            _isHeightCameraMove = false;
        }
    }

    private IEnumerator CoCameraMovement()
    {
        yield return null;
        // Vertical modes keep the camera's x and chase only the target's y. Height mode uses 0
        // when the ball's y is below 0 and caps at 8.5; trajectory mode sits 3.6 below the target,
        // at most 4.5.
        if (_isHeightCameraMove || _isTrajectoryMove)
        {
            _tempPos.x = _cameraTr.position.x;
            _tempPos.y = _targetTr.position.y;
            _tempPos.z = _cameraTr.position.z;
            if (_isHeightCameraMove)
            {
                if (_ballTr.position.y < 0)
                {
                    _tempPos.y = 0;
                }

                if (_tempPos.y > 8.5f)
                {
                    _tempPos.y = 8.5f;
                }
            }
            else if (_isTrajectoryMove)
            {
                _tempPos.y -= 3.6f;
                if (_tempPos.y > 4.5f)
                {
                    _tempPos.y = 4.5f;
                }
            }
        }
        else
        {
            _tempPos.x = _targetTr.position.x;
            _tempPos.y = _targetTr.position.y;
            _tempPos.z = _targetTr.position.z;
        }
        // The blend factor is _smooth times the frame time, about 0.017 at 60 fps, so each frame
        // closes roughly 1.7% of the gap. Vector2.Lerp drops z, which is then forced to -10.
        _cameraPos = Vector2.Lerp(_cameraTr.position, _tempPos, _smooth * Time.deltaTime);
        _cameraPos.z = -10;
        _cameraTr.position = _cameraPos;
        if (_mainCamera.orthographicSize != _targetZoom)
        {
            _mainCamera.orthographicSize = Mathf.Lerp(_mainCamera.orthographicSize, _targetZoom, _smooth * Time.deltaTime);
        }

        // Each pass schedules the next one, so the loop ends only when _isCameraMove turns false.
        // The mode flags are cleared, so the next follow is a full follow unless a mode is set
        // again.
        if (!_isCameraMove)
        {
            _isHeightCameraMove = false;
            _isTrajectoryMove = false;
            StartCoroutine(CoSetDefaultCamera());
        }
        else
        {
            StartCoroutine(CoCameraMovement());
        }
        
    }

    private IEnumerator CoSetDefaultCamera()
    {
        yield return null;
        // A new follow started during the reset takes over, and this loop stops.
        if (_isCameraMove)
        {
            yield break;
        }
        // At 3.5 times the frame time the reset moves faster than the follow. Once x and y are
        // both within 0.005 of zero, position and zoom snap to their exact defaults.
        _cameraPos = Vector3.Lerp(_cameraTr.position, new Vector3(0, 0, -10), _resetSmooth * Time.deltaTime);
        _cameraPos.z = -10;
        _cameraTr.position = _cameraPos;
        _mainCamera.orthographicSize = Mathf.Lerp(_mainCamera.orthographicSize, _defaultZoomSize, _resetSmooth * Time.deltaTime);
        if (Mathf.Abs(_cameraPos.x) < 0.005f && Mathf.Abs(_cameraPos.y) < 0.005f)
        {
            Debug.Log("Set Default Camera Size");
            _cameraTr.position = new Vector3(0, 0, -10);
            _mainCamera.orthographicSize = _defaultZoomSize;
        }
        else
        {
            StartCoroutine(CoSetDefaultCamera());
        }
    }

}

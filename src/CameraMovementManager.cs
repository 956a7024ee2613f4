/*
 * Moves the orthographic camera toward a target and back to the origin with per-frame lerps, each
 * step a coroutine that restarts itself. CheckBallHeight polls the flying ball and switches to a
 * height-follow move once the ball climbs high, and SetCameraMovement starts or retargets the
 * follow loop. Clearing _isCameraMove from outside ends that loop and hands off to
 * CoSetDefaultCamera, whose speed depends on which mode flags were set.
 */
using UnityEngine;
using System.Collections;

public class CameraMovementManager : MonoBehaviour
{
    public Camera _mainCamera;
    public Transform _ballTr;

    [HideInInspector]
    public float _defaultZoomSize;

    Transform _cameraTr;

    [HideInInspector]
    public bool _isCameraMove;

    bool _isHeightCameraMove;
    [HideInInspector]
    public bool _isTrajectoryMove;
    [HideInInspector]
    public bool _isEarlyReset;
    [HideInInspector]
    public bool _isFail;

    [HideInInspector]
    public float _targetZoom;
    Transform _targetTr;

    float _smooth = 2f;
    float _resetSmooth = 3.5f;

    Vector3 _tempPos = Vector3.zero;
    Vector3 _cameraPos = Vector3.zero;

    void Start()
    {
        // Caches the camera's starting size as the zoom that resets return to.
        _defaultZoomSize = _mainCamera.orthographicSize;
        _cameraTr = _mainCamera.transform;
    }

    public void CheckBallHeight()
    {
        StartCoroutine(CoCheckBallHeight());
    }

    IEnumerator CoCheckBallHeight()
    {
        yield return null;

        if (GameManager._instance._isBallFlying == false)
        {
            yield break;
        }

        yield return new WaitForSeconds(0.1f);

        // Polls every 0.1 seconds plus a frame until the ball rises above 3.5 or stops flying.
        if (_ballTr.position.y > 3.5f)
        {
            _isHeightCameraMove = true;
            SetCameraMovement(_ballTr, _defaultZoomSize);
            yield break;
        }

        StartCoroutine(CoCheckBallHeight());
    }

    public void SetCameraMovement(Transform _targetTr, float _targetZoom)
    {
        this._targetTr = _targetTr;
        this._targetZoom = _targetZoom;

        if(!_isCameraMove)
        {
            _isCameraMove = true;
            StartCoroutine(CoCameraMovement());
        }
        else
        {
            // Retargeting while a move runs drops height-follow, so later frames track the new
            // target on both axes unless trajectory mode is set.
            _isHeightCameraMove = false;
        }
    }

    IEnumerator CoCameraMovement()
    {
        yield return null;

        if(_isHeightCameraMove || _isTrajectoryMove)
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
            }
            else if(_isTrajectoryMove)
            {                
                // Trajectory mode frames the target 3.6 below it, capped at 4.5: a target at y 9
                // gives a camera y of 4.5, and one at y 5 gives 1.4.
                _tempPos.y -= 3.6f;

                if(_tempPos.y > 4.5f)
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

        // The lerp factor is 2 times the frame time, so at 60 fps the camera closes about a
        // thirtieth of the remaining gap each frame. Vector2.Lerp drops z, which is then forced to
        // -10.
        _cameraPos = Vector2.Lerp(_cameraTr.position, _tempPos, _smooth * Time.deltaTime);
        _cameraPos.z = -10;
        _cameraTr.position = _cameraPos;

        if (_mainCamera.orthographicSize != _targetZoom)
        {
            _mainCamera.orthographicSize = Mathf.Lerp(_mainCamera.orthographicSize, _targetZoom, _smooth * Time.deltaTime);
        }

        if (_isCameraMove == false)
        {
            if(_isTrajectoryMove || _isEarlyReset || _isFail)
            {
                _resetSmooth = 3.5f;
            }
            else
            {
                // A factor of 60 times the frame time reaches 1 at 60 fps, so a plain end snaps
                // back almost at once, while trajectory, early reset and fail ease back at 3.5.
                _resetSmooth = 60f;
            }

            _isFail = false;
            _isEarlyReset = false;
            _isHeightCameraMove = false;
            _isTrajectoryMove = false;
            StartCoroutine(CoSetDefaultCamera());
            yield break;
        } 

        StartCoroutine(CoCameraMovement());
    }

    IEnumerator CoSetDefaultCamera()
    {
        yield return null;

        if (_isCameraMove)
        {
            yield break;
        }

        _cameraPos = Vector3.Lerp(_cameraTr.position, new Vector3(0, 0, -10), _resetSmooth * Time.deltaTime);
        _cameraPos.z = -10;
        _cameraTr.position = _cameraPos;
        _mainCamera.orthographicSize = Mathf.Lerp(_mainCamera.orthographicSize, _defaultZoomSize, _resetSmooth * Time.deltaTime);

        // Once the camera is within 0.005 of the origin on both axes, it snaps exactly there and
        // _targetZoom is zeroed. If a new move starts meanwhile, the reset aborts.
        if (Mathf.Abs(_cameraPos.x) < 0.005f && Mathf.Abs(_cameraPos.y) < 0.005f)
        {
            Debug.Log("Set Default Camera Size");
            _cameraTr.position = new Vector3(0, 0, -10);
            _mainCamera.orthographicSize = _defaultZoomSize;
            _targetZoom = 0;
            yield break;
        } 

        StartCoroutine(CoSetDefaultCamera());
    }
}

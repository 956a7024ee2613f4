/*
 * Handles two camera moments around the hole of the current ground entry in TStageManager.
 * SlowZoomCheck polls while the ball flies; once the ball is near the hole and moving slowly, it
 * asks the camera manager to zoom in on it. SetDwarfShout points the camera at the hole marker and
 * plays a timed celebration with the dwarf objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TDwarfManager : MonoBehaviour
{
    public Camera _mainCamera;
    public TStageManager _tStageManager;
    public TCameraMovementManager _tCameraMovementManager;
    public TTrajectoryManager _tTrajectoryManager;
    public Transform _cameraTr;
    public Transform _ballTr;
    public Rigidbody2D _ballRigid;
    public GameObject _dwarfObj;
    public Animator _dwarfParentAnimator;
    public Animator [] _dwarfAnimators;
    private Vector3 _cameraPos;
    private float _preDistance;
    private float _curDistance;
    private float _defaultZoomSize;
    private float _smooth = 1.5f;
    private float _maxZoomSize = 1f;

    public void SlowZoomCheck()
    {
        StartCoroutine(CoSlowZoomCheck());
    }

    private void Start()
    {
        _defaultZoomSize = _mainCamera.orthographicSize;
    }

    private IEnumerator CoSlowZoomCheck()
    {
        // Polls every 0.1 s and stops for good once flight ends or the zoom has fired.
        if (!_tTrajectoryManager._isBallFlying)
        {
            yield break;
        }
        float _dis = Vector2.Distance(_ballTr.position, _tStageManager._groundInfos[_tStageManager._curIndex]._holePos.position);
        // Both velocity components must be under 2 in size: a ball 2.5 units away moving at (1.5,
        // -1) triggers the zoom, while one moving at (2.5, 0) keeps polling.
        if (_dis < 3f)
        {
            if(Mathf.Abs(_ballRigid.velocity.x) < 2)
            {
                if(Mathf.Abs(_ballRigid.velocity.y) < 2)
                {
                    _preDistance = _dis;
                    // Orthographic size 1 is the same tight zoom used for the celebration.
                    _tCameraMovementManager.SetCameraMovement(_ballTr, _maxZoomSize);
                    yield break;
                }
            }
        }
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(CoSlowZoomCheck());
    }

    public void SetDwarfShout()
    {
        StartCoroutine(CoSetDwarfShout());
    }

    private IEnumerator CoSetDwarfShout()
    {
        _tCameraMovementManager.SetCameraMovement(_tStageManager._groundInfos[_tStageManager._curIndex]._holeSizePos, _maxZoomSize);
        // The dwarf group copies the marker's rotation and position, so it rises from the hole at
        // the hole's angle.
        _dwarfObj.transform.eulerAngles = _tStageManager._groundInfos[_tStageManager._curIndex]._holeSizePos.eulerAngles;
        _dwarfObj.transform.position = _tStageManager._groundInfos[_tStageManager._curIndex]._holeSizePos.position;
        _dwarfObj.SetActive(true);
        _dwarfParentAnimator.SetTrigger("GoUp");
        // Four animators are indexed, alternating two trigger names. The group is hidden after 3
        // s, longer than the 2.5 s next-field wait for perfect shots.
        _dwarfAnimators[0].SetTrigger("Success1");
        _dwarfAnimators[1].SetTrigger("Success2");
        _dwarfAnimators[2].SetTrigger("Success1");
        _dwarfAnimators[3].SetTrigger("Success2");
        yield return new WaitForSeconds(3f);
        _dwarfObj.SetActive(false);
        yield return null;
    }
}

/*
 * Tracks which ground entry is active and moves the ball, player and field between entries.
 * InitStage and CoNextField place the player one unit higher in z than the start marker and store
 * a respawn point 0.5 above it. Retry uses that point to put the ball back with its physics and
 * look restored. CoNextField runs after a hole: it advances _curIndex, slides the field left for
 * the next ground, then hands control to the tutorial's next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TStageManager : MonoBehaviour
{
    public PlayerManager _playerManager;
    public TBallManager _tBallManager;
    public TTrajectoryManager _tTrajectoryManager;
    public TCameraMovementManager _tCameraMovementManager;
    public GroundInfo[] _groundInfos;
    public GameObject _fieldObj;
    [HideInInspector]
    public int _curIndex;
    [HideInInspector]
    public float _nextStageDelay = 0.7f;
    private Vector3 _startPos = Vector3.zero;
    private Vector3 _tempPos = Vector3.zero;
    private float _gravityScale = 0.99f;

    public void InitStage()
    {
        _tempPos = _groundInfos[_curIndex]._startPos.position;
        _tBallManager.transform.position = _tempPos;
        _tempPos.z += 1;
        _playerManager.transform.position = _tempPos;
        _tempPos.z -= 1;
        _tempPos.y += 0.5f;
        // The ball is placed on the marker itself, while the respawn point sits 0.5 above it.
        _startPos = _tempPos;
    }

    public void Retry()
    {
        // The collider is off while the ball is teleported. Drag 0 and gravity 0.99 undo the
        // water's drag 3 and gravity 0.3, or the hole's gravity 0.
        _tBallManager._ballCollider.enabled = false;
        _tBallManager._ballRigidbody.drag = 0;
        _tBallManager._ballRigidbody.gravityScale = _gravityScale;
        _tBallManager.transform.position = _startPos;
        _tBallManager._ballCollider.enabled = true;
        _tBallManager._ballRigidbody.velocity = Vector2.zero;
        _tBallManager._ballRigidbody.angularVelocity = 0;
        // White undoes the clear colour the hole sets to hide the ball.
        _tBallManager._ballSpriteRenderer.color = Color.white;
        _tTrajectoryManager.SetPointGroup();
    }

    public Vector3 GetHolePos()
    {
        return _groundInfos[_curIndex]._holePos.position;
    }

    public IEnumerator CoNextField()
    {
        #region BallManager에서 Perfect Judge 후 값에 따라 로직 변경하도록 함
        // Perfect shots wait 2.5 s while the dwarf celebration plays; other shots wait 0.7 s.
        if (_tBallManager._isPerfect)
        {
            yield return new WaitForSeconds(2.5f);
        }
        else
        {
            yield return new WaitForSeconds(_nextStageDelay);
        }
        #endregion
        _tTrajectoryManager.ResetPoint();
        // The index advances before the check, so after the third hole _curIndex is 3 and no slide
        // happens, but the tutorial still advances.
        _curIndex++;
        _tCameraMovementManager._isCameraMove = false;
        if (_curIndex < 3)
        {
            float _t = 0;
            Vector3 _fieldPos = Vector3.zero;
            float _startX = _fieldObj.transform.position.x;
            // The field eases 20 units left. Each frame covers 3.5 times the frame time of the
            // remaining gap, about 6% at 60 fps, and the slide stops within 0.05 of the end.
            float _endX = _fieldObj.transform.position.x - 20;
            _playerManager.SetInvisiblePlayer();
            while (Mathf.Abs(_endX - _fieldPos.x) > 0.05f)
            {
                _t += Time.deltaTime;
                _fieldPos = _fieldObj.transform.position;
                _fieldPos.x = Mathf.Lerp(_fieldPos.x, _endX, 3.5f * Time.deltaTime);
                _fieldObj.transform.position = _fieldPos;
                yield return null;
            }
            // The ball is not moved here; Retry places it at this new _startPos.
            _startPos = _groundInfos[_curIndex]._startPos.position;
            _startPos.z += 1;
            _playerManager.transform.position = _startPos;
            _startPos.z -= 1;
            _startPos.y += 0.5f;
            _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.IDLE);
            _playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.MOVE);
            _playerManager.StartCoroutine(_playerManager.CoSetVisiblePlayer());
        }
        yield return new WaitForSeconds(1f);

        TutorialManager._instance.NextStep();
    }


}

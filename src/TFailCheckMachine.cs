/*
 * Watches a shot in flight and decides when it has failed without touching any out-of-bounds
 * trigger. MachineStart resets the counters and starts a loop that samples the ball every 0.5 s.
 * Each sample updates warning counters that climb on consecutive bad samples and drop to zero on a
 * good one. FailJudge compares each counter with its cut; on a match the loop calls
 * TBallManager.CoRetry. MachineStop only clears a flag, which the loop reads before and after each
 * wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TFailCheckMachine : MonoBehaviour
{
    public TStageManager _tStageManager;
    public TBallManager _tBallManager;
    public Transform _ballTr;
    public Rigidbody2D _ballRigid;
    private bool _isChecking;
    private Vector3 _holePos;

    private bool _isLog = false;
    private float _distance;
    private int _distanceWarning;
    private int _distanceVelocityWarning;
    private int _velocityWarning;
    private Vector3 _preBallPos;
    private float _ballDistance;
    private int _ballDistanceWarning;
    private float _defaultDelay = 0.5f;
    /// <summary>
    /// Cuts count consecutive samples, so at 0.5 s per sample a cut of 4 is about 2 s and a cut of
    /// 3 about 1.5 s.
    /// </summary>
    private int _distanceCut = 4;
    private int _distanceVelocityCut = 3;
    private int _velocityCut = 3;
    private int _ballDistanceCut = 3;

    public void MachineStart()
    {
        Logger("Machine --> Start");
        _isChecking = true;
        _holePos = _tStageManager.GetHolePos();
        ResetSaveValue();
        // Stopping earlier loops leaves a single check chain per shot, even if a previous loop is
        // still waiting.
        StopAllCoroutines();
        StartCoroutine(CoMachineCheck(_defaultDelay));
    }

    public void MachineStop()
    {
        Logger("Machine --> Stop");
        _isChecking = false;
    }

    private IEnumerator CoMachineCheck(float _delay)
    {
        if (!_isChecking)
        {
            yield break;
        }
        yield return new WaitForSeconds(_delay);
        if (!_isChecking)
        {
            yield break;
        }

        // Compares with the previous sample's distance: at 5.0 and then 5.2 from the hole the
        // warning grows, and any step closer resets it to zero.
        if(_distance < Vector3.Distance(_ballTr.position, _holePos))
        {
            _distanceWarning++;
            _distance = Vector3.Distance(_ballTr.position, _holePos);
            Logger("Machine --> Warning : Distance");
        }
        else
        {
            _distanceWarning = 0;
            _distance = Vector3.Distance(_ballTr.position, _holePos);
        }

        // Counts samples in which the ball is in a run of moving away and is now almost still.
        if (_distanceWarning > 0 && Mathf.Abs(_ballRigid.velocity.x) < 0.1f && Mathf.Abs(_ballRigid.velocity.y) < 0.1f)
        {
            _distanceVelocityWarning++;
            Logger("Machine --> Warning : Distance & Velocity");
        }
        else
        {
            _distanceVelocityWarning = 0;
        }

        // The reference position moves only after the ball travels 0.1 or more, so slow creep that
        // stays within 0.1 of it still counts as stuck.
        if (Vector3.Distance(_preBallPos, _ballTr.position) < 0.1f)
        {
            _ballDistanceWarning++;
            Logger("Machine --> Warning : Ball Distance");
        }
        else
        {
            _ballDistanceWarning = 0;
            _preBallPos = _ballTr.position;
        }

        // On failure the loop does not schedule itself again; the retry coroutine runs on the ball
        // manager's object.
        if (FailJudge())
        {
            _tBallManager.StartCoroutine(_tBallManager.CoRetry(0f));
        }
        else
        {
            Logger("Machine --> Checking");
            StartCoroutine(CoMachineCheck(_defaultDelay));
        }
    }

    private bool FailJudge()
    {
        // Checked in order, so only the first reason met is logged.
        if(_distanceWarning >= _distanceCut)
        {
            Logger("Machine --> Fail : Distance");
            return true;
        }
        else if(_distanceVelocityWarning >= _distanceVelocityCut)
        {
            Logger("Machine --> Fail : Distance & Velocity");
            return true;
        }
        else if(_velocityWarning >= _velocityCut)
        {
            Logger("Machine --> Fail : Velocity");
            return true;
        }
        else if(_ballDistanceWarning >= _ballDistanceCut)
        {
            Logger("Machine --> Fail : Ball Distance");
            return true;
        }
        return false;
    }

    private void ResetSaveValue()
    {
        _distance = Vector3.Distance(_ballTr.position, _holePos);
        _preBallPos = _ballTr.position;
        _distanceWarning = 0;
        _distanceVelocityWarning = 0;
        _velocityWarning = 0;
        _ballDistance = 0;
        _ballDistanceWarning = 0;
    }

    private void Logger(string _log)
    {
        // Logging is off unless _isLog is switched on in code.
        if (_isLog)
        {
            Debug.Log(_log);
        }
    }
}

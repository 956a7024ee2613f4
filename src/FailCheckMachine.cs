/*
 * Watches a moving ball on a repeating timer and reports a failure once it stops making progress.
 * MachineStart takes the hole position from StageModeManager or StageManager, resets the counters
 * and starts a coroutine. Every _defaultDelay seconds, that coroutine updates warning counters,
 * and when one reaches its cut it hands off to a practice, stage-mode or GameManager game-over
 * check and ends; otherwise it schedules itself again.
 */
using UnityEngine;
using System.Collections;

public class FailCheckMachine : MonoBehaviour {
	public GameManager _gameManager;
	public StageManager _stageManager;
	public BallManager _ballManager;

	public Transform _ballTr;
	public Rigidbody2D _ballRigid;

	[Header("Machine Delay")]
	[SerializeField]
	private float _defaultDelay = 0.5f;

	/// <summary>
	/// This is checked before and after each wait, so MachineStop ends the loop within one delay.
	/// </summary>
	private bool _isChecking = false;

	private Vector3 _holePos;

	// Only Debug
	private bool _isLog = false;

	#region Distance
	[Header("Distance")]
	private float _distance;
	private int _distanceWarning = 0;
	[SerializeField]
	private int _distanceCut = 4;
	#endregion
	#region Distance & Velocity
	[Header("Distance & Velocity")]
	private int _distanceVelocityWarning = 0;
	[SerializeField]
	private int _distanceVelocityCut = 3;
	#endregion
	#region Velocity
	[Header("Velocity")]
	private int _velocityWarning = 0;
	[SerializeField]
	private int _velocityCut = 3;
	#endregion
	#region Ball Speed
	[Header("Ball Speed")]
	private Vector3 _preBallPos;
	private float _ballDistance;
	private int _ballDistanceWarning = 0;
	[SerializeField]
	private int _ballDistanceCut = 3;

	#endregion

	public void MachineStart() {
		Logger("Machine --> Start");

		_isChecking = true;

		if(GameManager._instance._isStageMode)
		{
			_holePos = StageModeManager._instance.GetHolePos ();
		} else {
			_holePos = _stageManager.GetHolePos();
		}
		ResetSaveValue();

		// Prevents two check loops from running together when MachineStart is called again.
		StopAllCoroutines();
		StartCoroutine(CoMachineCheck( _defaultDelay ));
	}

	public void MachineStop() {
		Logger("Machine --> Stop");
		_isChecking = false;
	}

	private IEnumerator CoMachineCheck(float _delay) {
		if(_isChecking == false)
			yield break;

		yield return new WaitForSeconds( _delay );

		if(_isChecking == false)
			yield break;

		// A warning counts only when the ball moved farther from the hole and is below y 10.
		// _distance is refreshed every pass, so distances 3, 4, 5, 6, 7 give 4 warnings, which
		// fails at the default cut of 4.
		if(_distance < Vector3.Distance(_ballTr.position, _holePos))
		{
			if(_ballTr.position.y < 10f)
			{
				_distanceWarning ++;
				_distance = Vector3.Distance(_ballTr.position, _holePos);
				Logger("Machine --> Warning : Distance");
			} 
			else 
			{
				_distanceWarning = 0;
				_distance = Vector3.Distance(_ballTr.position, _holePos);
			}
		}
		else
		{
			_distanceWarning = 0;
			_distance = Vector3.Distance(_ballTr.position, _holePos);
		}

		// The velocity test runs only while a distance warning is active, and both axes must be
		// under 0.1 to count.
		if(_distanceWarning > 0)
		{
			if(Mathf.Abs(_ballRigid.velocity.x) < 0.1f)
			{
				if(Mathf.Abs(_ballRigid.velocity.y) < 0.1f)
				{
					_distanceVelocityWarning ++;
					Logger("Machine --> Warning : Distance & Velocity");
				}
				else
				{
					_distanceVelocityWarning = 0;
				}
			}
			else
			{
				_distanceVelocityWarning = 0;
			}
		}
		else
		{
			_distanceVelocityWarning = 0;
		}

		// The distance is measured from the last position that moved 0.1 or more, so small drifts
		// add up until they pass 0.1 and reset the count.
		if(Vector3.Distance(_preBallPos, _ballTr.position) < 0.1f)
		{
			_ballDistanceWarning ++;
			Logger("Machine --> Warning : Ball Distance");
		}
		else
		{
			_ballDistanceWarning = 0;
			_preBallPos = _ballTr.position;
		}

		if (FailJudge () == true) {
			// Practice mode is checked before stage mode, so a practice ball never reaches either
			// game-over check.
			if (_stageManager._isPracticeMode == true) {
				_ballManager.StartCoroutine(_ballManager.PracticeJudge(false, null));
				yield break;
			}
			if(GameManager._instance._isStageMode == true)
			{
				StageModeManager._instance.StartCoroutine(StageModeManager._instance.CoGameOverCheck(0f));
				yield break;
			}
			_gameManager.StartCoroutine (_gameManager.CoGameOverCheck ());
			yield break;
		} 
		else 
		{
			Logger ("Machine --> Checking");
			StartCoroutine (CoMachineCheck (_defaultDelay));
		}
	}

	private bool FailJudge() {
		if(_distanceWarning >= _distanceCut)
		{
			Logger("Machine --> Fail : Distance");
			return true;
		}
		if(_distanceVelocityWarning >= _distanceVelocityCut)
		{
			Logger("Machine --> Fail : Distance & Velocity");
			return true;
		}
		if(_velocityWarning >= _velocityCut)
		{
			Logger("Machine --> Fail : Velocity");
			return true;
		}
		if(_ballDistanceWarning >= _ballDistanceCut)
		{
			Logger("Machine --> Fail : Ball Distance");
			return true;
		}
		return false;
	}

	private void ResetSaveValue() {
		_distance = Vector3.Distance(_ballTr.position, _holePos);
		_preBallPos = _ballTr.position;

		_distanceWarning = 0;
		_distanceVelocityWarning = 0;
		_velocityWarning = 0;
		_ballDistance = 0f;
		_ballDistanceWarning = 0;
	}

	private void Logger(string _log) {
		if(_isLog == true)
			Debug.Log(_log);
	}
}

/*
 * Turns a touch drag into a golf-style putt. Pressing sets an anchor down-left of the finger.
 * Dragging aims and draws predicted ball positions from a pool of point objects. Releasing hands
 * the force to TPuttingManager.Putting. The shot is aborted instead by a release within 0.3 s of
 * the press, by a release while a cancel zone's animator is in its start state, or by three upward
 * swings of accelerometer y caught by the shake coroutines. Update owns the press state
 * (_isPressed, _isCancel, _earlyCheck) that the coroutines and the Cancel*Enter/Exit handlers
 * read. SetPointGroup must assign _points before a press.
 */
using UnityEngine;
using System.Collections;

public class TTrajectoryManager : MonoBehaviour
{
	
	public TCameraMovementManager 	_tCameraMovementManager;
	public TPuttingManager 			_tPuttingManager;
	public Camera 		 			_mainCamera;
	public PointInfo[]	 			_pointGroup1;
	public PointInfo[]	 			_pointGroup2;
	public Rigidbody2D				_ballRigidbody;

	public Animator					_cancelDownAnimator;
	public Animator					_cancelLeftAnimator;
	public GameObject 				_cancelDownObj;
	public GameObject 				_cancelLeftObj;
	public GameObject 				_cancelEffectObj;
	public Transform				_playerTr;

	/// <summary>
	/// After SetPointGroup, 0 means _points holds _pointGroup1 and 1 means _pointGroup2; on a shot
	/// Update uses it to clear the other pool.
	/// </summary>
	private int						_pointIndex = 1;
	/// <summary>
	/// Multiplier applied to the drag vector in GetForceFrom and GetForceShoot, so a drag of 5
	/// units yields a force of 8.5.
	/// </summary>
	private float 		 			_power = 1.7f;
	private Vector3 		 		_trajectoryStartPos = Vector3.zero;
	private Vector3 				_startScreenPos = Vector3.zero;
	private Vector3 		 		_beforePos = Vector3.zero;
	private Vector3 		 		_afterPos = Vector3.zero;
	/// <summary>
	/// White at half alpha; used for arc points from the first field point onward, and to fade the
	/// current arc after a shot.
	/// </summary>
	private Color		 			_invisibleColor = new Color(1f,1f,1f,0.5f);
	/// <summary>
	/// Lerp rate for the accelerometer average in CoCancelCheck; at 60 fps each frame moves the
	/// average about 0.8% toward the current reading.
	/// </summary>
	private float					_defaultSmooth = 0.5f;

	private PointInfo[]				_points;

	[HideInInspector]
	public bool						_isCanPutting;
	[HideInInspector]
	public bool						_isBallFlying;
	[HideInInspector]
	public bool						_isIgnoreDie = false;

	private bool					_isStopTimer = false;
	private bool 					_isPressed;
	private bool					_isNearHole;
	/// <summary>
	/// Seconds since the press, counted by CoEarlyIgnore until it passes 0.3; gates both the
	/// quick-release abort and the cancel zones.
	/// </summary>
	private float 					_earlyCheck;
	private bool					_isCancel;
	private Vector3					_tempPos;
	private bool					_isCancelDown;
	private bool					_isCancelLeft;
	private float					_averageY;
	/// <summary>
	/// Counts upward swings in CoShakeCheck, and three cancel the shot; _checkY holds the y reading
	/// at the last reversal and _checkTime the seconds since it.
	/// </summary>
	private int						_cancelConditionCount = 0;
	private float					_checkY;
	private E.DEVICE_STATE	  		_deviceState;
	private float					_checkTime;

	private Vector3					_rememberPos = Vector3.zero;


	/// <summary>
	/// Alternates _points between the two pools. On a shot Update fades the current pool and clears
	/// the other, so after the next call the new aim draws into the cleared pool while the last arc
	/// stays faded.
	/// </summary>
	public void SetPointGroup()
	{
		switch(_pointIndex)
		{
		case 0:
			_points = _pointGroup2;
			_pointIndex = 1;
			break;

		case 1:
			_points = _pointGroup1;
			_pointIndex = 0;
			break;
		}
	}



	// Update is called once per frame
	void Update ()
	{
		// Until putting is enabled, and while the tutorial is paused, Update neither aims nor
		// shoots.
		if(_isCanPutting == false || TutorialManager._instance._isPause == true)
			return;

		if(Input.GetMouseButtonDown(0) == true)
		{
			TutorialManager._instance._fingerObj1.SetActive(false);
			TutorialManager._instance._fingerObj2.SetActive(false);
			TutorialManager._instance._fingerObj3.SetActive(false);

			_isIgnoreDie = false;

			// The anchor sits 4 units left of and 6 below the finger and is stored in screen
			// space, so later ScreenToWorldPoint calls move it with the camera. Example: a press
			// at world (0,0) anchors at (-4,-6), and an unmoved finger already gives force
			// (4,6)*1.7 = (6.8,10.2).
			_trajectoryStartPos = _mainCamera.ScreenToWorldPoint(Input.mousePosition);
			_trajectoryStartPos.x -= 4f;
			_trajectoryStartPos.y -= 6f;
			_startScreenPos = _mainCamera.WorldToScreenPoint(_trajectoryStartPos);

			// Starting _beforePos at the anchor rather than the finger makes the drag check below
			// see a distance of about 7.2, so the arc is drawn on the press frame.
			_beforePos = _trajectoryStartPos;
			_isPressed = true;
			_isCancelDown = false;
			_isCancelLeft = false;

			_cancelDownObj.SetActive(true);
			_cancelLeftObj.SetActive(true);

			// Three coroutine chains start here: the shake watch, which ends when the press ends;
			// the pointer sampler, which ends on a cancel or once the ball flies; and the
			// early-release timer.
			CancelCheck();

			StartCoroutine(CoFingerHelpMachine());

			_earlyCheck = 0f;
			_isStopTimer = false;
			StartCoroutine(CoEarlyIgnore());
		}
		else if(Input.GetMouseButtonUp(0) == true)
		{
			// A release within 0.3 s of the press counts as a tap: the arc is hidden, the timer is
			// told to stop, and the hint for the current tutorial step comes back. This runs
			// before the _isPressed test.
			if(_earlyCheck <= 0.3f)
			{
				for(int i = 0; i < _points.Length; ++i)
				{
					_points[i].gameObject.SetActive(false);
				}
				_isStopTimer = true;

				_isCancel = false;
				_isPressed = false;
				_isCancelDown = false;
				_isCancelLeft = false;

				switch(TutorialManager._instance._tutorialStep)
				{
				case 1:
					TutorialManager._instance._fingerObj1.SetActive(true);
					break;

				case 2:
					TutorialManager._instance._fingerObj2.SetActive(true);
					break;

				case 3:
					TutorialManager._instance._fingerObj3.SetActive(true);
					break;
				}
				return;
			}

			if(_isPressed == false)
				return;

			_isPressed = false;

			// A shake cancel has already hidden the arc and played the effect in CoShakeCheck; the
			// release only restores the hint and clears the flag for the next press.
			if(_isCancel == true)
			{
				switch(TutorialManager._instance._tutorialStep)
				{
				case 1:
					TutorialManager._instance._fingerObj1.SetActive(true);
					break;

				case 2:
					TutorialManager._instance._fingerObj2.SetActive(true);
					break;

				case 3:
					TutorialManager._instance._fingerObj3.SetActive(true);
					break;
				}

				_isCancel = false;
				return;
			}

			// Releasing while a cancel zone's animator is still in its start state aborts the
			// putt. The down zone is checked first, and it also closes the left zone if that one
			// is open.
			if(_cancelDownAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Down_Start") == true)
			{
				_isCancelDown = false;

				for(int i = 0; i < _points.Length; ++i)
				{
					_points[i].gameObject.SetActive(false);
				}

				_tempPos = _playerTr.position;
				_tempPos.y += 1.7f;
				_cancelEffectObj.transform.position = _tempPos;
				// Turning the effect off and then on re-enables it even if it was still active, so
				// it replays from the start.
				_cancelEffectObj.SetActive(false);
				_cancelEffectObj.SetActive(true);

				_cancelDownAnimator.Play("Cancel_Down_End", -1, 0f);

				if(_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start") == true)
				{
					_cancelLeftAnimator.Play("Cancel_Left_End", -1, 0f);
					_isCancelLeft = false;
				}

				_tCameraMovementManager._isCameraMove = false;

				switch(TutorialManager._instance._tutorialStep)
				{
				case 1:
					TutorialManager._instance._fingerObj1.SetActive(true);
					break;

				case 2:
					TutorialManager._instance._fingerObj2.SetActive(true);
					break;

				case 3:
					TutorialManager._instance._fingerObj3.SetActive(true);
					break;
				}
				return;
			}
			else if(_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start") == true)
			{
				_isCancelLeft = false;

				for(int i = 0; i < _points.Length; ++i)
				{
					_points[i].gameObject.SetActive(false);
				}

				_tempPos = _playerTr.position;
				_tempPos.y += 1.7f;
				_cancelEffectObj.transform.position = _tempPos;
				_cancelEffectObj.SetActive(false);
				_cancelEffectObj.SetActive(true);

				_cancelLeftAnimator.Play("Cancel_Left_End", -1, 0f);

				_tCameraMovementManager._isCameraMove = false;

				switch(TutorialManager._instance._tutorialStep)
				{
				case 1:
					TutorialManager._instance._fingerObj1.SetActive(true);
					break;

				case 2:
					TutorialManager._instance._fingerObj2.SetActive(true);
					break;

				case 3:
					TutorialManager._instance._fingerObj3.SetActive(true);
					break;
				}
				return;
			}


			// Every abort path has returned above, so the shot is committed and no more input is
			// taken until _isCanPutting is set again.
			_isCanPutting = false;

			// The current arc stays visible but faded. The switch below deactivates the other pool
			// and resets its color, relying on the pairing of _pointIndex and _points that
			// SetPointGroup sets up.
			for(int i = 0; i < _points.Length; ++i)
			{
				_points[i]._pointSprite.color = _invisibleColor;
			}

			switch(_pointIndex)
			{
			case 0:
				for(int i = 0; i < _pointGroup2.Length; ++i)
				{
					_pointGroup2[i].gameObject.SetActive(false);
					_pointGroup2[i]._pointSprite.color = Color.white;
				}
				break;

			case 1:
				for(int i = 0; i < _pointGroup1.Length; ++i)
				{
					_pointGroup1[i].gameObject.SetActive(false);
					_pointGroup1[i]._pointSprite.color = Color.white;
				}
				break;
			}

			_tCameraMovementManager._isCameraMove = false;

			// The force runs from the screen-fixed anchor to _beforePos, the last pointer position
			// that moved at least 0.01 units, not to the raw release point.
			_tPuttingManager.Putting(GetForceShoot(_mainCamera.ScreenToWorldPoint(_startScreenPos), _beforePos));

			_cancelDownObj.SetActive(false);
			_cancelLeftObj.SetActive(false);
		}

		if(_isPressed == true)
		{
			_afterPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			// Moves under 0.01 world units are skipped so a still finger does not rebuild the arc;
			// this return ends Update for the frame.
			float distance = Vector3.Distance(_beforePos, _afterPos);
			if(distance < 0.01f)
				return;

			_beforePos = _afterPos;

			// The force points from the anchor to the finger, and this object is rotated to match
			// it; for example, force (6.8,10.2) gives atan2 ≈ 56.3 degrees.
			Vector3 force = GetForceFrom(_mainCamera.ScreenToWorldPoint(_startScreenPos), Camera.main.ScreenToWorldPoint(Input.mousePosition));

			float angle = Mathf.Atan2( force.y, force.x ) * Mathf.Rad2Deg;

			this.transform.eulerAngles = new Vector3(0, 0, angle);

			_isNearHole = false;

			// Plots from the ball's position using force divided by mass as the launch velocity;
			// the arc is not redrawn after a shake cancel.
			if(_isCancel == false)
				SetTrajectoryPoints(_ballRigidbody.transform.position, force / _ballRigidbody.mass);
		}
	}

	/// <summary>
	/// Arms the down cancel zone only after the 0.3 s early window, and does not restart
	/// Cancel_Down_Start if it is already playing; Update tests that state on release.
	/// </summary>
	public void CancelDownEnter()
	{
		if(_isPressed == false)
			return;

		if(_earlyCheck > 0.3f)
		{
			if(_cancelDownAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Down_Start") == false)
			{
				_cancelDownAnimator.Play("Cancel_Down_Start", -1, 0f);
				_isCancelDown = true;
			}
		}
	}

	/// <summary>
	/// Playing the end state disarms the cancel, because Update only checks for the start state.
	/// </summary>
	public void CancelDownExit()
	{
		if(_isPressed == false)
			return;

		if(_cancelDownAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Down_Start") == true)
		{
			_cancelDownAnimator.Play("Cancel_Down_End", -1, 0f);
			_isCancelDown = false;
		}
	}

	/// <summary>
	/// Follows the same rules as CancelDownEnter, for the left zone.
	/// </summary>
	public void CancelLeftEnter()
	{
		if(_isPressed == false)
			return;

		if(_earlyCheck > 0.3f)
		{
			if(_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start") == false)
			{
				_cancelLeftAnimator.Play("Cancel_Left_Start", -1, 0f);
				_isCancelLeft = true;
			}
		}
	}

	public void CancelLeftExit()
	{
		if(_isPressed == false)
			return;

		if(_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start") == true)
		{
			_cancelLeftAnimator.Play("Cancel_Left_End", -1, 0f);
			_isCancelLeft = false;
		}
	}

	/// <summary>
	/// Places pool points on a projectile path: start + v·t·(cos, sin) − (0, g·t²/2), where t
	/// starts at 0.01 and steps by speed·0.005. Indices above (int)speed + 12 are hidden. Example
	/// with mass 1 and force (6.8,10.2): speed ≈ 12.26, step ≈ 0.061, points 0–24 shown.
	/// </summary>
	private void SetTrajectoryPoints(Vector3 pStartPosition, Vector3 pVelocity)
	{
		float velocity = Mathf.Sqrt((pVelocity.x * pVelocity.x) + (pVelocity.y * pVelocity.y));
		float angle = Mathf.Rad2Deg * (Mathf.Atan2 (pVelocity.y, pVelocity.x));
		float time = 0;
		float timeDelta = velocity * 0.005f;
		int visibleCount = (int)velocity + 12;
		float firstMountainY = -10f;
		bool isFieldChanged = false;
		time += 0.01f;

		for(int i = 0; i < _points.Length; ++i)
		{
			if(_isNearHole == true)
				return;

			if(i > visibleCount)
			{
				_points[i].gameObject.SetActive(false);
				continue;
			}

			// Visible points are white until the first one flagged _isFieldOn; that point and
			// every later one are drawn at half alpha.
			_points[i]._pointSprite.color = Color.white;

			if(isFieldChanged == true)
			{
				_points[i]._pointSprite.color = _invisibleColor;
			}
			else if(_points[i]._isFieldOn == true)
			{
				isFieldChanged = true;
				_points[i]._pointSprite.color = _invisibleColor;
			}

			// A point above y 3.6 makes the camera follow the highest such point so far; -10 means
			// none was found.
			if(_points[i].transform.position.y > 3.6f)
			{
				if(_points[i].transform.position.y > firstMountainY)
				{
					firstMountainY = _points[i].transform.position.y;

					_tCameraMovementManager._isTrajectoryMove = true;

					_tCameraMovementManager.SetCameraMovement(_points[i].transform, _tCameraMovementManager._defaultZoomSize);
				}
			}

			// At the last visible or last pooled point, an arc with no high point stops camera
			// movement.
			if(i == visibleCount || i == _points.Length - 1)
			{
				if(firstMountainY == -10f)
				{
					_tCameraMovementManager._isCameraMove = false;
				}
			}

			Vector3 point = Vector3.zero;
			// The negated cos and sin are subtracted again when point is built, so x advances
			// along the velocity and y gains the upward term minus gravity's drop.
			float x = velocity * time * -Mathf.Cos (angle * Mathf.Deg2Rad);
			float y = 0;
			y = velocity * time * -Mathf.Sin (angle * Mathf.Deg2Rad) + ((Physics2D.gravity.magnitude * time * time) / 2);

			point = new Vector3 (pStartPosition.x - x, pStartPosition.y - y, -1);

			_points[i].transform.position = point;
			_points[i].gameObject.SetActive(true);

			time += timeDelta;
		}
	}

	/// <summary>
	/// Adds one frame's deltaTime to _earlyCheck per link and starts a fresh copy of itself until
	/// 0.3 s pass, or until a quick release sets _isStopTimer, which it clears on exit.
	/// </summary>
	private IEnumerator CoEarlyIgnore()
	{
		yield return null;

		if(_isStopTimer == true)
		{
			_isStopTimer = false;
			yield break;
		}

		_earlyCheck += Time.deltaTime;
		if(_earlyCheck > 0.3f)
		{
			_isStopTimer = false;
			yield break;
		}

		StartCoroutine(CoEarlyIgnore());
	}

	/// <summary>
	/// Seeds the running average with the current reading, so the first comparison is against the
	/// resting tilt.
	/// </summary>
	private void CancelCheck()
	{
		_averageY = Input.acceleration.y;

		StartCoroutine(CoCancelCheck());
	}

	/// <summary>
	/// Each frame while pressed, eases _averageY toward the reading. A reading more than 0.1 from
	/// the average starts CoShakeCheck, which waits for an upward swing if the reading fell below
	/// the average and a downward one otherwise.
	/// </summary>
	private IEnumerator CoCancelCheck()
	{
		if(_isPressed == false)
			yield break;

		yield return null;

		float _curY = Input.acceleration.y;
		_averageY = Mathf.Lerp(_averageY, _curY, _defaultSmooth * Time.deltaTime);

		if(Mathf.Abs(_averageY - Input.acceleration.y) > 0.1f)
		{
			if(Input.acceleration.y < _averageY)
			{
				_deviceState = E.DEVICE_STATE.UP;
			}
			else
			{
				_deviceState = E.DEVICE_STATE.DOWN;
			}

			_cancelConditionCount = 0;
			_checkTime = 0f;
			_checkY = Input.acceleration.y;

			StartCoroutine(CoShakeCheck());

			yield break;
		}

		StartCoroutine(CoCancelCheck());
	}

	/// <summary>
	/// Watches for swings of at least 0.15 in y from the last reversal, and only a rise in UP state
	/// adds to the count. Example: a trigger at -0.12, then 0.05, -0.12, 0.05, -0.12, 0.05 reaches
	/// 3 and cancels. If there is no reversal for 0.5 s, it rebases the average and goes back to
	/// CoCancelCheck.
	/// </summary>
	private IEnumerator CoShakeCheck()
	{
		if(_isPressed == false)
			yield break;

		yield return null;

		_checkTime += Time.deltaTime;

		switch(_deviceState)
		{
		case E.DEVICE_STATE.UP:
			if(_checkY + 0.15f <= Input.acceleration.y)
			{
				_checkY = Input.acceleration.y;
				_deviceState = E.DEVICE_STATE.DOWN;
				_checkTime = 0f;
				++_cancelConditionCount;
			}

			// The check comes after the increment, so the third rise cancels in the same frame.
			if(_cancelConditionCount >= 3)
			{
				_isCancel = true;

				for(int i = 0; i < _points.Length; ++i)
				{
					_points[i].gameObject.SetActive(false);
				}

				_tCameraMovementManager._isCameraMove = false;

				_tempPos = _playerTr.position;
				_tempPos.y += 1.7f;
				_cancelEffectObj.transform.position = _tempPos;
				_cancelEffectObj.SetActive(false);
				_cancelEffectObj.SetActive(true);
				yield break;
			}
			break;

		case E.DEVICE_STATE.DOWN:
			if(_checkY - 0.15f >= Input.acceleration.y)
			{
				_checkY = Input.acceleration.y;
				_deviceState = E.DEVICE_STATE.UP;
				_checkTime = 0f;
			}

			if(_cancelConditionCount >= 3)
			{
				_isCancel = true;

				for(int i = 0; i < _points.Length; ++i)
				{
					_points[i].gameObject.SetActive(false);
				}

				_tCameraMovementManager._isCameraMove = false;

				_tempPos = _playerTr.position;
				_tempPos.y += 1.7f;
				_cancelEffectObj.transform.position = _tempPos;
				_cancelEffectObj.SetActive(false);
				_cancelEffectObj.SetActive(true);
				yield break;
			}
			break;
		}


		if(_checkTime >= 0.5f)
		{
			_averageY = Input.acceleration.y;
			StartCoroutine(CoCancelCheck());
			yield break;
		}

		StartCoroutine(CoShakeCheck());
	}

	/// <summary>
	/// Returns the drag vector in the xy plane scaled by _power, with z dropped; GetForceShoot
	/// computes the same value for the release.
	/// </summary>
	private Vector2 GetForceFrom(Vector3 fromPos, Vector3 toPos)
	{
		return (new Vector2(toPos.x, toPos.y) - new Vector2(fromPos.x, fromPos.y)) * _power;
	}

	private Vector2 GetForceShoot(Vector3 fromPos, Vector3 toPos)
	{
		return (new Vector2(toPos.x, toPos.y) - new Vector2(fromPos.x, fromPos.y)) * _power;
	}

	/// <summary>
	/// Whites and hides both pools. It indexes _pointGroup2 with _pointGroup1's indices, so the
	/// second pool needs at least as many entries.
	/// </summary>
	public void ResetPoint()
	{
		for(int i = 0; i < _pointGroup1.Length; ++i)
		{
			_pointGroup1[i]._pointSprite.color = Color.white;
			_pointGroup1[i].gameObject.SetActive(false);

			_pointGroup2[i]._pointSprite.color = Color.white;
			_pointGroup2[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Every 0.1 s, records the pointer's world position in _rememberPos until a shake cancel or
	/// until the ball is flying.
	/// </summary>
	private IEnumerator CoFingerHelpMachine()
	{
		yield return new WaitForSeconds(0.1f);

		if(_isCancel == true || _isBallFlying == true)
			yield break;

		_rememberPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		StartCoroutine(CoFingerHelpMachine());
	}
}

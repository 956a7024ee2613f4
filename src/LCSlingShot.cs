/*
 * Turns a mouse drag into a launch force for a slingshot shot and previews the resulting path.
 * Update runs a small state machine that acts only while the game manager allows putting. A press
 * records the start point, and dragging recomputes the force vector and redraws the trajectory
 * line. Release hides the line, returns to Idle and raises the thrown event, so listeners can read
 * the force through GetForceVector.
 */
using UnityEngine;
using System;

public class LCSlingShot : MonoBehaviour {
	public GameManager _gameManager;

	public enum SlingshotState {
		Idle,
		UserPulling,
		BallFlying
	}
		
	[HideInInspector]
	public SlingshotState _SlingshotState;

	[HideInInspector]
	public Vector2 _ForceVector;

	public LineRenderer _TrajectoryLineRenderer; 
	public int _SegmentCount;

	public GameObject _BallToThrow; //ball to shot
	public float _ThrowSpeed;
	public float _MaxDistance;
	public float _MinDistance;
	private Vector3 _StartingTouchPoint;
	public event EventHandler _BallThrown;
	public void AddBallThrownEventHandler(EventHandler handler) {
		// Removing the handler first stops it from being subscribed twice, so each listener is
		// called once per throw.
		this._BallThrown -= handler;  
		this._BallThrown += handler;  
	}
	public Vector2 GetForceVector() {
		return _ForceVector; 
	}
	void Start() {
		_TrajectoryLineRenderer.sortingLayerName = "Foreground";
		_SlingshotState = SlingshotState.Idle; 
	}

	void Update() {
		if (!_gameManager._isCanPutting)
			return;
		switch (_SlingshotState) {
		case SlingshotState.Idle:
			InitializeBall();
			if (Input.GetMouseButtonDown (0)) {
				_SlingshotState = SlingshotState.UserPulling;
				_ForceVector = Vector2.zero;
				_StartingTouchPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				// Zeroing z means the drag distance uses only x and y.
				_StartingTouchPoint.z = 0f;
			}
			break;
		case SlingshotState.UserPulling:
			if (Input.GetMouseButton (0)) {
				Vector3 currentTouchPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition); 
				currentTouchPoint.z = 0f;
				// The vector runs from the current point back to the start, so dragging left aims
				// the shot right.
				Vector2 vecDistance = _StartingTouchPoint - currentTouchPoint;
				// Adding _MinDistance before clamping means even a zero drag gives at least the
				// minimum. For example, with a minimum of 1 and a maximum of 3, a drag of 2.5
				// becomes 3.5 and is clamped to 3.
				float distance = Mathf.Clamp (vecDistance.magnitude + _MinDistance, _MinDistance, _MaxDistance);
				_ForceVector = vecDistance.normalized * distance * _ThrowSpeed;
				Display_TrajectoryLineRenderer2 ();
			} else { 
				SetTrajectoryLineRenderersActive (false); 
				_SlingshotState = SlingshotState.Idle;
				if (_BallThrown != null) 
					this._BallThrown(this, System.EventArgs.Empty);  
			} 
			break;

		case SlingshotState.BallFlying:
			break;
		}
	}

	void InitializeBall() {
		_SlingshotState = SlingshotState.Idle;
	}

	// ----------- functions to predict
	void SetTrajectoryLineRenderersActive(bool active) {
		_TrajectoryLineRenderer.enabled = active;
	}

	void Display_TrajectoryLineRenderer2() {
		SetTrajectoryLineRenderersActive (true);
		Vector2[] trajectory = new Vector2[_SegmentCount];
		trajectory [0] = (Vector2)_BallToThrow.transform.position;
		for (int i = 1; i < _SegmentCount; ++i) {
			// Points are spaced five physics steps apart; with a fixedDeltaTime of 0.02, point i
			// falls at 0.1·i seconds.
			float time = i * Time.fixedDeltaTime * 5;
			// Uses the projectile formula p0 + v·t + ½·g·t², with no drag or collision terms.
			trajectory [i] = trajectory [0] + (_ForceVector) * time + 0.5f * Physics2D.gravity * Mathf.Pow (time, 2) ;
		}
		_TrajectoryLineRenderer.SetVertexCount (_SegmentCount); 
		for (int i = 0; i < _SegmentCount; ++i) { 
			_TrajectoryLineRenderer.SetPosition (i, trajectory [i]);
		}
	}
}

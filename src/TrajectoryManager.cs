/*
 * Turns a mouse or touch drag into a golf putt. A press sets an aim anchor offset from the finger,
 * dragging redraws a row of point objects along a projectile arc, and a release either cancels or
 * passes a scaled force to PuttingManager.Putting. A press also starts several self-chaining
 * coroutines that share _isPressed and related flags: one samples the aim every 0.1 s, one times a
 * 0.3 s window in which releases do not shoot, one watches the accelerometer for shakes, and one
 * places a flag guide over the hole. A drag is cancelled by a hard 3D touch, by three shakes, or
 * by releasing while a cancel animator is in its start state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TrajectoryManager : MonoBehaviour {
    // Main instance getter
    public static TrajectoryManager _instance;

    [HideInInspector]
    public PointInfo[] _points;                     // Trajectory point objects
    // Swap point effect
    public PointInfo[] _pointGroup1;
    public PointInfo[] _pointGroup2;

    public Camera _mainCamera;                      // Main camera object getter
    public GameManager _gameManager;
    public PuttingManager _puttingManager;
    public StageManager _stageManager;
    public CameraMovementManager _cameraMovementManager;
    public UIManager _uiManager;
    public Rigidbody2D _ballRigidbody;              // Golf ball rigidbody getter
    public Transform _playerTr;                     // Player object transform getter
    public SpriteRenderer _flagGuideSpriteRenderer;

    public Animator _cancelDownAnimator;
    public Animator _cancelLeftAnimator;
    public GameObject _cancelDownObj;
    public GameObject _cancelLeftObj;
    public GameObject _cancelEffectObj;
    
    private Vector3 _trajectoryStartPos;            // Holding the start positon to calculate shoot direction & force at start of dragging
    private bool _isPressed;                          // If false, calculation is disable
    private Vector3 _beforePos;                     // Before position of TouchPos
    private Vector3 _afterPos;                      // After position of TouchPos
    /// <summary>
    /// Scales drag distance in world units to force: a drag of (2, 1) gives (3.4, 1.7).
    /// </summary>
    private float _power = 1.7f;                    // For adjust shoot power
    private bool _isNearHole;                       // Check trajectory is near with hole
    private bool _isCancel;
    /// <summary>
    /// White at half alpha, used for points past the field and for every point once a shot is
    /// taken.
    /// </summary>
    private Color _invisibleColor = new Color(1f, 1f, 1f, 0.5f);
    private Vector3 _tempPos;
    [HideInInspector]
    public bool _isAdLifeTouch;
    
    [HideInInspector]
    public bool _isHoleGuardian;
    /// <summary>
    /// Armed on each press and cleared after one 3D-touch cancel or a shot, so a hard press cancels
    /// at most once per drag.
    /// </summary>
    private bool _isCheck3DTouch;
    private string _holeGuardian = "Guardian: False";

    /// <summary>
    /// Kept in screen space and turned back into world space on each use, so the aim anchor stays
    /// at the same spot on screen while the camera moves.
    /// </summary>
    private Vector3 _startScreenPos;                // Screen position of object pressed finger first
    private bool _isCancelDown;
    private bool _isCancelLeft;
    [HideInInspector]
    public bool _isControl1 = true;
    /// <summary>
    /// After SetPointGroup runs, 1 means _points holds group 2 and 0 means group 1; the shot
    /// clean-up in Update clears the group not in _points.
    /// </summary>
    private int _ingamePointIndex = 1;

    // For pencil aim
    private Vector3 _rememberPos = Vector3.zero;
    /// <summary>
    /// Multiplied by Time.deltaTime this gives a small lerp step, about 0.5 × 0.016 ≈ 0.008 per
    /// frame, so _averageY lags behind quick tilts.
    /// </summary>
    private float _defaultSmooth = 0.5f;

    // For cancel
    private float _averageY;
    /// <summary>
    /// Counts rising swings in CoShakeCheck; three of them cancel the drag.
    /// </summary>
    private int _cancelConditionCount;
    private float _checkY;
    private E.DEVICE_STATE _deviceState;
    /// <summary>
    /// Time since the last swing; at 0.5 s the shake check gives up and CoCancelCheck takes over
    /// again.
    /// </summary>
    private float _checkTime;

    // For early ignore stick flow
    private bool _isStopTimer;
    /// <summary>
    /// Seconds since the press, summed by CoEarlyIgnore; a release at 0.3 s or less does not shoot,
    /// and the cancel zones only arm after 0.3 s.
    /// </summary>
    private float _earlyCheck;

    // For flag guide
    Vector3 _holePos = Vector3.zero;
    Vector3 _flagPos = Vector3.zero;

    // Practice mode
    int _pointIndex = 1;

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }

    void Start() {
        
    }

    /// <summary>
    /// A touch with force 4 or more, while a drag is held and the check is armed, cancels it. The
    /// cancel vibrates, hides the points, stops camera follow and shows the cancel effect 1.7 above
    /// the player. Only UnityException is caught and logged.
    /// </summary>
    void LateUpdate() {
        try {
            if (InputManager.instance != null) {
                List<NativeTouch> inputs = InputManager.instance.touches;
                bool is3DTouched = false;
                if (inputs.Count > 0) {
                    foreach (NativeTouch touch in inputs) {
                        if (touch.force >= 4f) {
                            is3DTouched = true;
                            break;
                        }
                    }
                }

                if (_isPressed && _isCheck3DTouch && is3DTouched) {
                    Handheld.Vibrate();
                    _isCheck3DTouch = false;
                    _isCancel = true;
                    for (int i = 0; i < _points.Length; i++) {
                        _points[i].gameObject.SetActive(false);
                    }
                    _cameraMovementManager._isCameraMove = false;
                    _tempPos = _playerTr.position;
                    _tempPos.y += 1.7f;
                    _cancelEffectObj.transform.position = _tempPos;
                    // Switched off before on, so the effect is enabled again even if it is still
                    // active.
                    _cancelEffectObj.SetActive(false);
                    _cancelEffectObj.SetActive(true);
                    // The ad-life panel opens only with zero lives, the ad life unused and a
                    // positive PLAY_COUNT_FOR_FLOW preference.
                    if (_gameManager._life == 0 && !_gameManager._isAdLifeUse && PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) > 0) {
                        _uiManager.SetActive(E.UITYPE.ADLIFE, true);
                    }
                    return;
                } 
            }
        } catch (UnityException e) {
            Debug.LogError("caught " + e);
        }
    }

    /// <summary>
    /// From 0 it selects group 2 and stores 1; from 1 it selects group 1 and stores 0. Any other
    /// index leaves both unchanged.
    /// </summary>
    public void SetPointGroup() {
        switch (_ingamePointIndex) {
            case 0:
                _points = _pointGroup2;
                _ingamePointIndex = 1;
                break;
            case 1:
                _points = _pointGroup1;
                _ingamePointIndex = 0;
                break;
        }
    }

    /// <summary>
    /// Press, release and drag run in that order within one frame. On a release frame _isPressed is
    /// already false, so the drag block is skipped.
    /// </summary>
    void Update() {
        if (_isAdLifeTouch) return;

        // No input is read while putting is off, on first start, while paused or during the wind
        // tutorial.
        if (_gameManager._isCanPutting == false || GameManager._isFirstStart || _gameManager._isPause || _gameManager._isWindTutorial) return;
        
        // Detect mouse-click
        if(Input.GetMouseButtonDown(0)) {
            _gameManager._isIgnoreDie = false;
            // New putting
            _trajectoryStartPos = _mainCamera.ScreenToWorldPoint(Input.mousePosition);
            if (_isControl1) {
                _trajectoryStartPos.x -= 4;
                _trajectoryStartPos.y -= 6;
            } else {
                _trajectoryStartPos.x += 4;
                _trajectoryStartPos.y += 6;
            }
            _startScreenPos = _mainCamera.WorldToScreenPoint(_trajectoryStartPos);

            // Reset before position
            _beforePos = _trajectoryStartPos;

            // Per-press state is reset, and both cancel animators are put at the end of their end
            // clips (normalized time 1), so the cancel zones start idle.
            _isPressed = true;
            _isCancelDown = false;
            _isCancelLeft = false;
            _isCheck3DTouch = true;
            _cancelDownObj.SetActive(true);
            _cancelLeftObj.SetActive(true);
            _cancelDownAnimator.Play("Cancel_Down_End", -1, 1f);
            _cancelLeftAnimator.Play("Cancel_Left_End", -1, 1f);
            
            CancelCheck();
            // The aim sampler must be running before release, since the shot reads _rememberPos
            // rather than the release point.
            StartCoroutine(CoFingerHelpMachine());

            // Get hole position
            if (_gameManager._isStageMode) {
                // Read once per press, for CoFlagGuide.
                _holePos = StageModeManager._instance.GetHolePos();
            } else {
                _holePos = _stageManager.GetHolePos();
            }

            StartCoroutine(CoFlagGuide());

            // Reset before CoEarlyIgnore starts so each press gets its own 0.3 s window.
            _earlyCheck = 0;
            _isStopTimer = false;
            StartCoroutine(CoEarlyIgnore());
        }
        // Detect mouse-release
        else if(Input.GetMouseButtonUp(0)) {
            // A release within 0.3 s of the press is a tap. It hides the points, tells the timer
            // coroutine to stop, clears the cancel flags and does not shoot.
            if (_earlyCheck <= 0.3f) {
                for (int i = 0; i < _points.Length; i++) {
                    _points[i].gameObject.SetActive(false);
                }
                _isStopTimer = true;
                _isCancel = false;
                _isPressed = false;
                _isCancelDown = false;
                _isCancelLeft = false;
                return;
            }

            if (!_isPressed) return;
            
            _isPressed = false;
            
            // A drag already cancelled by 3D touch or shake ends here; clearing _isCancel lets the
            // next press draw points again.
            if (_isCancel) {
                _isCancel = false;
                return;
            }

            // The cancel decision reads the animator's current state name, so the down zone counts
            // only while Cancel_Down_Start is playing; the end clip then replays from its start.
            if (_cancelDownAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Down_Start")) {
                _isCancelDown = false;
                for (int i = 0; i < _points.Length; i++) {
                    _points[i].gameObject.SetActive(false);
                }
                _tempPos = _playerTr.position;
                _tempPos.y += 1.7f;
                _cancelEffectObj.transform.position = _tempPos;
                _cancelEffectObj.SetActive(false);
                _cancelEffectObj.SetActive(true);
                _cancelDownAnimator.Play("Cancel_Down_End", -1, 0f);

                // fail safe
                if (_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start")) {
                    _cancelLeftAnimator.Play("Cancel_Left_End", -1, 0f);
                    _isCancelLeft = false;
                }
                if (_gameManager._life == 0 && !_gameManager._isAdLifeUse && PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) > 0) {
                    _uiManager.SetActive(E.UITYPE.ADLIFE, true);
                }
                _cameraMovementManager._isCameraMove = false;
                return;
            } else if (_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start")) {
                // Acts like the down zone and is reached only when the down animator is not in its
                // start state.
                _isCancelLeft = false;
                for (int i = 0; i < _points.Length; i++) {
                    _points[i].gameObject.SetActive(false);
                }
                _tempPos = _playerTr.position;
                _tempPos.y += 1.7f;
                _cancelEffectObj.transform.position = _tempPos;
                _cancelEffectObj.SetActive(false);
                _cancelEffectObj.SetActive(true);
                _cancelLeftAnimator.Play("Cancel_Left_End", -1, 0f);
                if (_gameManager._life == 0 && !_gameManager._isAdLifeUse && PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) > 0) {
                    _uiManager.SetActive(E.UITYPE.ADLIFE, true);
                }
                _cameraMovementManager._isCameraMove = false;
                return;
            } else {
                // Shoot
                _gameManager._isCanPutting = false;
                // Putting is locked first, so Update ignores input until GameManager allows
                // putting again.
                _isCheck3DTouch = false;
                // Aims at _rememberPos, sampled up to 0.1 s before release, and redraws the arc
                // from that aim with the same GetForceFrom path as the drag preview.
                Vector3 shotDirection = GetForceFrom(_mainCamera.ScreenToWorldPoint(_startScreenPos), _rememberPos);
                SetTrajectoryPoints(_ballRigidbody.transform.position, shotDirection / _ballRigidbody.mass);
                // Unlike the preview, GetForceShoot reverses the vector in the second control mode
                // before it is handed to Putting.
                _puttingManager.Putting(GetForceShoot(_mainCamera.ScreenToWorldPoint(_startScreenPos), _rememberPos));
                for (int i = 0; i < _points.Length; i++) {
                    _points[i]._pointSprite.color = _invisibleColor;
                }

                // Remove trajectory
                // First. Check practice mode.
                if (_stageManager._isPracticeMode) {
                    // Clears, whitens and moves to the origin the group that the index marks as
                    // not in _points. The dimmed arc of this shot stays on screen, while the
                    // previous shot's arc is removed.
                    switch (_pointIndex) {
                        case 0:
                            for (int i = 0; i < _pointGroup2.Length; i++) {
                                _pointGroup2[i].gameObject.SetActive(false);
                                _pointGroup2[i]._pointSprite.color = Color.white;
                                _pointGroup2[i].transform.position = Vector3.zero;
                            }
                            break;
                        case 1:
                            for (int i = 0; i < _pointGroup1.Length; i++) {
                                _pointGroup1[i].gameObject.SetActive(false);
                                _pointGroup1[i]._pointSprite.color = Color.white;
                                _pointGroup1[i].transform.position = Vector3.zero;
                            }
                            break;
                    }
                } else {
                    // Second. Check control direction.
                    switch (_ingamePointIndex) {
                        // Same clean-up outside practice mode, keyed on the index that
                        // SetPointGroup flips.
                        case 0:
                            for (int i = 0; i < _pointGroup2.Length; i++) {
                                _pointGroup2[i].gameObject.SetActive(false);
                                _pointGroup2[i]._pointSprite.color = Color.white;
                                _pointGroup2[i].transform.position = Vector3.zero;
                            }
                            break;
                        case 1:
                            for (int i = 0; i < _pointGroup1.Length; i++) {
                                _pointGroup1[i].gameObject.SetActive(false);
                                _pointGroup1[i]._pointSprite.color = Color.white;
                                _pointGroup1[i].transform.position = Vector3.zero;
                            }
                            break;
                    }
                }
                _cancelDownObj.SetActive(false);
                _cancelLeftObj.SetActive(false);
            }
        }

        // The preview redraws only after the pointer has moved at least 0.01 world units from
        // _beforePos, the last drawn position.
        if (_isPressed) {
            _afterPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float distance = Vector3.Distance(_beforePos, _afterPos);

            if (distance < 0.01f) return;
            _beforePos = _afterPos;

            // Calculate shoot direction & power
            Vector3 direction = GetForceFrom(_mainCamera.ScreenToWorldPoint(_startScreenPos), Camera.main.ScreenToWorldPoint(Input.mousePosition));
            // Rotates this object about Z to the aim angle, e.g. a direction of (1, 1) gives 45
            // degrees.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            transform.eulerAngles = new Vector3(0f, 0f, angle);

            // Cleared before each redraw so the hole check in SetTrajectoryPoints starts fresh.
            _isNearHole = false;
            // Reaction for Touch
            if (!_isCancel) {
                SetTrajectoryPoints(_ballRigidbody.transform.position, direction / _ballRigidbody.mass);
            }
        }
    }

    /// <summary>
    /// Stores the world point under the pointer every 0.1 s, chaining a new coroutine each time,
    /// until a cancel or ball flight. It does not check _isPressed.
    /// </summary>
    IEnumerator CoFingerHelpMachine() {
        yield return new WaitForSeconds(0.1f);
        if(_isCancel || _gameManager._isBallFlying) {
            yield break;
        }
        _rememberPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        StartCoroutine(CoFingerHelpMachine());
    }

    /// <summary>
    /// Returns the X and Y difference from fromPos to toPos times _power; Z is dropped.
    /// </summary>
    Vector2 GetForceFrom(Vector3 fromPos, Vector3 toPos) {
        return (new Vector2(toPos.x, toPos.y) - new Vector2(fromPos.x, fromPos.y)) * _power;
    }

    /// <summary>
    /// Matches GetForceFrom in the first control mode and returns the opposite vector in the
    /// second.
    /// </summary>
    Vector2 GetForceShoot(Vector3 fromPos, Vector3 toPos) {
        if (_isControl1) {
            return (new Vector2(toPos.x, toPos.y) - new Vector2(fromPos.x, fromPos.y)) * _power;
        } else {
            return -(new Vector2(toPos.x, toPos.y) - new Vector2(fromPos.x, fromPos.y)) * _power;
        }
    }

    // Trajectory section

    void SetTrajectoryPoints(Vector3 pStartPosition, Vector3 pVelocity) {
        // Speed and angle come from pVelocity. Sample times start at 0.01 and grow by speed ×
        // 0.005, and points 0 to speed + 12 are used; e.g. speed 8 gives steps of 0.04 and points
        // 0 to 20, with later points hidden.
        float velocity = Mathf.Sqrt((pVelocity.x * pVelocity.x) + (pVelocity.y * pVelocity.y));
        float angle = Mathf.Rad2Deg * (Mathf.Atan2(pVelocity.y, pVelocity.x));
        float fTime = 0.01f;

        float timeStep = velocity * 0.005f;
        int maxPoints = (int)velocity + 12; // max trajectory ball count

        // Stays at -10 when no point is above 3.6, which switches camera movement off at the last
        // drawn index.
        float maxHeight = -10f;
        bool isSetAlpha = false;

        for (int n = 0; n < _points.Length; n++) {
            // 타겟 구해진 경우, 이후에는 계산 할 필요가 없으니까
            if (_isNearHole) return;

            // Points past the visible count are hidden and not moved.
            if (n > maxPoints) {
                _points[n].gameObject.SetActive(false);
                continue;
            } else {
                // Points stay white until the first one with _isFieldOn; that point and every
                // later one are half-transparent.
                _points[n]._pointSprite.color = Color.white;
                if (isSetAlpha) {
                    _points[n]._pointSprite.color = _invisibleColor;
                } else {
                    if(_points[n]._isFieldOn) {
                        isSetAlpha = true;
                        _points[n]._pointSprite.color = _invisibleColor;
                    }
                }
            
            // Zoom out camera if detect trajectory's target area
            if (_points[n].transform.position.y > 3.6f) {
                // Each point above 3.6 that is higher than all earlier ones moves the camera
                // toward it at the default zoom, so the camera ends on the highest of them.
                if (_points[n].transform.position.y > maxHeight) {
                    maxHeight = _points[n].transform.position.y;
                    _cameraMovementManager._isTrajectoryMove = true;
                    _cameraMovementManager.SetCameraMovement(_points[n].transform, _cameraMovementManager._defaultZoomSize);
                }
            }

            if (n == maxPoints || n == _points.Length - 1) {
                if (maxHeight == -10f) {
                    _cameraMovementManager._isCameraMove = false;
                }
            }

            Vector3 pos = Vector3.zero;
            // In the first mode the point is at start.x + v·t·cos(angle) and start.y +
            // v·t·sin(angle) − g·t²/2, with g the gravity magnitude. The second mode subtracts the
            // launch terms instead but keeps gravity pulling down, matching GetForceShoot's
            // reversal.
            float xF = velocity * fTime * -Mathf.Cos(angle * Mathf.Deg2Rad);
            float yF;
            if (_isControl1) {
                yF = velocity * fTime * -Mathf.Sin(angle * Mathf.Deg2Rad) + Physics2D.gravity.magnitude * fTime * fTime / 2.0f;
            } else {
                yF = velocity * fTime * -Mathf.Sin(angle * Mathf.Deg2Rad) - Physics2D.gravity.magnitude * fTime * fTime / 2.0f;
            }
            if (_isControl1) {
                pos = new Vector3(pStartPosition.x - xF, pStartPosition.y - yF, -1f);
            } else {
                pos = new Vector3(pStartPosition.x + xF, pStartPosition.y + yF, -1f);
            }
            _points[n].transform.position = pos;
            // With the hole guardian on, the first point failing DistanceCheck hides itself and
            // all later points. The loop then ends at the next index through _isNearHole.
            if (_isHoleGuardian) {
                // DistanceCheck 에서 true -> point on, false -> point off, call this function -> isNearHole true
                if (_stageManager.DistanceCheck(_points[n].transform.position)) {
                    _points[n].gameObject.SetActive(true);
                } else {
                    for(int idx = n; idx < _points.Length; idx++) {
                        _points[idx].gameObject.SetActive(false);
                    }
                    _isNearHole = true;
                }
            } else {
                _points[n].gameObject.SetActive(true);
            }
            fTime += timeStep;
            } // else end.
        }
    }

    /// <summary>
    /// Works only during a press after the 0.3 s window, starting Cancel_Down_Start from its
    /// beginning unless it is already playing. Release in Update cancels because it checks this
    /// animator state.
    /// </summary>
    public void CancelDownEnter() {
        if (_isPressed == false) return;
        if (_earlyCheck > 0.3f) {
            if (!_cancelDownAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Down_Start")) {
                _cancelDownAnimator.Play("Cancel_Down_Start", -1, 0f);
                _isCancelDown = true;
            }
        }
    }

    /// <summary>
    /// Plays Cancel_Down_End only when the start state is showing, so the down zone no longer
    /// cancels on release.
    /// </summary>
    public void CancelDownExit() {
        if (_isPressed == false) return;
        if (_cancelDownAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Down_Start")) {
            _cancelDownAnimator.Play("Cancel_Down_End", -1, 0f);
            _isCancelDown = false;
        }
    }

    /// <summary>
    /// Same rules as CancelDownEnter, for the left animator.
    /// </summary>
    public void CancelLeftEnter() {
        if (_isPressed == false) return;
        if (_earlyCheck > 0.3f) {
            if (!_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start")) {
                _cancelLeftAnimator.Play("Cancel_Left_Start", -1, 0f);
                _isCancelLeft = true;
            }
        }
    }

    /// <summary>
    /// Same rules as CancelDownExit, for the left animator.
    /// </summary>
    public void CancelLeftExit() {
        if (_isPressed == false) return;
        if (_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start")) {
            _cancelLeftAnimator.Play("Cancel_Left_End", -1, 0f);
            _isCancelLeft = false;
        }
    }
    
    /// <summary>
    /// Seeds the average with the current Y acceleration so tilt is measured from the pose at press
    /// time.
    /// </summary>
    void CancelCheck() {
        _averageY = Input.acceleration.y;
        StartCoroutine(CoCancelCheck());
    }

    /// <summary>
    /// Each frame of a press it eases _averageY toward the current reading. Once the reading is
    /// more than 0.1 from the average, it records UP if the reading fell below it or DOWN if above,
    /// resets the count and hands over to CoShakeCheck.
    /// </summary>
    IEnumerator CoCancelCheck() {
        if (_isPressed == false) {
            yield break;
        }

        yield return null;
        float _curY = Input.acceleration.y;

        _averageY = Mathf.Lerp(_averageY, _curY, _defaultSmooth * Time.deltaTime);
        if (Mathf.Abs(_averageY - Input.acceleration.y) > 0.1f) {
            // detect! up or down
            if (Input.acceleration.y < _averageY) {
                _deviceState = E.DEVICE_STATE.UP;
            } else {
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
    /// Counts swings of at least 0.15 from the last turning point: e.g. in UP from _checkY 0.2, a
    /// reading of 0.35 counts and switches to DOWN. A fall in DOWN switches back without counting.
    /// Three counts cancel like the 3D touch but without vibration.
    /// </summary>
    IEnumerator CoShakeCheck() {
        if(_isPressed == false) {
            yield break;
        }
        yield return null;

        _checkTime += Time.deltaTime;
        switch (_deviceState) {
            case E.DEVICE_STATE.UP:
                if (_checkY + 0.15f <= Input.acceleration.y) {
                    _checkY = Input.acceleration.y;
                    _deviceState = E.DEVICE_STATE.DOWN;
                    _checkTime = 0f;
                    _cancelConditionCount++;
                }
                if (_cancelConditionCount >= 3) {
                    _isCancel = true;
                    for(int i = 0; i < _points.Length; i++) {
                         _points[i].gameObject.SetActive(false);
                    }
                    _cameraMovementManager._isCameraMove = false;
                    _tempPos = _playerTr.position;
                    _tempPos.y += 1.7f;
                    _cancelEffectObj.transform.position = _tempPos;
                    _cancelEffectObj.SetActive(false);
                    _cancelEffectObj.SetActive(true);
                    if (_gameManager._life == 0 && !_gameManager._isAdLifeUse && PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) > 0) {
                        _uiManager.SetActive(E.UITYPE.ADLIFE, true);
                    }
                    yield break;
                }
                break;
            case E.DEVICE_STATE.DOWN:
                if(_checkY - 0.15f >= Input.acceleration.y) {
                    _checkY = Input.acceleration.y;
                    _deviceState = E.DEVICE_STATE.UP;
                    _checkTime = 0f;
                }
                if (_cancelConditionCount >= 3) {
                    _isCancel = true;
                    for(int i = 0; i < _points.Length; i++) {
                        _points[i].gameObject.SetActive(false);
                    }
                    _cameraMovementManager._isCameraMove = false;
                    _tempPos = _playerTr.position;
                    _tempPos.y += 1.7f;
                    _cancelEffectObj.transform.position = _tempPos;
                    _cancelEffectObj.SetActive(false);
                    _cancelEffectObj.SetActive(true);
                    if (_gameManager._life == 0 && !_gameManager._isAdLifeUse && PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) > 0) {
                        _uiManager.SetActive(E.UITYPE.ADLIFE, true);
                    }
                    yield break;
                }
                break;
        }

        // With no swing within 0.5 s, the average is reseeded and tilt watching starts over.
        if (_checkTime >= 0.5f) {
            _averageY = Input.acceleration.y;
            StartCoroutine(CoCancelCheck());
            yield break;
        }

        StartCoroutine(CoShakeCheck());
    }

    /// <summary>
    /// Adds each frame's delta until the sum passes 0.3 s, then hides the ad-life panel and stops.
    /// An early release sets _isStopTimer, which this clears when it stops.
    /// </summary>
    IEnumerator CoEarlyIgnore() {
        yield return null;
        if(_isStopTimer) {
            _isStopTimer = false;
            yield break;
        }
        _earlyCheck += Time.deltaTime;
        // 0.3초가 지난다면, 조작 가능!
        if (_earlyCheck > 0.3f) {
            _uiManager.SetActive(E.UITYPE.ADLIFE, false);
            _isStopTimer = false;
            yield break;
        }

        StartCoroutine(CoEarlyIgnore());
    }

    /// <summary>
    /// Each frame of a press, the guide is shown only when the camera is more than 6 above the
    /// hole, e.g. hole at y 0 and camera at y 7. On release it is hidden and the chain stops.
    /// </summary>
    IEnumerator CoFlagGuide() {
        yield return null;
        if(_isPressed == false) {
            _flagGuideSpriteRenderer.color = Color.clear;
            yield break;
        }

        // Must activation only when can't see hole. So check Y(bigger than)
        if (_mainCamera.transform.position.y > _holePos.y + 6f) {
            _flagGuideSpriteRenderer.color = Color.white;
        } else {
            _flagGuideSpriteRenderer.color = Color.clear;
        }

        // Height comes from the screen point 25 pixels up the left edge, 5 units in front of the
        // camera; X is taken from the hole.
        _flagPos = Camera.main.ScreenToWorldPoint(new Vector3(0f, 25f, 5f)); // Get corner position
        _flagPos.x = _holePos.x;
        _flagGuideSpriteRenderer.transform.position = _flagPos;

        StartCoroutine(CoFlagGuide());
    }

    /// <summary>
    /// Practice-mode form of SetPointGroup with the same index mapping, flipping _pointIndex.
    /// </summary>
    public void SetPracticePoint() {
        switch (_pointIndex) {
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

    /// <summary>
    /// Whitens and hides both groups with one index over the first group's length, so the second
    /// group needs at least as many points.
    /// </summary>
    public void ResetPoint() {
        for (int i = 0; i < _pointGroup1.Length; i++) {
            _pointGroup1[i]._pointSprite.color = Color.white;
            _pointGroup1[i].gameObject.SetActive(false);
        
            _pointGroup2[i]._pointSprite.color = Color.white;
            _pointGroup2[i].gameObject.SetActive(false);
        }
    }
}

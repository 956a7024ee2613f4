/*
 * Builds the playing fields in sequence and moves play from one to the next. Fields are prefabs
 * loaded from Resources as "Field_" plus a row index of GLManager.fieldDataTableList, grouped into
 * 40 shuffled buckets by field_level. InitStage, or SetJumpStage for a jump start, reads a stage
 * group's level and wind percentages from one of three tables, places the current field and calls
 * SetNextField to build the next one 20 units to its right. NextField slides the shared parent
 * _fieldObj 20 units left, destroys the old field, resets player and ball, then calls SetNextField
 * again. The two result-view methods only rebuild one stored field for display.
 */
using UnityEngine;

public class StageManager : MonoBehaviour {
	
	/// <summary>
	/// Resource folder prefix; the full load path is this plus "Field_" plus the field's row index
	/// in the field table.
	/// </summary>
	private const string _prefabPath = "Prefabs/Fields/ellania_new/";
	
	//for reference
	public GameManager _gameManager;
	public UIManager _uiManager;
	public BallManager _ballManager;
	public PlayerManager _playerManager;
	public CloudManager _cloudManager;
	public ParticleManager _particleManager;
	public CameraMovementManager _cameraMovementManager;
	public WindTutorialManager _windTutorialManager;
	
	//for use
	public GameObject _fieldObj;
	public GameObject _allFieldObj;
	public GameObject _playerObj;
	public BoxCollider2D _windCollider;
	public Material _playerMaterial;
	
	//for Wind2D
	public Transform _cloudGroupTr;
	public Material _cloudMaterial1;
	public Material _cloudMaterial2;
	
	//for State
	[HideInInspector] public int _curScore;
	[HideInInspector] public int _curStage;
	[HideInInspector] public float _windForce;
	[HideInInspector] public E.WIND_DIRECTION_TYPE _windDirectionType;
	
	/// <summary>
	/// Delay before a transition when the shot was neither a special score nor perfect.
	/// </summary>
	public float _nextStageDelay = 0.7f;
	
	//for NextField
	[HideInInspector] public bool _isPracticeMode;
	private int _ranFieldIndex;
	[HideInInspector] public int _curFieldIndex;
	private int _nextFieldIndex;
	
	//temp value
	private Vector3 _tempPos;
	private int _randomValue;
	[HideInInspector] public bool _isWindy;
	/// <summary>
	/// Starts true; CoNextField checks it after the special-score check to pick the 2.5 second
	/// delay.
	/// </summary>
	[HideInInspector] public bool _isPerfect = true;
	/// <summary>
	/// Slot counter: each field built by SetNextField sits at local x = 20 times this, under
	/// _fieldObj.
	/// </summary>
	private int _fieldCount;
	/// <summary>
	/// One list of field-table row indices per field_level, 0 to 39; each list is shuffled and read
	/// in order through the three level cursors.
	/// </summary>
	private System.Collections.Generic.List<int>[] _globalFieldList;
	private Vector3 _startPos = Vector3.zero;
	private float _startX;
	private float _endX;
	private bool _isJumpMode;
	
	//for Cache
	private Object _fieldPrefab;
	public GameObject _curFieldObj;
	public GameObject _nextFieldObj;
	/// <summary>
	/// Read cursors into the buckets for the group's first, second and third level; at -1 the next
	/// increment reads element 0, and ShuffleFields puts them back to -1.
	/// </summary>
	private int _firstLevelIndex = -1;			//init
	private int _secondLevelIndex = -1;			//init
	private int _thirdLevelIndex = -1;			//init
	/// <summary>
	/// Reapplied to the ball rigidbody on every reset, since other code may change it during a
	/// shot.
	/// </summary>
	private float _gravityScale = 0.99f;
	/// <summary>
	/// Stage at which jump mode wraps back after the last jump group; SetNextField then sets
	/// _curStage to one past this.
	/// </summary>
	private int _loopStartStage = 70;
	/// <summary>
	/// Defaults used until a stage table row is read; InitStage and SetJumpStage overwrite them
	/// from the first matching row.
	/// </summary>
	private int _stageMaximum = 5;
	private int _stageFirstLevel = 1;
	/// <summary>
	/// Percentages out of 100: with first 60 and second 30, rolls 1 to 60 pick the first level, 61
	/// to 90 the second, 91 to 100 the third.
	/// </summary>
	private int _stageFirstLevelPer = 100;
	private int _stageSecondLevel = 2;
	private int _stageThirdLevel = 3;
	/// <summary>
	/// Full and zero alpha for the player material; CoSetVisiblePlayer fades from the second to the
	/// first.
	/// </summary>
	private Color _visibleColor = new Color(1f, 1f, 1f, 1f);
	private Color _invisibleColor = new Color(1f, 1f, 1f, 0f);
	private int _stageGroupId;
	/// <summary>
	/// Jump table row that play returns to once the last jump group is passed.
	/// </summary>
	private int _jumpLoopStartStageGroupId;
	private int _stageSecondLevelPer;
	private int _stageThirdLevelPer;
	/// <summary>
	/// Wind percentages for strength 1, 2 and 3; all zero means no wind for the whole group.
	/// </summary>
	private int _stageWindPer1;
	private int _stageWindPer2;
	private int _stageWindPer3;
	private Color _tempColor;
	
	//for Result View
	public void InitStageForResultView() {
		// Rebuilds the last endless-mode field from PlayerPrefs for the result screen, without
		// parenting it to _fieldObj or building a next field.
		_uiManager._coinAnimator.SetTrigger("Down");
		_curFieldIndex = PlayerPrefs.GetInt("LAST_FIELD_INDEX");
		_gameManager._score = PlayerPrefs.GetInt("LAST_SCORE");
		ConditionCostumeManager._instance._perfectOneRoundCount = PlayerPrefs.GetInt("LAST_PERFECT_SCORE");
		// Equal scores mean this run set the high score, so the new-best tint, pollen particles
		// and label are shown in place of the plain best label.
		if(_gameManager._score == _gameManager._highScore){
			_uiManager._uiBackgroundImage.color = new Color32(253, 246, 188, 230);
			_particleManager.PlayParticle(E.PARTICLE_TYPE.POLLEN);
			_uiManager.SetActive(E.UITYPE.NEWBESTLABEL, true);
			_uiManager.SetActive(E.UITYPE.BESTLABEL, false);
		}
		_uiManager.SetScoreText();
		_uiManager.SetActive(E.UITYPE.PERFECT_SCORE, true);
		//create
		_fieldPrefab = Resources.Load(_prefabPath + "Field_" + _curFieldIndex);
		_curFieldObj = Instantiate(_fieldPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		_curFieldObj.SetActive(true);
		_curFieldObj.transform.localPosition = Vector3.zero;
		//start position
		_startPos = GroundInfoManager._instance.GetStartPos(_curFieldIndex);
		//set obj position
		_tempPos = _startPos;
		// The player sits one unit further back on z than the start point.
		_tempPos.z++;
		_playerObj.transform.position = _tempPos;
		//set Ball
		_ballManager._ballCollider.enabled = false;
		_ballManager._ballRigidbody.velocity = Vector2.zero;
		_ballManager._ballSpriteRenderer.color = Color.clear;
		_cloudManager.SetWindAnimation();
	}
	/// <summary>
	/// Same rebuild as InitStageForResultView but for the stage-mode field, with no score, UI or
	/// wind changes.
	/// </summary>
	public void InitStageForStageModeResultView() {
		_curFieldIndex = PlayerPrefs.GetInt("STAGEMODE_LAST_FIELD_INDEX");
		//create
		_fieldPrefab = Resources.Load(_prefabPath + "Field_" + _curFieldIndex);
		_curFieldObj = Instantiate(_fieldPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		_curFieldObj.SetActive(true);
		_curFieldObj.transform.localPosition = Vector3.zero;
		//start position
		_startPos = GroundInfoManager._instance.GetStartPos(_curFieldIndex);
		//set obj position
		_tempPos = _startPos;
		_tempPos.z++;
		_playerObj.transform.position = _tempPos;
		//set Ball
		_ballManager._ballCollider.enabled = false;
		_ballManager._ballRigidbody.velocity = Vector2.zero;
		_ballManager._ballSpriteRenderer.color = Color.clear;
	}
	
	//for start
	public void InitStage() {
		// Saved stage number, 0 when none; it picks the stage group below and is raised by each
		// SetNextField.
		_curStage = PlayerPrefs.GetInt("CurStage", 0);
		
		//init
		_globalFieldList = new System.Collections.Generic.List<int>[40];
		for(int i = 0; i < 40; i++){
			_globalFieldList[i] = new System.Collections.Generic.List<int>();
		}
		//assign
		int _fieldLevel = 0;
		// Row index i, not the field_level, is what the buckets store and what names the prefab.
		for(int i = 0; i < GLManager.fieldDataTableList.Count; i++){
			_fieldLevel = int.Parse(GLManager.fieldDataTableList[i]["field_level"].ToString());
			_globalFieldList[_fieldLevel].Add(i);
		}
		//shuffle
		ShuffleFields();
		
		// Expert table when the EXPERT flag is "TRUE" or more than 5 plays are saved; PLAY_COUNT
		// defaults to 1, so a new player gets the normal table. SetNextField applies the same test
		// on every call.
		if(PlayerPrefs.GetString("EXPERT", "FALSE").Equals("TRUE") || PlayerPrefs.GetInt("PLAY_COUNT", 1) > 5){
			// Picks the first group whose stage_maximum is not below _curStage: with maxima 10,
			// 25, 40 and _curStage 12, group 1 (maximum 25) is used. If no row matches, every
			// stage field keeps its current value.
			for(int i = 0; i < GLManager.expertStageDataTableList.Count; i++){
				if(int.Parse(GLManager.expertStageDataTableList[i]["stage_maximum"].ToString()) < _curStage){
					continue;
				}
				_stageGroupId = i;
				_stageMaximum = int.Parse(GLManager.expertStageDataTableList[i]["stage_maximum"].ToString());
				_stageFirstLevel = int.Parse(GLManager.expertStageDataTableList[i]["stage_first_level"].ToString());
				_stageFirstLevelPer = int.Parse(GLManager.expertStageDataTableList[i]["stage_first_level_per"].ToString());
				_stageSecondLevel = int.Parse(GLManager.expertStageDataTableList[i]["stage_second_level"].ToString());
				_stageSecondLevelPer = int.Parse(GLManager.expertStageDataTableList[i]["stage_second_level_per"].ToString());
				_stageThirdLevel = int.Parse(GLManager.expertStageDataTableList[i]["stage_third_level"].ToString());
				_stageThirdLevelPer = int.Parse(GLManager.expertStageDataTableList[i]["stage_third_level_per"].ToString());
				_stageWindPer1 = int.Parse(GLManager.expertStageDataTableList[i]["stage_wind_per1"].ToString());
				_stageWindPer2 = int.Parse(GLManager.expertStageDataTableList[i]["stage_wind_per2"].ToString());
				_stageWindPer3 = int.Parse(GLManager.expertStageDataTableList[i]["stage_wind_per3"].ToString());
				break;
			} 
		}else{
			for(int i = 0; i < GLManager.stageDataTableList.Count; i++){
				if(int.Parse(GLManager.stageDataTableList[i]["stage_maximum"].ToString()) < _curStage){
					continue;
				}
				_stageGroupId = i;
				_stageMaximum = int.Parse(GLManager.stageDataTableList[i]["stage_maximum"].ToString());
				_stageFirstLevel = int.Parse(GLManager.stageDataTableList[i]["stage_first_level"].ToString());
				_stageFirstLevelPer = int.Parse(GLManager.stageDataTableList[i]["stage_first_level_per"].ToString());
				_stageSecondLevel = int.Parse(GLManager.stageDataTableList[i]["stage_second_level"].ToString());
				_stageSecondLevelPer = int.Parse(GLManager.stageDataTableList[i]["stage_second_level_per"].ToString());
				_stageThirdLevel = int.Parse(GLManager.stageDataTableList[i]["stage_third_level"].ToString());
				_stageThirdLevelPer = int.Parse(GLManager.stageDataTableList[i]["stage_third_level_per"].ToString());
				_stageWindPer1 = int.Parse(GLManager.stageDataTableList[i]["stage_wind_per1"].ToString());
				_stageWindPer2 = int.Parse(GLManager.stageDataTableList[i]["stage_wind_per2"].ToString());
				_stageWindPer3 = int.Parse(GLManager.stageDataTableList[i]["stage_wind_per3"].ToString());
				break;
			} 
		}		
		
		//init
		if(GameManager._isFirstStart) {
			_ranFieldIndex = 0;
			_curFieldIndex = 0;
		}else{
			_uiManager.SetActive(E.UITYPE.LIFE, true);
			_ranFieldIndex = Random.Range(0, _globalFieldList[0].Count);
			_firstLevelIndex++;
			_curFieldIndex = _globalFieldList[0][_firstLevelIndex];
		}
		
		//create
		_fieldPrefab = Resources.Load(_prefabPath + "Field_" + _curFieldIndex);
		_curFieldObj = Instantiate(_fieldPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		_curFieldObj.SetActive(true);
		// Parenting to _fieldObj lets CoNextField move every field at once by tweening the parent.
		_curFieldObj.transform.parent = _fieldObj.transform;
		_curFieldObj.transform.localPosition = Vector3.zero;		
		//start position
		_tempPos = GroundInfoManager._instance.GetStartPos(_curFieldIndex);
		// The ball's parent, not the ball itself, is moved to the start point here.
		_ballManager.transform.parent.position = _tempPos;
		//set obj position
		_tempPos.z++;
		_playerObj.transform.position = _tempPos;
		// _startPos ends half a unit above the ground start at the original z; Retry and
		// CoSetPractice return the ball there.
		_tempPos.z--;
		_tempPos.y += 0.5f;
		_startPos = _tempPos;
		//next stage
		SetNextField(_curFieldIndex);
		//trajectory
		TrajectoryManager._instance.SetPointGroup();
		_gameManager._isCanPutting = true;
	}
	
	//for Jump Start
	public void SetJumpStage() {
		// Switches SetNextField to the jump table and its wrap-around until this object is reset.
		_isJumpMode = true;
		Destroy(_curFieldObj);
		Destroy(_nextFieldObj);
		_ballManager._ballCollider.enabled = false;
		
		// Restarts slot counting so this field sits at local x 0 and the next one at 20.
		_fieldCount = 0;
		// Drops the high score to the tens and steps back ten: high score 47 gives 4, then 3, then
		// 30; 85 gives 70, which reaches _loopStartStage.
		int _startStage = (_gameManager._highScore / 10 - 1) * 10; 
		if(_startStage >= _loopStartStage){
			// The stage counter is capped at the loop start, while the score is still set to the
			// uncapped value.
			_curStage = _loopStartStage;
		}else{
			_curStage = _startStage;
		}
		_gameManager._score = _startStage;
		
		// Picks the first jump group covering the start stage, or for starts at or past the loop,
		// the first covering _loopStartStage.
		for(int i = 0; i < GLManager.jumpStageDataTableList.Count; i++){
			if(_startStage >= _loopStartStage){
				if(int.Parse(GLManager.jumpStageDataTableList[i]["stage_maximum"].ToString()) < _loopStartStage){
					continue;
				}
				_jumpLoopStartStageGroupId = i;
			}else{
				if(int.Parse(GLManager.jumpStageDataTableList[i]["stage_maximum"].ToString()) < _startStage){
					continue;
				}
			}
			_stageGroupId = i;
			_stageMaximum = int.Parse(GLManager.jumpStageDataTableList[i]["stage_maximum"].ToString());
			_stageFirstLevel = int.Parse(GLManager.jumpStageDataTableList[i]["stage_first_level"].ToString());
			_stageFirstLevelPer = int.Parse(GLManager.jumpStageDataTableList[i]["stage_first_level_per"].ToString());
			_stageSecondLevel = int.Parse(GLManager.jumpStageDataTableList[i]["stage_second_level"].ToString());
			_stageSecondLevelPer = int.Parse(GLManager.jumpStageDataTableList[i]["stage_second_level_per"].ToString());
			_stageThirdLevel = int.Parse(GLManager.jumpStageDataTableList[i]["stage_third_level"].ToString());
			_stageThirdLevelPer = int.Parse(GLManager.jumpStageDataTableList[i]["stage_third_level_per"].ToString());
			_stageWindPer1 = int.Parse(GLManager.jumpStageDataTableList[i]["stage_wind_per1"].ToString());
			_stageWindPer2 = int.Parse(GLManager.jumpStageDataTableList[i]["stage_wind_per2"].ToString());
			_stageWindPer3 = int.Parse(GLManager.jumpStageDataTableList[i]["stage_wind_per3"].ToString());
			break;
		}
		// the loop's group, for a jump from below it too: the first whose maximum reaches the loop start stage
		for(int i = 0; i < GLManager.jumpStageDataTableList.Count; i++){
			if(int.Parse(GLManager.jumpStageDataTableList[i]["stage_maximum"].ToString()) >= _loopStartStage){
				_jumpLoopStartStageGroupId = i;
				break;
			}
		}
		// Same roll-and-cursor pick as SetNextField, but it sets the current field and has no
		// duplicate check; this relies on _globalFieldList built by InitStage.
		_randomValue = Random.Range(1, 101);
		if(_randomValue <= _stageFirstLevelPer){
			_firstLevelIndex++;
			// Cursor runs past the end of the bucket, so it wraps to the first entry without
			// reshuffling.
			if(_globalFieldList[_stageFirstLevel].Count == _firstLevelIndex){
				_firstLevelIndex = 0;
			}
			_curFieldIndex = _globalFieldList[_stageFirstLevel][_firstLevelIndex];
		} else if(_randomValue <= _stageSecondLevelPer + _stageFirstLevelPer){
			_secondLevelIndex++;
			if(_globalFieldList[_stageSecondLevel].Count == _secondLevelIndex){
				_secondLevelIndex = 0;
			}
			_curFieldIndex = _globalFieldList[_stageSecondLevel][_secondLevelIndex];
		} else {
			_thirdLevelIndex++;
			if(_globalFieldList[_stageThirdLevel].Count == _thirdLevelIndex){
				_thirdLevelIndex = 0;
			}
			_curFieldIndex = _globalFieldList[_stageThirdLevel][_thirdLevelIndex];
		}
		
		//create
		_fieldPrefab = Resources.Load(_prefabPath + "Field_" + _curFieldIndex);
		_curFieldObj = Instantiate(_fieldPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		_curFieldObj.transform.parent = _fieldObj.transform;
		_curFieldObj.transform.localPosition = new Vector3(_fieldCount * 20, 0f, 0f);
		_curFieldObj.SetActive(true);
		
		//init
		_startPos = GroundInfoManager._instance.GetStartPos(_curFieldIndex);
		// Player at z 2 and ball at z 1, 0.5 above the start point, which becomes _startPos for
		// retries.
		_startPos.z = 2f;
		_playerObj.transform.position = _startPos;
		
		//ball position
		_startPos.z--;
		_startPos.y += 0.5f;
		_ballManager.transform.position = _startPos;
		_ballManager._ballSpriteRenderer.color = Color.white;
		_ballManager._ballRigidbody.velocity = Vector2.zero;
		_ballManager._ballRigidbody.angularVelocity = 0;
		_ballManager._ballRigidbody.gravityScale = _gravityScale;
		_ballManager._ballCollider.enabled = true;
		//next stage
		SetNextField(_curFieldIndex);
	}
	
	//shuffle
	private void ShuffleFields() {
		//init
		_firstLevelIndex = -1;			
		_secondLevelIndex = -1;			
		_thirdLevelIndex = -1;	
		//field level shuffle
		int _tempIndex;
		int _tempValue;
		for(int i = 0; i < _globalFieldList.Length; i++){
			for(int ii = 0; ii < _globalFieldList[i].Count; ii++){
				_tempValue = _globalFieldList[i][ii];
				_tempIndex = UnityEngine.Random.Range(ii, _globalFieldList[i].Count);
				_globalFieldList[i][ii] = _globalFieldList[i][_tempIndex];
				_globalFieldList[i][_tempIndex] = _tempValue;
			}
		}
	}
	
	//auto play mode
	private System.Collections.IEnumerator AutoMode() {
		// Loops forever: the ball collider is turned off and a new transition starts every 4
		// seconds.
		_ballManager._ballCollider.enabled = false;
		NextField();
		yield return new WaitForSeconds(4f);
		StartCoroutine(AutoMode());
	}

	//next stage
	public void NextField() {
		// Wind is cleared before the transition so the old field's wind cannot act during it;
		// SetNextField rolls new wind later.
		_windCollider.enabled = false;
		_isWindy = false;
		StartCoroutine(CoNextField());
	}
	private System.Collections.IEnumerator CoNextField() {
		//reset practice button
		PracticeButtonDwarfManager._instance.Reset();
		
		//delay
		if(_gameManager._isSpecialScore){
			yield return new WaitForSeconds(3f);
		}else if(_isPerfect){
			yield return new WaitForSeconds(2.5f);
		}else{
			yield return new WaitForSeconds(_nextStageDelay);
		}
		// Hides and resets both trajectory point groups; _pointGroup2 is indexed with
		// _pointGroup1's length, so it must be at least as long.
		for(int i = 0; i < TrajectoryManager._instance._pointGroup1.Length; i++){
			TrajectoryManager._instance._pointGroup1[i]._pointSprite.color = Color.white;
			TrajectoryManager._instance._pointGroup1[i].gameObject.SetActive(false);
			TrajectoryManager._instance._pointGroup1[i].gameObject.transform.position = Vector3.zero;
			TrajectoryManager._instance._pointGroup2[i]._pointSprite.color = Color.white;
			TrajectoryManager._instance._pointGroup2[i].gameObject.SetActive(false);
			TrajectoryManager._instance._pointGroup2[i].gameObject.transform.position = Vector3.zero;
		}
		
		//init
		int _prevFieldIndex = _curFieldIndex;
		GameObject _prevFieldObj = _curFieldObj;
		_curFieldIndex = _nextFieldIndex;
		_curFieldObj = _nextFieldObj;
		// A field_waterfall value of "1" turns the waterfall sound on; any other value turns it
		// off.
		if(GLManager.fieldDataTableList[_curFieldIndex]["field_waterfall"].ToString().Equals("1")){
			SoundManager._instance.SetWaterfallSound(true);
		}else{
			SoundManager._instance.SetWaterfallSound(false);
		}
		float _t = 0f;
		Vector3 _fieldPos = Vector3.zero;
		_endX = _startX - 20f;
		_startX = _endX;
		_cameraMovementManager._isCameraMove = false;
		// Player is hidden during the slide and faded back in by SetPlayerVisible once placed on
		// the new field.
		_playerMaterial.color = _invisibleColor;
		StartCoroutine(CoCloudMove());
		
		Vector3 _targetPos = _fieldObj.transform.position; 
        // Exactly one slot width, so the prebuilt field at local x 20 times _fieldCount moves to
        // where the current field was.
        _targetPos.x -= 20f;        
        iTween.MoveTo(_fieldObj, iTween.Hash("position", _targetPos, "time", 1.5f, "easetype", iTween.EaseType.easeOutQuart));
		// Waits a little longer than the 1.5 second tween so the slide has ended before the old
		// field is destroyed.
		yield return new WaitForSeconds(1.6f);
		//destroy
		Destroy(_prevFieldObj);
		
		//start position
		_startPos = GroundInfoManager._instance.GetStartPos(_curFieldIndex);
		// Player one unit back on z; the next steps move z back and lift y by 0.5 for the ball.
		_startPos.z++;
		//set Player start position
		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.IDLE);
		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.MOVE);
		yield return new WaitForSeconds(0.1f);
		
		_playerObj.transform.position = _startPos;
		SetPlayerVisible(true);
		
		//ball position
		_startPos.z--;
		_startPos.y += 0.5f;
		_ballManager.transform.position = _startPos;
		_ballManager._ballSpriteRenderer.color = Color.white;
		_ballManager._ballRigidbody.velocity = Vector2.zero;
		_ballManager._ballRigidbody.angularVelocity = 0;
		_ballManager._ballRigidbody.gravityScale = _gravityScale;
		_ballManager._ballCollider.enabled = true;
		//next stage
		SetNextField(_curFieldIndex);
		//trajectory
		TrajectoryManager._instance.SetPointGroup();
		_gameManager._isCanPutting = true;
		// Offers the ad life only when lives are gone, it is unused this run and
		// PLAY_COUNT_FOR_FLOW is above 0.
		if(_gameManager._life == 0 && (!_gameManager._isAdLifeUse) && PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) > 0){
			_uiManager.SetActive(E.UITYPE.ADLIFE, true);
		}
		yield return new WaitForSeconds(1f);
		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.IDLE);
	}
	/// <summary>
	/// Clouds slide left and fade out for 0.5 seconds, are reset by CloudManager at x 5, then slide
	/// back toward 0 and fade in for 3 seconds.
	/// </summary>
	public System.Collections.IEnumerator CoCloudMove() {
		Vector3 _cloudPos = new Vector3(0f, 0f, 10f);
		float _time = 0;
		// Starting color is read from CostumeManager's material but written to this class's two
		// cloud materials.
		Color _cloudColor = CostumeManager._instance._cloudMaterial1.color;
		while (_time < 0.5f) {
			_time += Time.deltaTime;
			// Lerp by 10 times the frame time: at 60 fps each frame covers about a sixth of the
			// distance still left to -5.
			_cloudPos.x = Mathf.Lerp(_cloudPos.x, -5f, 10f * Time.deltaTime);
			_cloudGroupTr.position = _cloudPos;
			// Alpha falls 0.1 per frame, so the fade speed depends on frame rate; it is set to
			// exactly 0 after the loop.
			_cloudColor.a -= 0.1f;
			_cloudMaterial1.color = _cloudColor;
			_cloudMaterial2.color = _cloudColor;
			yield return null;
		}
        _cloudColor.a = 0f;
		_cloudMaterial1.color = _cloudColor;
		_cloudMaterial2.color = _cloudColor;
		_cloudPos.x = 0f;
		_cloudGroupTr.position = _cloudPos;
		
		//init
		_cloudManager.InitCloud();
			
		_cloudPos.x = 5f;
		_cloudGroupTr.position = _cloudPos;
		
		_time = 0;
		while (_time < 3f) {
			_time += Time.deltaTime;
			_cloudPos.x = Mathf.Lerp(_cloudPos.x, 0f, 1.5f * Time.deltaTime);
			_cloudGroupTr.position = _cloudPos;
			// Alpha rises 0.05 per frame, about 20 frames to full, and is pinned to 1 when the 3
			// seconds end.
			_cloudColor.a += 0.05f;
			_cloudMaterial1.color = _cloudColor;
			_cloudMaterial2.color = _cloudColor;
			yield return null;
		}
        _cloudColor.a = 1f;
		_cloudMaterial1.color = _cloudColor;
		_cloudMaterial2.color = _cloudColor;
	}
	/// <summary>
	/// Takes the current field index so the next field is never the same one.
	/// </summary>
	private void SetNextField(int fieldIndex) {
		_curStage++;
		_fieldCount++;
		//select wind
		_randomValue = Random.Range(1, 101);
		if(_stageWindPer1 == 0 && _stageWindPer2 == 0 && _stageWindPer3 == 0){
			SetWind(false, 0);
		}else{
			if(_stageWindPer1 != 0 && _randomValue <= _stageWindPer1){
				SetWind(true, 1);
			} else if(_stageWindPer2 != 0 && _randomValue <= _stageWindPer1 + _stageWindPer2){
				SetWind(true, 2);
			} else if(_stageWindPer3 != 0 && _randomValue <= _stageWindPer1 + _stageWindPer2 + _stageWindPer3){
				SetWind(true, 3);
			} else {
				SetWind(false, 0);
			}
		}
		//set stage level
		if(_isJumpMode){
			// Past the last jump group, play goes back to the loop group at stage 71; otherwise it
			// moves to the next row.
			if(_curStage > _stageMaximum){
				if(GLManager.jumpStageDataTableList.Count == _stageGroupId + 1){
					_stageGroupId = _jumpLoopStartStageGroupId;
					_curStage = _loopStartStage + 1;
				}else{
					_stageGroupId++;
				}
				_stageMaximum = int.Parse(GLManager.jumpStageDataTableList[_stageGroupId]["stage_maximum"].ToString());
				_stageFirstLevel = int.Parse(GLManager.jumpStageDataTableList[_stageGroupId]["stage_first_level"].ToString());
				_stageFirstLevelPer = int.Parse(GLManager.jumpStageDataTableList[_stageGroupId]["stage_first_level_per"].ToString());
				_stageSecondLevel = int.Parse(GLManager.jumpStageDataTableList[_stageGroupId]["stage_second_level"].ToString());
				_stageSecondLevelPer = int.Parse(GLManager.jumpStageDataTableList[_stageGroupId]["stage_second_level_per"].ToString());
				_stageThirdLevel = int.Parse(GLManager.jumpStageDataTableList[_stageGroupId]["stage_third_level"].ToString());
				_stageThirdLevelPer = int.Parse(GLManager.jumpStageDataTableList[_stageGroupId]["stage_third_level_per"].ToString());
				_stageWindPer1 = int.Parse(GLManager.jumpStageDataTableList[_stageGroupId]["stage_wind_per1"].ToString());
				_stageWindPer2 = int.Parse(GLManager.jumpStageDataTableList[_stageGroupId]["stage_wind_per2"].ToString());
				_stageWindPer3 = int.Parse(GLManager.jumpStageDataTableList[_stageGroupId]["stage_wind_per3"].ToString());
				// Each group change reshuffles and resets cursors, so the new group reads its
				// buckets from the front.
				ShuffleFields();
			}
		}else if(PlayerPrefs.GetString("EXPERT", "FALSE").Equals("TRUE") || PlayerPrefs.GetInt("PLAY_COUNT", 1) > 5){
			if(_curStage > _stageMaximum){
				// No wrap here: the group id just advances to the next table row.
				_stageGroupId++;
				_stageMaximum = int.Parse(GLManager.expertStageDataTableList[_stageGroupId]["stage_maximum"].ToString());
				_stageFirstLevel = int.Parse(GLManager.expertStageDataTableList[_stageGroupId]["stage_first_level"].ToString());
				_stageFirstLevelPer = int.Parse(GLManager.expertStageDataTableList[_stageGroupId]["stage_first_level_per"].ToString());
				_stageSecondLevel = int.Parse(GLManager.expertStageDataTableList[_stageGroupId]["stage_second_level"].ToString());
				_stageSecondLevelPer = int.Parse(GLManager.expertStageDataTableList[_stageGroupId]["stage_second_level_per"].ToString());
				_stageThirdLevel = int.Parse(GLManager.expertStageDataTableList[_stageGroupId]["stage_third_level"].ToString());
				_stageThirdLevelPer = int.Parse(GLManager.expertStageDataTableList[_stageGroupId]["stage_third_level_per"].ToString());
				_stageWindPer1 = int.Parse(GLManager.expertStageDataTableList[_stageGroupId]["stage_wind_per1"].ToString());
				_stageWindPer2 = int.Parse(GLManager.expertStageDataTableList[_stageGroupId]["stage_wind_per2"].ToString());
				_stageWindPer3 = int.Parse(GLManager.expertStageDataTableList[_stageGroupId]["stage_wind_per3"].ToString());
				ShuffleFields();
			}
		}else{
			if(_curStage > _stageMaximum){
				_stageGroupId++;
				_stageMaximum = int.Parse(GLManager.stageDataTableList[_stageGroupId]["stage_maximum"].ToString());
				_stageFirstLevel = int.Parse(GLManager.stageDataTableList[_stageGroupId]["stage_first_level"].ToString());
				_stageFirstLevelPer = int.Parse(GLManager.stageDataTableList[_stageGroupId]["stage_first_level_per"].ToString());
				_stageSecondLevel = int.Parse(GLManager.stageDataTableList[_stageGroupId]["stage_second_level"].ToString());
				_stageSecondLevelPer = int.Parse(GLManager.stageDataTableList[_stageGroupId]["stage_second_level_per"].ToString());
				_stageThirdLevel = int.Parse(GLManager.stageDataTableList[_stageGroupId]["stage_third_level"].ToString());
				_stageThirdLevelPer = int.Parse(GLManager.stageDataTableList[_stageGroupId]["stage_third_level_per"].ToString());
				_stageWindPer1 = int.Parse(GLManager.stageDataTableList[_stageGroupId]["stage_wind_per1"].ToString());
				_stageWindPer2 = int.Parse(GLManager.stageDataTableList[_stageGroupId]["stage_wind_per2"].ToString());
				_stageWindPer3 = int.Parse(GLManager.stageDataTableList[_stageGroupId]["stage_wind_per3"].ToString());
				ShuffleFields();
			}
		}
		
		//select field
		_randomValue = Random.Range(1, 101);
		while(true){
			if(_randomValue <= _stageFirstLevelPer){
				_firstLevelIndex++;
				if(_globalFieldList[_stageFirstLevel].Count == _firstLevelIndex){
					_firstLevelIndex = 0;
				}
				_nextFieldIndex = _globalFieldList[_stageFirstLevel][_firstLevelIndex];
			} else if(_randomValue <= _stageSecondLevelPer + _stageFirstLevelPer){
				_secondLevelIndex++;
				if(_globalFieldList[_stageSecondLevel].Count == _secondLevelIndex){
					_secondLevelIndex = 0;
				}
				_nextFieldIndex = _globalFieldList[_stageSecondLevel][_secondLevelIndex];
			} else {
				_thirdLevelIndex++;
				if(_globalFieldList[_stageThirdLevel].Count == _thirdLevelIndex){
					_thirdLevelIndex = 0;
				}
				_nextFieldIndex = _globalFieldList[_stageThirdLevel][_thirdLevelIndex];
			}
			
			//avoid duplicate
			if(_nextFieldIndex == fieldIndex){
				ShuffleFields();
			}else{
				break;
			}
		}
		
		//create
		_fieldPrefab = Resources.Load(_prefabPath + "Field_" + _nextFieldIndex);
		_nextFieldObj = Instantiate(_fieldPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		_nextFieldObj.transform.parent = _fieldObj.transform;
		// Under _fieldObj, which has slid 20 left per transition, so this lands one slot to the
		// right of the current field.
		_nextFieldObj.transform.localPosition = new Vector3(_fieldCount * 20, 0f, 0f);
		_nextFieldObj.SetActive(true);
	}
	/// <summary>
	/// The parameter shadows the _isWindy field, so the field is set through this.
	/// </summary>
	private void SetWind(bool _isWindy, int _power) {
		switch(_isWindy){
		case false:
			_windForce = 0f;
			_cloudManager.SetCloudSpeed(0, E.WIND_DIRECTION_TYPE.LEFT);
			_particleManager.CoSetWind(E.WIND_DIRECTION_TYPE.LEFT, 0);
			this._isWindy = false;
			break;
		case true:
			// Direction is a 50/50 pick; Random.Range with ints excludes the upper bound, so only
			// 0 or 1 comes back.
			_randomValue = Random.Range(0, 2);
			switch(_randomValue){
			case 0:
				_windDirectionType = E.WIND_DIRECTION_TYPE.LEFT;
				break;
			case 1:
				_windDirectionType = E.WIND_DIRECTION_TYPE.RIGHT;
				break;
			}
			// Strength 1, 2 and 3 map to wind forces 50, 75 and 100, with matching cloud speed,
			// particles and sound.
			switch(_power){
			case 1:
				_windForce = 50f;
				_cloudManager.SetCloudSpeed(1, _windDirectionType);
				_particleManager.CoSetWind(_windDirectionType, 1);
				SoundManager._instance.PlaySFX(E.SFXTYPE.WIND_WEAK);
				break;
			case 2:
				_windForce = 75f;
				_cloudManager.SetCloudSpeed(2, _windDirectionType);
				_particleManager.CoSetWind(_windDirectionType, 2);
				SoundManager._instance.PlaySFX(E.SFXTYPE.WIND_MEDIUM);
				break;
			case 3:
				_windForce = 100f;
				_cloudManager.SetCloudSpeed(3, _windDirectionType);
				_particleManager.CoSetWind(_windDirectionType, 3);
				SoundManager._instance.PlaySFX(E.SFXTYPE.WIND_STRONG);
				break;
			}
			this._isWindy = true;
			// The wind tutorial runs each time a windy field is set until the WIND_TUTORIAL flag
			// is no longer "FALSE".
			if(PlayerPrefs.GetString("WIND_TUTORIAL", "FALSE").Equals("FALSE")){
				_windTutorialManager.WindTutorial();	
			}
			break;
		}
	}
	
	//wind
	public void WindCheck() {
		// The wind collider is only turned on here, and only for a windy field.
		if(_isWindy){
			_windCollider.enabled = true;
		}
	}
	public void SetOffWindCollider() {
		if(!_isWindy){
			return;
		}
		_windCollider.enabled = false;
	}
	
	//for System
	public void Retry() {
		// Returns the ball to the start point of the current field without changing field or wind.
		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.IDLE);
		// Collider is off during the teleport and turned back on once the ball is in place.
		_ballManager._ballCollider.enabled = false;
		_ballManager._ballRigidbody.drag = 0f;
		_ballManager._ballRigidbody.gravityScale = _gravityScale;
		// Stage mode keeps its own start point in StageModeManager.
		if(_gameManager._isStageMode){
			_ballManager.transform.position = StageModeManager._instance._startPos;
		}else{
			_ballManager.transform.position = _startPos;
		}
		_ballManager._ballCollider.enabled = true;
		_ballManager._ballRigidbody.velocity = Vector2.zero;
		_ballManager._ballRigidbody.angularVelocity = 0;
		TrajectoryManager._instance.SetPointGroup();
		_gameManager._isCanPutting = true;
		// Ad life offer as in CoNextField, but never in stage mode.
		if((!_gameManager._isStageMode) && _gameManager._life == 0 && (!_gameManager._isAdLifeUse) && PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 0) > 0){
			_uiManager.SetActive(E.UITYPE.ADLIFE, true);
		}
	}
	/// <summary>
	/// False only when the point is within 2.5 units of the hole and not below its height. Hole
	/// (10, 2): point (11, 3) is about 1.41 away and higher, so false; point (11, 1) is also 1.41
	/// away but lower, so true.
	/// </summary>
	public bool DistanceCheck(Vector3 _pointPos) {
		float _distance = Vector3.Distance(_pointPos, GroundInfoManager._instance.GetHolePos(_curFieldIndex));
		if(_distance > 2.5f){
			return true;
		}else{
			if(GroundInfoManager._instance.GetHolePos(_curFieldIndex).y > _pointPos.y){
				return true;
			}
		}
		return false;
	}
	public Vector3 GetHolePos() {
		return GroundInfoManager._instance.GetHolePos(_curFieldIndex);
	}
	public void SetPlayerVisible(bool _isVisible) {
		// Hiding is instant; showing is a fade by CoSetVisiblePlayer.
		switch(_isVisible){
		case false:
			_playerMaterial.color = _invisibleColor;
			break;
		case true:
			StartCoroutine(CoSetVisiblePlayer());
			break;
		}
	}
	private System.Collections.IEnumerator CoSetVisiblePlayer() {
		_tempColor = _invisibleColor;
		while(_tempColor.a < 1){
			// Alpha rises 0.1 every 0.1 seconds, about one second in all; the final assignment
			// sets alpha to exactly 1, since the float steps may not land on 1.
			_tempColor.a += 0.1f;
			_playerMaterial.color = _tempColor;
			yield return new WaitForSeconds(0.1f);
		}
		_playerMaterial.color = _visibleColor;
	}
	/// <summary>
	/// Switches into practice on the same field, timed as 0.5, 0.1, 1.3 and 0.7 seconds, then the
	/// ball reset, then 2 more seconds before the result UI is hidden.
	/// </summary>
	public System.Collections.IEnumerator CoInitPracticeMode() {
		_isPracticeMode = true;
		_gameManager._isPlaying = true;
		//trajectory
		TrajectoryManager._instance.ResetPoint();
		//ui
		if(PlayerPrefs.GetString("NEW_FIRST_PRACTICE", "FALSE").Equals("TRUE")){
			PlayerPrefs.SetString("NEW_FIRST_PRACTICE", "FALSE");
		}else{
			_uiManager.PlayPracticeCountingAnim();
		}
		_uiManager.SetActive(E.UITYPE.PERFECT_SCORE, false);
		_uiManager.SetActive(E.UITYPE.EVERYPLAY_PRACTICE, true);
		yield return new WaitForSeconds(0.5f);
		_uiManager.PlayUIAnimation(E.UI_ANIM_TYPE.PRACTICE_PLAY);
		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.IDLE);
		yield return new WaitForSeconds(0.1f);
		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.START);
		yield return new WaitForSeconds(1.3f);
		_uiManager._practiceTextObj.SetActive(true);
		yield return new WaitForSeconds(0.7f);
		//for practice
		StartCoroutine(CoSetPractice());
		yield return new WaitForSeconds(2f);
		//ui
		_uiManager._practiceTextObj.SetActive(false);
		_uiManager.SetActive(E.UITYPE.RESTART, false);
		_uiManager.SetActive(E.UITYPE.PRACTICE, false);
		_uiManager.SetActive(E.UITYPE.GAMECENTERRESULT, false);
		_uiManager.SetActive(E.UITYPE.EVERYPLAY_RESULT_MENU, false);
		_uiManager.SetActive(E.UITYPE.EVERYPLAY_RESULT_LINK, false);
		_uiManager.SetActive(E.UITYPE.NEWBESTLABEL, false);
		_uiManager.SetActive(E.UITYPE.BESTLABEL, false);
		_uiManager._labelAnimator1.gameObject.SetActive(false);
		_uiManager._labelAnimator2.gameObject.SetActive(false);
		yield return null;
	}
	/// <summary>
	/// Puts the ball back at _startPos with no motion and the wind collider off; _isWindy is left
	/// as it is, so WindCheck can turn the collider back on.
	/// </summary>
	public System.Collections.IEnumerator CoSetPractice() {
		if(_cameraMovementManager._isCameraMove){
			_cameraMovementManager._isCameraMove = false;
		}
		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.IDLE);
		_windCollider.enabled = false;
		_ballManager._ballCollider.enabled = false;
		_ballManager._ballRigidbody.drag = 0f;
		_ballManager._ballRigidbody.gravityScale = _gravityScale;
		_ballManager.transform.position = _startPos;
		_ballManager._ballCollider.enabled = true;
		_ballManager._ballRigidbody.velocity = Vector2.zero;
		_ballManager._ballSpriteRenderer.color = Color.white;
		_ballManager._ballRigidbody.angularVelocity = 0;
		TrajectoryManager._instance.SetPracticePoint();
		_gameManager._isCanPutting = true;
		yield return null;
	}
}

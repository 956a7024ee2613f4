/*
 * Runs the gacha screen. A gacha click spends 500 coins and draws a costume by probability. It
 * sets the gem texture for that costume's grade, records whether the costume is new, and saves it
 * as owned. Setting gotchaCostumeId then refreshes the name and thumbnail. A dwarf animation event
 * starts a coroutine that shrinks the orthographic camera to a target size for the screen's aspect
 * ratio, then fires the ShowResult trigger. onShowResult shows the result panel and re-enables the
 * Escape handler. Every coin change updates the UI and is saved, and leaving the screen writes
 * PlayerPrefs flags before loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GotchaManager : MonoBehaviour {
  /// <summary>
  /// Awake sets this and OnDestroy clears it, so it points at the live manager only while one
  /// exists.
  /// </summary>
  public static GotchaManager _instance = null;
  int _gotchaCostumeId;
  /// <summary>
  /// The thumbnail changes only when the id is below the sprite array length and the sprite is
  /// non-null. Otherwise the previous image stays.
  /// </summary>
  public int gotchaCostumeId {
    get { return _gotchaCostumeId; }
    set {
      _gotchaCostumeId = value;

      if (_costumeNameText) {
        _costumeNameText.text = gotchaCostumeName;
      }

      if(_costumeImage) {
        ImageContainerManager _imageContainerManager = DontDestroyManager.instance._imageContainerManager;
        if (_gotchaCostumeId < _imageContainerManager._costumeTumbSprites.Length) {
          Sprite _tempSprite = _imageContainerManager._costumeTumbSprites[_gotchaCostumeId];
          if (_tempSprite != null) {
            _costumeImage.sprite = _tempSprite;
          }
        }
      }
    }
  }

  int _coin;
  /// <summary>
  /// Every assignment saves, including the initial load in Start. For example, 500 shows the
  /// regotcha button and 499 hides it.
  /// </summary>
  public int coin {
    get { return _coin; }
    set {
      _coin = value;
      if (_coinText != null) {
	_coinText.text = _coin.ToString();
      }

      if (_regotchaButton != null) {
	bool _interactable = _coin >= 500;
	_regotchaButton.SetActive (_interactable);
      }

      GLManager.SaveDataForGotcha ();
    }
  }

  public string gotchaCostumeName {
    get { return GLManager.costumeDataTableList [gotchaCostumeId] ["Cos_Name"].ToString (); }
  }

  public Canvas _mainCanvas;
  public Animator _mainAnimator;
  public Animator _gotchaButtonAnimator;
  public Animator _gotchaAnimator;

  public GameObject _defaultPanel;
  public GameObject _gotchaPanel;
  public GameObject _resultPanel;
  public Texture2D[] _resultPotGems;
  public Material _resultPotGemMaterial;

  public GameObject _gotchaButton;
  public GameObject _regotchaButton;

  public Image _costumeImage;
  public Text _costumeNameText;
  public Text _coinText;

  public GameObject _pollenParticleSystem;
  public GameObject _newEffect;
  public GameObject _dwarfObject;
  public GameObject _dwarfCelebrationObject;
  public GameObject _dwarfCelebrationRight;
  public GameObject _dwarfCelebrationLeft;

  public float _cameraZoomInDelayTime;
  public float _cameraZoomInStepValue;
  public float _targetValueDefault;
  public float _targetValue16_9;
  public float _targetValue4_3;

  /// <summary>
  /// Computed in onClickGotchaButton before ownership is recorded. It is later read by onShowResult
  /// and by both scene-leaving handlers.
  /// </summary>
  bool _isNew;
  /// <summary>
  /// Ownership is kept as a comma-joined id string. For example, "1,4" plus id 7 becomes "1,4,7"
  /// and is saved. An id already present returns false and writes nothing.
  /// </summary>
  public bool AddOwnedCostumeById(int costumeId) {
    string _ownedCostumesStr = GLManager.saveDataTableList[(int)E.SAVEDATATYPE.OWNEDCOSTUMESID]["saveValue"].ToString();
    // Splitting an empty string yields one empty entry, so a first id 7 joins back as ",7".
    string[] _ownedCostumesArr = _ownedCostumesStr.Split (',');
    List<string> _ownedCostumesList = new List<string> (_ownedCostumesArr);

    bool _isNewCostume = _ownedCostumesList.Contains (costumeId.ToString ()) == false;
    if (_isNewCostume) {
      _ownedCostumesList.Add (costumeId.ToString ());
      StoreManager._instance.ownedCostumesId.Add (costumeId.ToString ());

      _ownedCostumesStr = string.Join (",", _ownedCostumesList.ToArray ());

      Dictionary<int, string> _saveData = new Dictionary<int, string> () {
	{ (int)E.SAVEDATATYPE.OWNEDCOSTUMESID, _ownedCostumesStr }
      };
      GLManager.SaveDataForGotcha (_saveData);
    }

    return _isNewCostume;
  }

  /// <summary>
  /// Same UI refresh as the coin setter, but without saving.
  /// </summary>
  public void UpdateButtonStatus() {
    if (_coinText != null) {
      _coinText.text = _coin.ToString();
    }

    if (_regotchaButton != null) {
      bool _interactable = _coin >= 500;
      _regotchaButton.SetActive (_interactable);
    }
  }

  /// <summary>
  /// Exact string match against the same stored list, so "7" matches only id 7.
  /// </summary>
  public bool IsOwendCostume(int id) {
    string _ownedCostumesStr = GLManager.saveDataTableList[(int)E.SAVEDATATYPE.OWNEDCOSTUMESID]["saveValue"].ToString();
    string[] _ownedCostumesArr = _ownedCostumesStr.Split (',');
    List<string> _ownedCostumesList = new List<string> (_ownedCostumesArr);

    return _ownedCostumesList.Contains (id.ToString ());
  }

  /// <summary>
  /// True from a gacha click until onShowResult, which keeps Escape from leaving mid-animation.
  /// </summary>
  bool _isBackBlock;
  /// <summary>
  /// Saves and returns true only when the id differs from the stored selection. int.Parse throws if
  /// the stored value is not an integer.
  /// </summary>
  public bool SetSelectedCostumeId(int costumeId) {
    int _selectedCostumeId = int.Parse (GLManager.saveDataTableList [(int)E.SAVEDATATYPE.SELECTEDCOSTUMEID] ["saveValue"].ToString ());
    bool _isNewCostume = _selectedCostumeId != costumeId;
    if (_isNewCostume) {
      Dictionary<int, string> _saveData = new Dictionary<int, string> () {
	{ (int)E.SAVEDATATYPE.SELECTEDCOSTUMEID, costumeId.ToString () }
      };
      GLManager.SaveDataForGotcha (_saveData);
    }

    return _isNewCostume;
  }

  void Awake() {
    _instance = this;
  }

  void OnDestroy() {
    _instance = null;
  }

  void Start () {
    // Assigning through the property also refreshes the UI and saves.
    coin = int.Parse (GLManager.saveDataTableList [(int)E.SAVEDATATYPE.COIN] ["saveValue"].ToString ());
  }

  void Update () {
    if (Input.GetKeyDown (KeyCode.Escape) && _isBackBlock == false) {
      onClickBackButton ();
    }
  }

  IEnumerator ShowDwarfCelebrationWithDelay(float delayTime) {
    yield return new WaitForSeconds (delayTime);
    _dwarfCelebrationObject.SetActive (true);
  }

  /// <summary>
  /// The grade is used as a 1-based index into _resultPotGems.
  /// </summary>
  int GetCostumeGrade(int costumeId) {
    return int.Parse (GLManager.costumeDataTableList [costumeId] ["Cos_Grade"].ToString ());
  }

  public void ShowPollenParticle() {
    if (_pollenParticleSystem == null) return;

    // Passing false returns only active components, the root's own included.
    ParticleSystem[] _particleSystems = _pollenParticleSystem.GetComponentsInChildren<ParticleSystem> (false);
    foreach (ParticleSystem _particleSystem in _particleSystems)  _particleSystem.Play ();
  }

  public void HidePollenParticle() {
    if (_pollenParticleSystem == null) return;

    ParticleSystem[] _particleSystems = _pollenParticleSystem.GetComponentsInChildren<ParticleSystem> (false);
    foreach (ParticleSystem _particleSystem in _particleSystems)  _particleSystem.Clear ();
  }

  public void ShowResult(int costumeId) {
    _resultPanel.SetActive (true);

    SoundManager._instance.PlaySFX(E.SFXTYPE.TRUMPET);

    ShowPollenParticle ();
  }

  /// <summary>
  /// Skips the SetActive call when the panel is already hidden.
  /// </summary>
  public void HideResult() {
    if (_resultPanel.activeSelf == false) return;

    _resultPanel.SetActive (false);
  }

  /// <summary>
  /// The celebration dwarf appears 0.65 seconds later, and only for a newly won costume.
  /// </summary>
  public void onShowResult() {
    _isBackBlock = false;
    _dwarfObject.SetActive (false);

    if (_isNew) {
      SoundManager._instance.PlaySFX(E.SFXTYPE.GNOME_JUMP);
      StartCoroutine (ShowDwarfCelebrationWithDelay(0.65f));
    }

    _mainAnimator.SetTrigger ("DefaultPannelShow");
    ShowResult (gotchaCostumeId);
  }
  /// <summary>
  /// NEW_COSTUME is written only for a new costume, and SETVIEW is always set to Result before Game
  /// loads.
  /// </summary>
  public void onClickBackButton() {
    if (_isNew) {
      PlayerPrefs.SetString("NEW_COSTUME", "TRUE");
    }

    PlayerPrefs.SetString("SETVIEW", "Result");
    Application.LoadLevel ("Game");
  }

  public void onClickPlayButton() {
    SetSelectedCostumeId (gotchaCostumeId);

    PlayerPrefs.SetString("SETVIEW", "Result");
    Application.LoadLevel ("Game");
  }

  /// <summary>
  /// Each loop step waits delayTime. For example, size 5, step 0.5 and target 3.2 gives 4.5, 4.0,
  /// 3.5, then 3.0 clamped to 3.2. It then waits one second and fires ShowResult. If the start size
  /// is already below the target, the loop never runs and ShowResult is never fired.
  /// </summary>
  IEnumerator ZoomInCamera(float delayTime) {
    float _cameraSize = Camera.main.orthographicSize;
    float _cameraAspect = Camera.main.aspect;
    float _aspect16_9 = 16f / 9f;
    float _aspect4_3 = 4f / 3f;
    float _realCameraZoomInTargetValue = _targetValueDefault;
    // Mathf.Approximately has a tiny tolerance, so any other ratio, or a near miss, uses
    // _targetValueDefault.
    if (Mathf.Approximately (_cameraAspect, _aspect16_9)) {
      _realCameraZoomInTargetValue = _targetValue16_9;
	}
	else if(Mathf.Approximately (_cameraAspect, _aspect4_3)) {
      _realCameraZoomInTargetValue = _targetValue4_3;
    }

    while (_cameraSize >= _realCameraZoomInTargetValue) {
      _cameraSize -= _cameraZoomInStepValue;

      if (_cameraSize <= _realCameraZoomInTargetValue) {
	_cameraSize = _realCameraZoomInTargetValue;
	Camera.main.orthographicSize = _cameraSize;
	yield return new WaitForSeconds (1.0f);
        _mainAnimator.SetTrigger ("ShowResult");
	yield break;
      } else {
	Camera.main.orthographicSize = _cameraSize;
      }
      yield return new WaitForSeconds (delayTime);
    }
  }

  public void onZoomInCamera() {
    StartCoroutine (ZoomInCamera(_cameraZoomInDelayTime));
  }

  /// <summary>
  /// The back key is blocked first. The ownership check must come before AddOwnedCostumeById, which
  /// would otherwise make every draw look owned.
  /// </summary>
  public void onClickGotchaButton() {
    _isBackBlock = true;
    _gotchaAnimator.SetTrigger ("Gacha");

    _mainAnimator.SetTrigger ("DefaultPannelHide");
    _gotchaButtonAnimator.SetTrigger ("GotchaButtonHide");

    Button _btn = _gotchaButton.GetComponent<Button>();
    _btn.interactable = false;

    // Through the setter this saves the balance and hides the regotcha button when it falls below
    // 500.
    coin -= 500;

    // Select a random costume
    int _randomCostumeId = DontDestroyManager.instance._probabilityGotchaManager.GetElementByProbability ();
    int _costumeGrade   = GetCostumeGrade (_randomCostumeId);
    // Grade 1 selects the first texture, so grades must run from 1 to the array length.
    _resultPotGemMaterial.mainTexture = _resultPotGems [_costumeGrade - 1];

    // Display new effect
    _isNew = IsOwendCostume (_randomCostumeId) == false;
    _newEffect.SetActive (_isNew);

    // Update
    AddOwnedCostumeById (_randomCostumeId);

    gotchaCostumeId = _randomCostumeId;
  }

  public void onClickReGotchaButton() {
    // Disabling the button blocks repeated clicks before the Gotcha scene reloads.
    Button _btn = _regotchaButton.GetComponent<Button>();
    _btn.interactable = false;

    if (_isNew) {
      PlayerPrefs.SetString("NEW_COSTUME", "TRUE");
    }

    Application.LoadLevel("Gotcha");
  }

  /// <summary>
  /// Opens the native share sheet with a screenshot and the won costume's name, then logs a Share
  /// analytics event tagged Gacha.
  /// </summary>
  public void onClickShareButton () {
    Debug.Log ("[GotchaManager] OnClickShareButton");

    string _screenshotName = "Lonely One";
    string _shareComment = string.Format ("I got {0} in #LonelyOne http://game.example/share", gotchaCostumeName);

    ShareManager.ShowNativeSharePopupWithImage (_screenshotName, _shareComment);

    OPAnalytics.Share ("Gacha");

  }
}

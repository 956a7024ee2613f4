using UnityEngine;
using System.Collections;

// the Tutorial scene's flow: the title, three guided shots, one per field, the how-to-cancel popup, then the free gift
public class TutorialManager : MonoBehaviour
{
	public static TutorialManager _instance;

	public TStageManager _tStageManager;
	public TCloudManager _tCloudManager;
	public TUIManager _tUiManager;
	public TTrajectoryManager _tTrajectoryManager;

	// the finger hint of each step's shot
	public GameObject _fingerObj1;
	public GameObject _fingerObj2;
	public GameObject _fingerObj3;

	[HideInInspector]
	public int _tutorialStep;
	[HideInInspector]
	public int _score;
	[HideInInspector]
	public bool _isPause;

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		_tStageManager.InitStage();
		_tCloudManager.InitCloud();
		_tUiManager.StartCoroutine(_tUiManager.CoTitleBgAlphaOff());
		_tUiManager.StartCoroutine(_tUiManager.CoTitleAndButtonOn());
	}

	// Update still runs under the exit popup's timeScale 0: no aiming behind it
	void Update()
	{
		_isPause = Time.timeScale == 0f;
	}

	// after PLAY's title (step 1), after each field is holed (steps 2, 3, then the how-to-cancel popup), and when that popup closes (the free gift)
	public void NextStep()
	{
		++_tutorialStep;

		if (_tutorialStep <= 3)
			ReTutorial();
		else if (_tutorialStep == 4)
			_tUiManager.OpenPopup(E.POPUP_TYPE.HOW_TO_CANCEL);
		else
			StartCoroutine(CoTutorialComplete());
	}

	// the step's shot from its start: when the step begins and after a failed shot
	public void ReTutorial()
	{
		_tStageManager.Retry();
		_tTrajectoryManager._isCanPutting = true;
		new GameObject[] { _fingerObj1, _fingerObj2, _fingerObj3 }[_tutorialStep - 1].SetActive(true);
	}

	private IEnumerator CoTutorialComplete()
	{
		_tUiManager._tutorialCompletePopupObj.SetActive(true);
		yield return new WaitForSeconds(2f);

		_tUiManager._tutorialCompletePopupObj.SetActive(false);
		_tUiManager._freeGiftPopupObj.SetActive(true);
	}
}

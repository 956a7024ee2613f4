/*
 * Drives the title and tutorial UI: the play button and title animations, the free-gift box with
 * its rolling coin count, the tutorial score, the exit and how-to-cancel popups, and the async
 * load of the Game scene. PointerDown and PointerUp take a string id per button; down shows the
 * pressed colors, and up restores them and runs the action. _isShowPopup and _curPopupType pair
 * OpenPopup with ClosePopup, which the back key also toggles. Several steps advance
 * TutorialManager, whose score this class changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TUIManager : MonoBehaviour
{
	public PlayerManager	_playerManager;
	public TBallManager		_tBallManager;

	public Image			_titleImage;
	public Image			_titleBgImage;
	public Image			_cancelPopupPlayButtonBgImage;
	public Image			_cancelPopupPlayButtonIconImage;
	public Image			_openBoxBgImage;
	public Image			_openBoxIconImage;
	public Image			_startInFreeGiftBgImage;
	public Image			_startInFreeGiftIconImage;
	public Image			_exitBgImage;
	public Image			_exitIconImage;
	public Image			_cancelBgImage;
	public Image			_cancelIconImage;

	public Animator			_playAnimator;
	public Animator			_boxAnimator;
	public Animator			_boxCoinAnimator;
	public Animator			_boxTotalCoinAnimator;
	public Animator			_titleAnimator;
	public Animator			_startButtonAnimator;

	public Text 			_scoreText;
	public Text 			_freeGiftCoinText;
	public Animation 		_scoreAnimation;

	public GameObject 		_cancelPopupObj;
	public GameObject 		_cancelPopupPlayButtonObj;
	public GameObject 		_tutorialCompletePopupObj;
	public GameObject 		_whiteBgObj;
	public GameObject 		_dwarfObj;
	public GameObject 		_freeGiftPopupObj;
	public GameObject 		_exitPopupObj;
	public GameObject		_openBoxInFreeGiftObj;
	public GameObject		_startButtonInFreeGiftObj;
	public GameObject 		_tutorialStartButtonObj;
	public GameObject 		_loadingScreenObj;

	public Slider 			_loadingSlider;

	[HideInInspector]
	public bool 			_isStopFreeCoinGetEffect;
	[HideInInspector]
	public bool 			_isBloackBackKey = false;

	/// <summary>
	/// Becomes true one second after CoTitleAndButtonOn and is cleared on the first accepted tap,
	/// so repeated taps start the play sequence only once.
	/// </summary>
	private bool 			_isCanTouchPlayButton;
	/// <summary>
	/// The title starts fully transparent for CoTitleAlphaOn to fade in; _greenColor is the
	/// released background and the pressed icon color.
	/// </summary>
	private Color			_titleColor = new Color(1f,1f,1f,0f);
	private Color32			_greenColor = new Color32(26,188,156,255);
	private E.POPUP_TYPE 	_curPopupType;
	private bool 			_isShowPopup;
	private bool 			_isShowPause;


	public IEnumerator CoTitleAndButtonOn()
	{
		_playAnimator.SetTrigger("Up");
		yield return new WaitForSeconds(1f);

		_isCanTouchPlayButton = true;
	}

	/// <summary>
	/// After Play: the player's start animation runs, the title leaves and the button drops; the
	/// score appears at 0.4 s and the tutorial advances at 1.5 s.
	/// </summary>
	private IEnumerator CoTitleAndButtonOff()
	{
		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.START);
		StartCoroutine(CoTitleUp());
		_playAnimator.SetTrigger("Down");
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_FALLDOWN);

		yield return new WaitForSeconds(0.4f);
		_scoreText.gameObject.SetActive(true);

		yield return new WaitForSeconds(1.1f);

		_tutorialStartButtonObj.SetActive(false);
		TutorialManager._instance.NextStep();
	}

	/// <summary>
	/// Raises alpha by 0.05 every 0.025 s, about 20 steps, and the final assignment sets exactly 1
	/// since the float sum can land just off it. WaitForSeconds uses scaled time, so the fade halts
	/// while the exit popup holds timeScale at 0.
	/// </summary>
	private IEnumerator CoTitleAlphaOn()
	{
		while(_titleColor.a < 1f)
		{
			_titleColor.a += 0.05f;

			_titleImage.color = _titleColor;

			yield return new WaitForSeconds(0.025f);
		}

		_titleColor.a = 1f;
		_titleImage.color = _titleColor;
	}

	private IEnumerator CoTitleUp()
	{
		_titleAnimator.SetTrigger("TitleUp");
		yield return new WaitForSeconds(1f);
		_titleAnimator.gameObject.SetActive(false);
	}

	/// <summary>
	/// Steps the same way in reverse from the image's current alpha and ends at exactly 0.
	/// </summary>
	public IEnumerator CoTitleBgAlphaOff()
	{
		Color bgColor = _titleBgImage.color;
		while(bgColor.a > 0f)
		{
			bgColor.a -= 0.05f;
			_titleBgImage.color = bgColor;

			yield return new WaitForSeconds(0.025f);
		}

		bgColor.a = 0f;
		_titleBgImage.color = bgColor;
	}

	/// <summary>
	/// The pressed look is a white background with a green icon; PLAY triggers the animator's Focus
	/// state instead. Unknown ids do nothing.
	/// </summary>
	public void PointerDown(string _uiType)
	{
		switch(_uiType)
		{
		case "PLAY":
			_startButtonAnimator.SetTrigger("Focus");
			break;

		case "HOWTOCANCEL":
			_cancelPopupPlayButtonBgImage.color = Color.white;
			_cancelPopupPlayButtonIconImage.color = _greenColor;
			break;

		case "OPENBOX":
			_openBoxBgImage.color = Color.white;
			_openBoxIconImage.color = _greenColor;
			break;

		case "STARTINFREEGIFT":
			_startInFreeGiftBgImage.color = Color.white;
			_startInFreeGiftIconImage.color = _greenColor;
			break;

		case "EXIT":
			_exitBgImage.color = Color.white;
			_exitIconImage.color = _greenColor;
			break;

		case "CANCEL":
			_cancelBgImage.color = Color.white;
			_cancelIconImage.color = _greenColor;
			break;
		}
	}

	public void PointerUp(string _uiType)
	{
		switch(_uiType)
		{
		// Idle is triggered on every release, but the action runs only while the button is
		// touchable.
		case "PLAY":
			_startButtonAnimator.SetTrigger("Idle");
			if(_isCanTouchPlayButton == false)
				return;

			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_isCanTouchPlayButton = false;
			StartCoroutine(CoTitleAndButtonOff());
			break;

		case "HOWTOCANCEL":
			_cancelPopupPlayButtonBgImage.color = _greenColor;
			_cancelPopupPlayButtonIconImage.color = Color.white;

			ClosePopup();
			break;

		case "OPENBOX":
			_openBoxBgImage.color = _greenColor;
			_openBoxIconImage.color = Color.white;

			_openBoxInFreeGiftObj.SetActive(false);
			OpenFreeGift();

			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			SoundManager._instance.PlaySFX(E.SFXTYPE.FREECOIN_PLAY);
			break;

		case "STARTINFREEGIFT":
			_startInFreeGiftBgImage.color = _greenColor;
			_startInFreeGiftIconImage.color = Color.white;

			StartCoroutine(CoSetLoadingScreen());
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			break;

		case "EXIT":
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
			_exitBgImage.color = _greenColor;
			_exitIconImage.color = Color.white;
			Application.Quit();
			break;

		case "CANCEL":
			_cancelBgImage.color = _greenColor;
			_cancelIconImage.color = Color.white;

			ClosePopup();
			break;
		}
	}

	/// <summary>
	/// Waits 1 s on the loading screen, then loads Game with activation held back. Unity stops
	/// progress at 0.9 in that mode, so the loop ends there and activation is then allowed.
	/// </summary>
	private IEnumerator CoSetLoadingScreen()
	{
		_loadingScreenObj.SetActive(true);
		yield return new WaitForSeconds(1f);
		AsyncOperation op = Application.LoadLevelAsync("Game");
		op.allowSceneActivation = false;

		while(op.progress < 0.9f)
		{
			_loadingSlider.value = op.progress;
			yield return null;
		}

		op.allowSceneActivation = true;
	}

	public void OpenFreeGift()
	{
		_boxAnimator.SetTrigger("Open");
	}

	public void SetPopCoinAnim()
	{
		_boxCoinAnimator.SetTrigger("BoxCoinScaleUp");
	}

	public void SetStartButtonInFreeGift()
	{
		StartCoroutine(CoFreeCoinGetEffect(0.8f));
	}

	/// <summary>
	/// With a delay, it waits and shakes the total once. After that, each frame shows a random
	/// 100–300 (Random.Range excludes 301) by restarting itself with no delay. Once
	/// _isStopFreeCoinGetEffect is set, it shows 300, idles the animator, shows the start button
	/// and clears the flag.
	/// </summary>
	private IEnumerator CoFreeCoinGetEffect(float _delay)
	{
		if(_delay > 0f)
		{
			yield return new WaitForSeconds(_delay);
			_boxTotalCoinAnimator.SetTrigger("Shake");
		}
		else
		{
			yield return null;
		}

		if(_isStopFreeCoinGetEffect == true)
		{
			_isStopFreeCoinGetEffect = false;

			_freeGiftCoinText.text = "300";

			_boxTotalCoinAnimator.SetTrigger("Idle");
			_startButtonInFreeGiftObj.SetActive(true);
			yield break;
		}

		int _ran = Random.Range(100, 301);
		_freeGiftCoinText.text = _ran.ToString();

		StartCoroutine(CoFreeCoinGetEffect(0f));
	}

	/// <summary>
	/// Only increments the tutorial score and plays the animation; SetScoreText writes the number
	/// to the label.
	/// </summary>
	public void GetScore()
	{
		++TutorialManager._instance._score;

		_scoreAnimation.Play();
	}

	public void SetScoreText()
	{
		_scoreText.text = TutorialManager._instance._score.ToString();
	}

	void Update ()
	{
		// Escape or B toggles the exit popup unless blocked; if the how-to-cancel popup is open,
		// it closes that one instead, which advances the tutorial.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown (KeyCode.B))
		{
			if (_isBloackBackKey)
				return;

			if (!_isShowPopup) {
				OpenPopup(E.POPUP_TYPE.EXIT);
			}
			else {
				ClosePopup();
			}
		}
	}

	/// <summary>
	/// Only EXIT pauses, through timeScale 0, which also stops the WaitForSeconds-based coroutines
	/// in this class.
	/// </summary>
	public void OpenPopup (E.POPUP_TYPE _type)
	{
		_isShowPopup = true;

		switch (_type) {
		case E.POPUP_TYPE.EXIT:
			SoundManager._instance.PlaySFX (E.SFXTYPE.BUTTON);

			_curPopupType = E.POPUP_TYPE.EXIT;

			_exitPopupObj.SetActive (true);
			Time.timeScale = 0f;
			break;

		case E.POPUP_TYPE.HOW_TO_CANCEL:
			_curPopupType = E.POPUP_TYPE.HOW_TO_CANCEL;
			_cancelPopupObj.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Hides whichever popup OpenPopup last recorded; closing EXIT restores timeScale 1, and
	/// closing HOW_TO_CANCEL advances the tutorial step.
	/// </summary>
	private void ClosePopup()
	{
		_isShowPopup = false;
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);

		switch(_curPopupType)
		{
		case E.POPUP_TYPE.EXIT:
			_exitPopupObj.SetActive(false);
			Time.timeScale = 1f;
			break;

		case E.POPUP_TYPE.HOW_TO_CANCEL:
			_cancelPopupObj.SetActive(false);

			TutorialManager._instance.NextStep();
			break;
		}
	}

	void OnApplicationPause(bool _pauseStatus)
	{
		if (_pauseStatus == true)
		{
			if (!_isShowPopup) {

			}
			else {

			}
		}
		else
		{
    	}
	}

	/// <summary>
	/// Quits like the EXIT button, but without its sound or color reset.
	/// </summary>
	void ExitGame()
	{
		Application.Quit();
	}
}

/*
 * Keeps a static reference to the live label panel, set in Awake and cleared in OnDestroy. It
 * exposes the panel's rects and texts so other code can fill them in and show them.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelInfo : MonoBehaviour {
	public static LabelInfo _instance;

	public RectTransform	_getGiftRect;
	public RectTransform	_giftTimeRect;
	public RectTransform	_showAdRect;
	public RectTransform	_getAdCoinRect;
	public RectTransform	_getCostumeRect;
	public RectTransform	_rateRect;
	public RectTransform	_rateDoneRect;
	public RectTransform	_requireCoinRect;
	public RectTransform _buyCostumeRect;

	public Text		_giftTimeText;
	public Text		_getAdCoinText;
	public Text		_getCostumeText;
	public Text		_rateText;
	public Text		_rateDoneText;
	public Text		_requireCoinText;

	void Awake() {
		_instance = this;
	}

	void OnDestroy() {
		// Clearing the reference lets other code detect a destroyed panel by checking for null.
		_instance = null;
	}

	/// <summary>
	/// Hides all nine label rects at once; the text contents are left unchanged.
	/// </summary>
	public void SetAllActiveFalse() {
		_getGiftRect.gameObject.SetActive (false);
		_giftTimeRect.gameObject.SetActive (false);
		_showAdRect.gameObject.SetActive (false);
		_getAdCoinRect.gameObject.SetActive (false);
		_getCostumeRect.gameObject.SetActive (false);
		_rateRect.gameObject.SetActive (false);
		_rateDoneRect.gameObject.SetActive (false);
		_requireCoinRect.gameObject.SetActive (false);
		_buyCostumeRect.gameObject.SetActive (false);
	}
}

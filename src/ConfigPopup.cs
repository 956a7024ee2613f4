using UnityEngine;
using UnityEngine.UI;

// the options popup (sound and effects on/off) and the credits
public class ConfigPopup : MonoBehaviour
{
	public static ConfigPopup instance;

	public GameObject _optionPopupObj;
	public GameObject _creditPopupObj;
	public Text _soundStateText;
	public Text _sfxStateText;

	void Awake()
	{
		instance = this;
	}

	public void Show()
	{
		SetSoundStateText();
		_optionPopupObj.SetActive(true);
		UnblockBackKey();
	}

	public void Hide()
	{
		_optionPopupObj.SetActive(false);
		UnblockBackKey();
	}

	public void ShowCredit()
	{
		_creditPopupObj.SetActive(true);
		UnblockBackKey();
	}

	public void HideCredit()
	{
		_creditPopupObj.SetActive(false);
		UnblockBackKey();
	}

	public void OnClickSoundButton()
	{
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
		SoundManager._instance.SetSoundOnOff();
		SetSoundStateText();
		CountSoundOnOff();
	}

	public void OnClickSfxButton()
	{
		SoundManager._instance.SetSoundSFXOnOff();
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);
		SetSoundStateText();
		CountSoundOnOff();
	}

	// switching sound counts toward its hidden costume in the game, whose popup offers it (StageSelect has neither)
	void CountSoundOnOff()
	{
		if (!StageUIManager._instance)
			ConditionCostumeManager._instance.CheckCostumeCondition(E.COSTUME_UNLOCK_CONDITION_TYPE.INGAME_SOUNDONOFF, 1);
	}

	public void OnClickCreditButton()
	{
		if (StageUIManager._instance)
			StageUIManager._instance.OpenPopup(E.POPUP_TYPE.CREDIT);
		else
			GameManager._instance._uiManager.OpenPopup(E.POPUP_TYPE.CREDIT);
	}

	void SetSoundStateText()
	{
		_soundStateText.text = PlayerPrefs.GetString("SOUND_ONOFF", "TRUE").Equals("TRUE") ? "ON" : "OFF";
		_sfxStateText.text = PlayerPrefs.GetString("SOUND_SFX_ONOFF", "TRUE").Equals("TRUE") ? "ON" : "OFF";
	}

	// the UI manager (StageUIManager in StageSelect) blocks the back key while the popup opens or closes
	void UnblockBackKey()
	{
		if (StageUIManager._instance)
			StageUIManager._instance._isBlockBackKey = false;
		else
			GameManager._instance._uiManager._isBlockBackKey = false;
	}
}

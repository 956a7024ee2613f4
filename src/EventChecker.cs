/*
 * Forwards calls to the TUIManager when one is assigned, and otherwise to the UIManager, and plays
 * sound effects through the SoundManager singleton. Each UI method checks _tUiManager first, so if
 * both are assigned, calls go only to the TUIManager. The fallback path needs _uiManager to be
 * set.
 */
using UnityEngine;
using static E;

public class EventChecker : MonoBehaviour {
	public UIManager _uiManager; 
	public TUIManager _tUiManager;
	public void SetScore()
	{
		if (_tUiManager != null) {
			_tUiManager.SetScoreText ();
		} else {
			_uiManager.SetScoreText();
		}
	}
	public void GetBoxKey()
	{
		if (_tUiManager != null) {
			_tUiManager._openBoxInFreeGiftObj.SetActive (true);
		} else {
			_uiManager._openBoxInFreeGiftObj.SetActive (true);
		}
	}
	public void SetPopCoinAnim()
	{
		if (_tUiManager != null) {
			_tUiManager.SetPopCoinAnim ();
		} else {
			_uiManager.SetPopCoinAnim ();
		}
	}
	public void SetStartButtonInFreeGift()
	{
		if (_tUiManager != null) {
			_tUiManager.SetStartButtonInFreeGift ();
		} else {
			_uiManager.SetStartButtonInFreeGift ();
		}
	}
	public void StopFreeCoinGetEffect()
	{
		if (_tUiManager != null) {
			_tUiManager._isStopFreeCoinGetEffect = true;
		} else {
			_uiManager._isStopFreeCoinGetEffect = true;
		}
	}
	/// <summary>
	/// This always goes to _uiManager, even when a TUIManager is assigned.
	/// </summary>
	public void PracticeCounting()
	{
		_uiManager.PracticeCounting ();
	}
	/// <summary>
	/// The sound methods need SoundManager._instance to exist.
	/// </summary>
	public void GiftBoxIdleSound()
	{
		SoundManager._instance.PlaySFX (SFXTYPE.FREECOIN_IDLE);
	}
	public void PointDwarfSound()
	{
		SoundManager._instance.PlaySFX (SFXTYPE.GNOME_POINT);
	}
	public void TutorialTouchSound()
	{
		SoundManager._instance.PlaySFX (SFXTYPE.TUTORIAL_TOUCH);
	}
	public void TutorialDragSound()
	{
		SoundManager._instance.PlaySFX (SFXTYPE.TUTORIAL_DRAG);
	}
	public void TutorialUpSound()
	{
		SoundManager._instance.PlaySFX (SFXTYPE.TUTORIAL_UP);
	}
}

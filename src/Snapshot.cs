using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// the run's snapshot: taken during the last shots, shown in the SNAPSHOT popup, shared from there
public class Snapshot : MonoBehaviour
{
	public float _minSizeRate = 0.5f;

	public GameObject _snapshotPopupObj;
	public Animator _snapshotPopupAnimator;
	public Material _snapshotMaterial;
	public RectTransform _snapshotRectTr;
	public Text _snapshotText;

	bool _isSnapshotOff;
	bool _isCaptured;

	public void SetCurrentScreenshot(float _sizeRate)
	{
		if (!_isSnapshotOff)
		{
			StartCoroutine(CoSetCurrentScreenshot(_sizeRate));
		}
	}

	IEnumerator CoSetCurrentScreenshot(float _sizeRate)
	{
		yield return new WaitForEndOfFrame();
		// SoundManager is persistent: the snapshot outlives a trip to the Gotcha scene
		SoundManager._instance.KeepTexture(CaptureScreen(), Screen.width * _sizeRate, Screen.height * _sizeRate);
		_isCaptured = true;
	}

	// stage-mode result: keep the last field's shot, else take the result screen
	public void SetSnapShot()
	{
		if (!_isCaptured)
		{
			SetCurrentScreenshot(_minSizeRate);
		}
	}

	public void SetOffSnapshot()
	{
		_isSnapshotOff = true;
	}

	// the open popup as the picture to share
	public IEnumerator FinalSnapshot(Action<Texture2D> onSnapshot)
	{
		yield return new WaitForEndOfFrame();
		onSnapshot(CaptureScreen());
	}

	public IEnumerator CoOpenSnapshotPopup()
	{
		SoundManager _soundManager = SoundManager._instance;
		_snapshotMaterial.mainTexture = _soundManager._snapshotTexture;
		_snapshotRectTr.sizeDelta = new Vector2(_soundManager._snapshotWidth, _soundManager._snapshotHeight);
		_snapshotText.text = MALocalize.GetLocalizeText(GameManager._instance._isStageMode ? E.LOCALTEXT_KEY.GAME_STAGEMODE_SNAPSHOT : E.LOCALTEXT_KEY.GAME_INFINITY_SNAPSHOT);
		_snapshotPopupObj.SetActive(true);
		_snapshotPopupAnimator.Play("In", -1, 0f);
		yield return new WaitForSeconds(0.5f);
		GameManager._instance._uiManager._isBlockBackKey = false;
	}

	public IEnumerator CoCloseSnapshotPopup()
	{
		_snapshotPopupAnimator.Play("Out", -1, 0f);
		yield return new WaitForSeconds(0.5f);
		_snapshotPopupObj.SetActive(false);
		GameManager._instance._uiManager._isBlockBackKey = false;
	}

	Texture2D CaptureScreen()
	{
		Texture2D _tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		_tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		_tex.Apply();
		return _tex;
	}
}

/*
 * Plays a spotlight transition on a target. It blocks the back key, shows the mask and after half
 * a second parents the circle to the target. It shrinks the circle while darkening the background,
 * holds, grows it back while clearing, then unblocks the key and opens the practice popup.
 */
using UnityEngine;
using System.Collections;

public class MaskingManager : MonoBehaviour
{
	public UIManager				_uiManager;
	public Material					_bgMaterial;
	public RectTransform			_circleRectTransform;
	public GameObject				_maskObj;

	private Vector3					_maskScale;
	private Color					_bgColor = Color.clear;

	public void SetMask(Transform _targetTr)
	{
		_uiManager._isBlockBackKey = true;

		_bgMaterial.SetColor("_bgColor", Color.clear);
		// Resets scale and tint so each run starts fully open.
		_circleRectTransform.localScale = new Vector3(40f, 1f, 40f);

		StartCoroutine(CoSetMask(_targetTr));
	}

	private IEnumerator CoSetMask(Transform _targetTr)
	{
		_maskObj.SetActive(true);

		yield return new WaitForSeconds(.5f);

		_circleRectTransform.transform.parent = _targetTr;
		_circleRectTransform.localPosition = new Vector3(0f, 0f, 5000f);

		float _scale = 40f;

		//Masking Out
		while (_circleRectTransform.localScale.x >= 5f)
		{
			_scale -= 0.6f;
			_maskScale = new Vector3(_scale, 1f, _scale);
			_circleRectTransform.localScale = _maskScale;
			_bgColor.a += 0.01f;
			_bgMaterial.SetColor("_bgColor", _bgColor);
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(1.5f);

		//Masking In
		while (_circleRectTransform.localScale.x <= 40f)
		{
			_scale += 0.6f;
			_maskScale = new Vector3(_scale, 1f, _scale);
			_circleRectTransform.localScale = _maskScale;
			_bgColor.a -= 0.01f;
			_bgMaterial.SetColor("_bgColor", _bgColor);
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(.2f);

		_maskObj.SetActive(false);

		_uiManager._isBlockBackKey = false;
		
		//OpenPopup
		_uiManager.OpenPopup(E.POPUP_TYPE.PRACTICE);
	}
}

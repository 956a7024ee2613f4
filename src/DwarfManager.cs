/*
 * Zooms the camera during a shot. CoSlowZoomCheck polls the flying ball and zooms on it once it is
 * slow near the hole; CoSetDwarfShout zooms on the hole and raises the dwarves there for three
 * seconds. The hole comes from StageModeManager in stage mode, else from the current field.
 */
using System.Collections;
using UnityEngine;

// the Game scene's twin of TDwarfManager
public class DwarfManager : MonoBehaviour
{
	public StageManager _stageManager;
	public CameraMovementManager _cameraMovementManager;
	public Transform _ballTr;
	public Rigidbody2D _ballRigid;
	public GameObject _dwarfObj;
	public Animator _dwarfParentAnimator;
	public Animator[] _dwarfAnimators;

	float _maxZoomSize = 1f;

	public void SlowZoomCheck()
	{
		StartCoroutine(CoSlowZoomCheck());
	}

	// zoom in on a slow ball near the hole
	IEnumerator CoSlowZoomCheck()
	{
		// Checked every 0.1 s while the ball flies; if the flight ends first, the loop ends with
		// no zoom.
		while (GameManager._instance._isBallFlying)
		{
			// Both velocity parts must be under 2 in size, e.g. (1.5, -1.9) passes but (2.1, 0)
			// does not.
			if (Vector2.Distance(_ballTr.position, GetHolePos()) < 3f && Mathf.Abs(_ballRigid.velocity.x) < 2 && Mathf.Abs(_ballRigid.velocity.y) < 2)
			{
				_cameraMovementManager.SetCameraMovement(_ballTr, _maxZoomSize);
				yield break;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void SetDwarfShout()
	{
		StartCoroutine(CoSetDwarfShout());
	}

	IEnumerator CoSetDwarfShout()
	{
		Transform _holeSizeTr = GetHoleSizeTr();
		_cameraMovementManager.SetCameraMovement(_holeSizeTr, _maxZoomSize);
		_dwarfObj.transform.eulerAngles = _holeSizeTr.eulerAngles;
		_dwarfObj.transform.position = _holeSizeTr.position;
		_dwarfObj.SetActive(true);
		_dwarfParentAnimator.SetTrigger("GoUp");
		// Needs at least four animators; even indices get Success1, odd ones Success2.
		_dwarfAnimators[0].SetTrigger("Success1");
		_dwarfAnimators[1].SetTrigger("Success2");
		_dwarfAnimators[2].SetTrigger("Success1");
		_dwarfAnimators[3].SetTrigger("Success2");
		yield return new WaitForSeconds(3f);
		_dwarfObj.SetActive(false);
	}

	Vector3 GetHolePos()
	{
		return GameManager._instance._isStageMode ? StageModeManager._instance.GetHolePos() : _stageManager.GetHolePos();
	}

	Transform GetHoleSizeTr()
	{
		return GameManager._instance._isStageMode ? StageModeManager._instance.GetHoleSizeTr() : GroundInfoManager._instance.GetHoleSizeTr(_stageManager._curFieldIndex);
	}
}

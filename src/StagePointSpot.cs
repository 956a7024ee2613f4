using System.Collections;
using UnityEngine;

// a stage's pin on the map: its lock, clear and medal marks, the location pin when it is the current stage, and the path to the next stage
public class StagePointSpot : MonoBehaviour
{
	public int _stageId;

	public GameObject _lockObj;
	public GameObject _clearObj;
	public GameObject _medalObj;
	public GameObject _locationPinObj;
	public GameObject _pathObj;

	public Animator _spotAnimator;
	public Animator _locationPinAnimator;
	public Animator _pathAnimator;

	// the marks from the save tables
	public void SetStatus()
	{
		// The lock shows while the stage is not yet open.
		_lockObj.SetActive(!DataIOUtil.GetStageClearOpenValue(_stageId));
		// The save value is a string, and only an exact, case-sensitive "TRUE" shows the mark.
		_clearObj.SetActive(DataIOUtil.GetCurStageClearValue(_stageId).Equals("TRUE"));
		_medalObj.SetActive(DataIOUtil.GetCurStageClearPerfectValue(_stageId).Equals("TRUE"));
		// Only the current stage shows the location pin.
		_locationPinObj.SetActive(_stageId == DataIOUtil.GetCurStage());
	}

	// the stage has just opened
	public void OpenStage()
	{
		_lockObj.SetActive(false);
		SoundManager._instance.PlaySFX(E.SFXTYPE.SM_STAGEOPEN);
		// Layer -1 and normalized time 0 restart the state from its first frame, even if it is
		// already playing.
		_spotAnimator.Play("StageOpen", -1, 0);
	}

	// the location pin leaves this stage
	public void PullLocationPin()
	{
		SoundManager._instance.PlaySFX(E.SFXTYPE.SM_CHARACTERPULL);
		_locationPinAnimator.Play("LocationPin_Pull", -1, 0);
		StartCoroutine(CoHideLocationPin());
	}

	// the pin goes once its pull has played (0.55 s, as the map waits for it)
	IEnumerator CoHideLocationPin()
	{
		yield return new WaitForSeconds(0.55f);
		_locationPinObj.SetActive(false);
	}

	// the location pin lands on this stage
	public void DriveLocationPin()
	{
		// The pin is shown first, since PullLocationPin leaves it hidden.
		_locationPinObj.SetActive(true);
		SoundManager._instance.PlaySFX(E.SFXTYPE.SM_CHARACTERDRIVE);
		_locationPinAnimator.Play("LocationPin_Drive", -1, 0);
	}

	public void EnterStage()
	{
		SoundManager._instance.PlaySFX(E.SFXTYPE.SM_STAGEENTER);
		_spotAnimator.Play("StageEnter", -1, 0);
	}
}

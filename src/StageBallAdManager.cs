using System.Collections;
using UnityEngine;

// the AD_BALL button's rewarded ad: balls through StageUIManager.GetBallByAd, then a cooldown (StageModeAdCooltimeData) before the next ad
public class StageBallAdManager : MonoBehaviour
{
	public static StageBallAdManager _instance;

	// when the cooldown ends (realtimeSinceStartup); static, so it lasts across scene loads
	private static float _cooltimeEnd;

	public bool _isAdCooltime { get { return Time.realtimeSinceStartup < _cooltimeEnd; } }

	void Awake() { _instance = this; }

	void Start()
	{
		if (_isAdCooltime)
		{
			StartCoroutine(CoCooltime());
		}
	}

	void OnDestroy() { _instance = null; }

	public void ShowAd()
	{
		if (_isAdCooltime) return;

		AdSwitcherManager.Show(OnAdSuccess, OnAdFailed);
	}

	private void OnAdSuccess()
	{
		StageUIManager._instance._adBallObj.SetActive(false);
		StageUIManager._instance.GetBallByAd();

		_cooltimeEnd = Time.realtimeSinceStartup + int.Parse(GLManager.stageModeAdCooltimeDataTableList[0]["stage_ad_cooltime"].ToString());
		StartCoroutine(CoCooltime());
	}

	private void OnAdFailed()
	{
		StageUIManager._instance.OpenPopup(E.POPUP_TYPE.NO_AD_CHECK);
	}

	// the button comes back when the cooldown is over and balls are missing
	private IEnumerator CoCooltime()
	{
		while (_isAdCooltime) yield return null;

		if (DataIOUtil.GetBall() < DataIOUtil.GetMaxBall())
		{
			StageUIManager._instance._adBallObj.SetActive(true);
		}
	}
}

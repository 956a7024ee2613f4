/*
 * Picks and shows the prompt labels held by LabelInfo, either as one label or as a stacked pair.
 * The first slot is a claimable gift, a gift countdown or a watch-ad offer, the second is
 * get-costume, a rate request or the coins still needed, and a single buy-costume offer can
 * replace both. InitLabel must run first: it reads the saved gift time, gift index and rate flag
 * and starts the countdown. SetLabel then picks label types from the shared _compareTime,
 * _adCompareTime and coin count, and ShowLabel places them. Timer coroutines refresh those spans
 * each real second, and the reward and click handlers swap a shown label for its follow-up at the
 * same position.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class LabelManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and kept across scene loads; any later copy destroys its own
	/// GameObject.
	/// </summary>
	public static LabelManager			_instance;

	private DateTime					_curTime;
	private DateTime					_giftTime;
	/// <summary>
	/// Gift time minus now. A zero or negative value means the gift can be claimed.
	/// </summary>
	private TimeSpan					_compareTime;
	private DateTime					_adTime;
	/// <summary>
	/// Ad time minus now. A zero or negative value makes SetLabel offer the ad.
	/// </summary>
	private TimeSpan					_adCompareTime;

	private string[]					date;
	private StringBuilder				_stringBuilder;

	private E.LABELTYPE					_labeltype1;
	private E.LABELTYPE					_labeltype2;

	/// <summary>
	/// Reset to 0 by each SetLabel and raised by one per slot that offers nothing to claim, so it
	/// reaches 2 only when no gift is ready and the player has under 500 coins with no rate prompt
	/// due.
	/// </summary>
	private int							_buyCostumeLabelCondition;

	[HideInInspector]
	public int							_giftIndex;
	[HideInInspector]
	public string						_giftTimeString;
	[HideInInspector]
	public string						_rateCheckString;
	[HideInInspector]
	public int							_deathCountForRate;

	/// <summary>
	/// The buy-costume offer needs at least 6 here, and showing it resets the count.
	/// </summary>
	public int							_deathCountForBuyCostume = 0;
	private int[]						_myCostumeIndexes;
	/// <summary>
	/// Ids of costumes whose condition list contains "2", built once by NeedCostume.
	/// </summary>
	private List<int>					_buyCostumeIndexes = new List<int>();
	private List<int>					_needCostumeIndexes = new List<int>();
	private string[]					_myCostumes;
	private string[]					_costumeConditions;

	private bool 						_timerStop;
	private bool						_isInit;

	/// <summary>
	/// Fixed slot positions: center holds a lone label, while up and down hold the first and second
	/// labels of a pair.
	/// </summary>
	private Vector3						_rectUp = new Vector3(0f, -66.4f, 0f);
	private Vector3						_rectCenter = new Vector3(0f, -105f, 0f);
	private Vector3						_rectDown = new Vector3(0f, -164f, 0f);

	private string						_minuteString = string.Empty;


	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			_stringBuilder = new StringBuilder();
			// Starting ad time. InitLabel subtracts the current time from it, and a non-positive
			// result lets SetLabel offer the ad.
			_adTime = new DateTime(2015, 7, 1, 0, 0, 0);
			DontDestroyOnLoad(gameObject);
		}
		else
			Destroy(gameObject);
	}

	public void InitLabel()
	{
		// The guard makes the save parse and the countdown start happen only once per instance.
		if (_isInit) return;
		_isInit = true;

		//선물까지 남은 시간 세팅
		date = GLManager.saveDataTableList[(int)E.SAVEDATATYPE.GIFTTIME]["saveValue"].ToString().Split(':');
		_giftIndex = int.Parse(GLManager.saveDataTableList[(int)E.SAVEDATATYPE.GIFTINDEX]["saveValue"].ToString());
		_rateCheckString = GLManager.saveDataTableList[(int)E.SAVEDATATYPE.RATE]["saveValue"].ToString();

		// Expects six integer fields, as written by SetGiftTimeString. Fewer fields or non-numeric
		// text throw here.
		_giftTime = new DateTime(int.Parse(date[0]), int.Parse(date[1]), int.Parse(date[2]), int.Parse(date[3]), int.Parse(date[4]), int.Parse(date[5]));
		_curTime = DateTime.Now;
		_compareTime = _giftTime - _curTime;
		_adCompareTime = _adTime - _curTime;
		SetGiftTimeString();
		// The countdown runs only while the gift is pending. Otherwise SetLabel chooses GETGIFT
		// directly.
		if (_compareTime.TotalSeconds > 0)
			StartCoroutine(CoGiftTimer());
	}

	public void SetLabel()
	{
		LabelInfo._instance.SetAllActiveFalse();
		// Only SHOWAD, GIFTTIME and REQUIRECOIN raise this counter below.
		_buyCostumeLabelCondition = 0;

		//라벨 타입 정하기
		if (_compareTime.TotalSeconds <= 0)		//선물 받을 수 있을때
			_labeltype1 = E.LABELTYPE.GETGIFT;
		else if (_adCompareTime.TotalSeconds <= 0)		//광고
		{
			_buyCostumeLabelCondition++;
			_labeltype1 = E.LABELTYPE.SHOWAD;
		}
		else
		{
			_buyCostumeLabelCondition++;
			_labeltype1 = E.LABELTYPE.GIFTTIME;
		}

		// Coins are checked first, so with 500 or more coins a due rate prompt is skipped and its
		// death count is kept.
		if (GameManager._instance._coin >= 500)		//코인이 충분하면
			_labeltype2 = E.LABELTYPE.GETCOSTUME;
		else if (_rateCheckString.Equals("False") && _deathCountForRate >= 4)
		{
			_deathCountForRate = 0;
			_labeltype2 = E.LABELTYPE.RATE;
		}
		else
		{
			_buyCostumeLabelCondition++;
			SetRequireCoinText();
			_labeltype2 = E.LABELTYPE.REQUIRECOIN;
		}

		ShowLabel();
	}

	private void ShowLabel()
	{
		// Short-circuit order matters here. NeedCostume runs only after the first two tests pass,
		// and it fills the id arrays that SetBuyCostumeLabel reads in the else branch.
		if (_buyCostumeLabelCondition < 2 || _deathCountForBuyCostume < 6 || !NeedCostume())
		{
			// A missing key counts as 1. A value of 1 shows only the first slot centered, 2 shows
			// only the second centered, and any other value stacks both.
			switch (PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 1))
			{
				case 1:
					switch (_labeltype1)
					{
						case E.LABELTYPE.GETGIFT:
							LabelInfo._instance._getGiftRect.localPosition = _rectCenter;
							LabelInfo._instance._getGiftRect.gameObject.SetActive(true);
							GameManager._instance.SetPointDwarf(LabelInfo._instance._getGiftRect.gameObject, new Vector3(158f, -94f, 0.01f));
							break;
						case E.LABELTYPE.GIFTTIME:
							LabelInfo._instance._giftTimeRect.localPosition = _rectCenter;
							LabelInfo._instance._giftTimeRect.gameObject.SetActive(true);
							break;
						case E.LABELTYPE.SHOWAD:
							LabelInfo._instance._showAdRect.localPosition = _rectCenter;
							LabelInfo._instance._showAdRect.gameObject.SetActive(true);
							break;
					}
					GameManager._instance.StartCoroutine(GameManager._instance.CoSetLabel(true, 1));
					break;
				case 2:
					switch (_labeltype2)
					{
						case E.LABELTYPE.GETCOSTUME:
							LabelInfo._instance._getCostumeRect.localPosition = _rectCenter;
							LabelInfo._instance._getCostumeRect.gameObject.SetActive(true);
							GameManager._instance.SetPointDwarf(LabelInfo._instance._getCostumeRect.gameObject, new Vector3(158f, -94f, 0.01f));
							break;
						case E.LABELTYPE.RATE:
							LabelInfo._instance._rateRect.localPosition = _rectCenter;
							LabelInfo._instance._rateRect.gameObject.SetActive(true);
							break;
						case E.LABELTYPE.REQUIRECOIN:
							LabelInfo._instance._requireCoinRect.localPosition = _rectCenter;
							LabelInfo._instance._requireCoinRect.gameObject.SetActive(true);
							break;
					}
					GameManager._instance.StartCoroutine(GameManager._instance.CoSetLabel(true, 3));
					break;
				default:
					switch (_labeltype1)
					{
						case E.LABELTYPE.GETGIFT:
							LabelInfo._instance._getGiftRect.localPosition = _rectUp;
							LabelInfo._instance._getGiftRect.gameObject.SetActive(true);
							break;
						case E.LABELTYPE.GIFTTIME:
							LabelInfo._instance._giftTimeRect.localPosition = _rectUp;
							LabelInfo._instance._giftTimeRect.gameObject.SetActive(true);
							break;
						case E.LABELTYPE.SHOWAD:
							LabelInfo._instance._showAdRect.localPosition = _rectUp;
							LabelInfo._instance._showAdRect.gameObject.SetActive(true);
							// The pointer is added to the ad label only when the flow value is
							// exactly 3.
							if (PlayerPrefs.GetInt("PLAY_COUNT_FOR_FLOW", 1) == 3)
								GameManager._instance.SetPointDwarf(LabelInfo._instance._showAdRect.gameObject, new Vector3(158f, -94f, 0.01f));
							break;
					}

					switch (_labeltype2)
					{
						case E.LABELTYPE.GETCOSTUME:
							LabelInfo._instance._getCostumeRect.localPosition = _rectDown;
							LabelInfo._instance._getCostumeRect.gameObject.SetActive(true);
							break;
						case E.LABELTYPE.RATE:
							LabelInfo._instance._rateRect.localPosition = _rectDown;
							LabelInfo._instance._rateRect.gameObject.SetActive(true);
							break;
						case E.LABELTYPE.REQUIRECOIN:
							LabelInfo._instance._requireCoinRect.localPosition = _rectDown;
							LabelInfo._instance._requireCoinRect.gameObject.SetActive(true);
							break;
					}
					GameManager._instance.StartCoroutine(GameManager._instance.CoSetLabel(true, 2));
					break;
			}
		}
		else
		{
			_deathCountForBuyCostume = 0;
			SetBuyCostumeLabel();
			LabelInfo._instance._buyCostumeRect.localPosition = _rectCenter;
			LabelInfo._instance._buyCostumeRect.gameObject.SetActive(true);
			GameManager._instance.StartCoroutine(GameManager._instance.CoSetLabel(true, 1));
		}
	}

	private bool NeedCostume()
	{
		// The list is built only while empty. If no costume qualifies, it is scanned again on
		// every call.
		if (_buyCostumeIndexes.Count < 1)
		{
			for (int i = 0; i < GLManager.costumeDataTableList.Count; i++)
			{
				if (GLManager.costumeDataTableList[i]["Cos_Order"].ToString().Equals("-1")) continue;
				int costumeOrder = int.Parse(GLManager.costumeDataTableList[i]["Cos_Order"].ToString());

				// Costumes with order -1, or with orders 25 through 29, are never offered.
				if (costumeOrder == 25 || costumeOrder == 26 || costumeOrder == 27 || costumeOrder == 28 || costumeOrder == 29) continue;

				if (GLManager.costumeDataTableList[i]["Cos_Condition"].ToString().Contains(","))
				{
					// For a comma list, the costume qualifies if any entry is "2". The break stops
					// the same id being added twice.
					_costumeConditions = GLManager.costumeDataTableList[i]["Cos_Condition"].ToString().Split(',');
					for (int j = 0; j < _costumeConditions.Length; j++)
					{
						if (_costumeConditions[j].Equals("2"))
						{
							_buyCostumeIndexes.Add(int.Parse(GLManager.costumeDataTableList[i]["Cos_Id"].ToString()));
							break;
						}
					}
				}
				else if (GLManager.costumeDataTableList[i]["Cos_Condition"].ToString().Equals("2"))
					_buyCostumeIndexes.Add(int.Parse(GLManager.costumeDataTableList[i]["Cos_Id"].ToString()));
			}
			Debug.Log("buyCostume List Count = " + _buyCostumeIndexes.Count);
		}

		// Owned ids are parsed again on each call, so purchases since the last check are seen.
		if (GLManager.saveDataTableList[(int)E.SAVEDATATYPE.OWNEDCOSTUMESID]["saveValue"].ToString().Contains(","))
			_myCostumes = GLManager.saveDataTableList[(int)E.SAVEDATATYPE.OWNEDCOSTUMESID]["saveValue"].ToString().Split(',');
		else
			_myCostumes = new string[]{"0"};
		_myCostumeIndexes = new int[_myCostumes.Length];
		for (int i = 0; i < _myCostumes.Length; i++)
			_myCostumeIndexes[i] = int.Parse(_myCostumes[i]);

		// Returns true early whenever fewer ids are owned than there are buyable ones.
		if (_myCostumes.Length < _buyCostumeIndexes.Count) return true;

		//갖고 있지 않은 코스트림이 있는지 확인
		for (int i = 0; i < _buyCostumeIndexes.Count; i++)
		{
			// Any buyable id not found among the owned ids makes the result true.
			bool _isEqual = false;
			for (int j = 0; j < _myCostumeIndexes.Length; j++)
			{
				if (_buyCostumeIndexes[i] == _myCostumeIndexes[j])
				{
					_isEqual = true;
					break;
				}
			}

			//갖고 있지 않으면 리턴
			if (!_isEqual) return true;
		}

		return false;
	}

	private void SetBuyCostumeLabel()
	{
		// A fresh list each call, so ids from earlier offers don't pile up.
		_needCostumeIndexes = new List<int>();

		//갖고 있지 않은 코스튬 추려내기
		for (int i = 0; i < _buyCostumeIndexes.Count; i++)
		{
			//갖고 있는 코스튬 리스트랑 비교함
			bool _isEqual = false;
			for (int j = 0; j < _myCostumeIndexes.Length; j++)
			{
				if (_buyCostumeIndexes[i] == _myCostumeIndexes[j])
				{
					_isEqual = true;
					break;
				}
			}

			//갖고 있지 않으면 추가
			if (!_isEqual) _needCostumeIndexes.Add(_buyCostumeIndexes[i]);
		}

		// The int overload of Random.Range excludes the max, so the index runs from 0 to Count-1.
		int _randIndex = _needCostumeIndexes[UnityEngine.Random.Range(0, _needCostumeIndexes.Count)];

		// The chosen id is also used as the row number for the name and in-app lookups.
		GameManager._instance.SetBuyCostumeLabel(_randIndex, GLManager.costumeDataTableList[_randIndex]["Cos_Name"].ToString(), GLManager.costumeDataTableList[_randIndex]["Cos_InApp"].ToString());
	}


	private IEnumerator CoGiftTimer()
	{
		_curTime = DateTime.Now;
		_compareTime = _giftTime - _curTime;
		// Whole seconds are split into parts, e.g. 3725 s gives 1 h, 2 m and 5 s. The seconds are
		// only logged.
		int hours = (int)_compareTime.TotalSeconds / 3600;
		int minutes = ((int)_compareTime.TotalSeconds % 3600) / 60;
		int seconds = ((int)_compareTime.TotalSeconds % 3600) % 60;
		Debug.Log("delay = " + hours + ":" + minutes + ":" + seconds);

		// Minutes are rounded up for display, so 3725 s shows as "1H 3M" and 3599 s (0 h 59 m) as
		// "1H 0M".
		if (minutes == 59)
		{
			hours++;
			minutes = 0;
		}
		else
			minutes++;

		_minuteString = minutes.ToString();

		_stringBuilder.Remove(0, _stringBuilder.Length);

		// The label may be gone during a scene change, so the error is logged and the timer keeps
		// going.
		try
		{
			LabelInfo._instance._giftTimeText.text = _stringBuilder.AppendFormat("{0}H {1}M", hours, _minuteString).ToString();
		}
		catch
		{
			Debug.Log("Error : Scene change - Game > Gotcha");
		}

		if (_timerStop) yield break;

		// Waits in real time, so a changed Time.timeScale doesn't stretch the countdown.
		yield return StartCoroutine(WaitForRealSeconds(1f));

		// This checks the span computed before the wait. Each tick starts a fresh coroutine rather
		// than looping.
		if (_compareTime.TotalSeconds > 0)
			StartCoroutine(CoGiftTimer());
		else if (LabelInfo._instance != null && LabelInfo._instance._giftTimeRect.gameObject.activeSelf)
		{
			LabelInfo._instance._giftTimeRect.gameObject.SetActive(false);
			LabelInfo._instance._getGiftRect.localPosition = LabelInfo._instance._giftTimeRect.localPosition;
			LabelInfo._instance._getGiftRect.gameObject.SetActive(true);
		}
	}

	public void SetNextGiftTime()
	{
		// The index is capped at 20 and then picks the cooldown row used below.
		if (_giftIndex < 20) _giftIndex++;

		// A value of 1–100 gives rank 0 at 32%, rank 1 at 62% (33–94), rank 2 at 5% (95–99) and
		// rank 3 at 1% (100).
		int _rand = UnityEngine.Random.Range(1, 101);
		int _rank = 0;
		int _quantity = 0;
		if (_rand <= 32)		//Rank 0
			_rank = 0;
		else if (_rand <= 94)
			_rank = 1;
		else if (_rand <= 99)
			_rank = 2;
		else
			_rank = 3;

		// The max is exclusive, so rewards are 200–349, 350–499, 500–699 or 700–800 coins.
		switch (_rank)
		{
			case 0:
				_quantity = UnityEngine.Random.Range(200, 350);
				break;
			case 1:
				_quantity = UnityEngine.Random.Range(350, 500);
				break;
			case 2:
				_quantity = UnityEngine.Random.Range(500, 700);
				break;
			case 3:
				_quantity = UnityEngine.Random.Range(700, 801);
				break;
		}

		GameManager._instance.GetCoin(_quantity);
		GameManager._instance.SetFreeGiftCoin(_quantity);

		//쿨타임 후로 타이머 세팅
		int _timeSecond = int.Parse(GLManager.cooltimeDataTableList[_giftIndex]["FreeCoinCooltime_Second"].ToString());

		_curTime = DateTime.Now;
		_giftTime = _curTime.AddSeconds(_timeSecond);

		// Right after the claim this equals the cooldown. The string is refreshed before SaveData
		// is called.
		_compareTime = _giftTime - _curTime;
		SetGiftTimeString();
		GLManager.SaveData();

		StartCoroutine(CoGiftTimer());
		//선물 줬으니까 텍스트 설명 변경

		//Get Gift -> Gift time
		LabelInfo._instance._getGiftRect.gameObject.SetActive(false);
		// The countdown label takes over the slot the claimed gift label held.
		LabelInfo._instance._giftTimeRect.localPosition = LabelInfo._instance._getGiftRect.localPosition;
		LabelInfo._instance._giftTimeRect.gameObject.SetActive(true);

		// The gift coins may have lifted the total to 500, which turns the coins-needed label into
		// get-costume.
		if (LabelInfo._instance._requireCoinRect.gameObject.activeSelf)		//코스츔 가진돈이 500 이상이면 transform change
		{
			if (GameManager._instance._coin >= 500)
			{
				LabelInfo._instance._requireCoinRect.gameObject.SetActive(false);
				LabelInfo._instance._getCostumeRect.localPosition = LabelInfo._instance._requireCoinRect.localPosition;
				LabelInfo._instance._getCostumeRect.gameObject.SetActive(true);
			}
			else
				SetRequireCoinText();
		}
	}

	private void SetGiftTimeString()
	{
		_stringBuilder.Remove(0, _stringBuilder.Length);
		_giftTimeString = _stringBuilder.AppendFormat("{0}:{1}:{2}:{3}:{4}:{5}", _giftTime.Year, _giftTime.Month, _giftTime.Day, _giftTime.Hour, _giftTime.Minute, _giftTime.Second).ToString();
	}

	public void ShowAd()
	{
		// A successful ad passes 0 so GetAdCoin rolls the amount; a failed one opens the no-ad
		// popup instead.
		Action _onSuccess = () => { GetAdCoin(0); };
		Action _onFailed = () => { GameManager._instance._uiManager.OpenPopup(E.POPUP_TYPE.NO_AD_CHECK); };

		AdSwitcherManager.Show(_onSuccess, _onFailed, -1);
	}

	public void GetAdCoin(int _quantity)
	{
		int _coin = _quantity;
		// A quantity of 0 means a random 150–200 coins, since the max is exclusive.
		if (_coin == 0)
			_coin = UnityEngine.Random.Range(150, 201);

		_stringBuilder.Remove(0, _stringBuilder.Length);

		LabelInfo._instance._getAdCoinText.text = _stringBuilder.AppendFormat(MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_LABEL_GETADCOIN), _coin).ToString();
		GameManager._instance.GetAdCoin(_coin);
		GLManager.SaveData();

		LabelInfo._instance._showAdRect.gameObject.SetActive(false);
		LabelInfo._instance._getAdCoinRect.localPosition = LabelInfo._instance._showAdRect.localPosition;
		LabelInfo._instance._getAdCoinRect.gameObject.SetActive(true);

		if (LabelInfo._instance._requireCoinRect.gameObject.activeSelf)		//코스츔 가진돈이 500 이상이면 transform change
		{
			if (GameManager._instance._coin >= 500)
			{
				LabelInfo._instance._requireCoinRect.gameObject.SetActive(false);
				LabelInfo._instance._getCostumeRect.localPosition = LabelInfo._instance._requireCoinRect.localPosition;
				LabelInfo._instance._getCostumeRect.gameObject.SetActive(true);
			}
			else
				SetRequireCoinText();
		}

		_curTime = DateTime.Now;
		// The next ad offer opens 3 minutes after this reward. CoAdTimer keeps _adCompareTime
		// current for SetLabel.
		_adTime = _curTime.AddMinutes(3d);
		_adCompareTime = _adTime - _curTime;

		StartCoroutine(CoAdTimer());
	}

	private IEnumerator CoAdTimer()
	{
		_curTime = DateTime.Now;
		_adCompareTime = _adTime - _curTime;
		Debug.Log("Ad delay time = " + _adCompareTime);

		if (_timerStop) yield break;

		yield return StartCoroutine(WaitForRealSeconds(1f));
		// Stops rescheduling once the span computed before the wait is no longer positive.
		if (_adCompareTime.TotalSeconds > 0)
			StartCoroutine(CoAdTimer());
	}

	public void GetCostume()
	{
		GLManager.SaveData();
		// Progress is saved before the scene call below.
		if (GameManager._instance._isStageMode)
			StageModeManager._instance.SaveStageInfo();
		else
			GameManager._instance.SaveLastStageIndex();

		Application.LoadLevel("Gotcha");

		// This coin check still runs in this call after LoadLevel is requested.
		if (GameManager._instance._coin < 500)
		{
			LabelInfo._instance._getCostumeRect.gameObject.SetActive(false);
			LabelInfo._instance._requireCoinRect.localPosition = LabelInfo._instance._getCostumeRect.localPosition;
			SetRequireCoinText();
			LabelInfo._instance._requireCoinRect.gameObject.SetActive(true);
		}
	}

	public void Rate()
	{
		// Once the flag is "True", SetLabel's "False" test fails, so the rate label isn't chosen
		// again.
		_rateCheckString = "True";
		GLManager.SaveData();

		LabelInfo._instance._rateRect.gameObject.SetActive(false);
		LabelInfo._instance._rateDoneRect.localPosition = LabelInfo._instance._rateRect.localPosition;
		LabelInfo._instance._rateDoneRect.gameObject.SetActive(true);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.fenvora.lonelymitty");
	}

	private void SetRequireCoinText()
	{
		// For example, 320 coins gives 180 needed.
		int _requireCoin = 500 - GameManager._instance._coin;
		_stringBuilder.Remove(0, _stringBuilder.Length);
		LabelInfo._instance._requireCoinText.text = _stringBuilder.AppendFormat(MALocalize.GetLocalizeText(E.LOCALTEXT_KEY.GAME_LABEL_REQUIRECOIN), _requireCoin).ToString();
	}

	/// <summary>
	/// Waits on realtimeSinceStartup rather than scaled game time.
	/// </summary>
	private IEnumerator WaitForRealSeconds(float _time)
	{
		float _start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < _start + _time)
		{
			yield return null;
		}
	}
}

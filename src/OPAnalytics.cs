/*
 * Builds Unity Analytics custom events from static counters and timestamps. InitGameOver and
 * InitPracticeEnd stamp _startTime, and GameOver and PracticeEnd report whole seconds elapsed
 * since then. Because they share that one field, each measures from whichever Init ran last. The
 * ad and jump counters increase on every call and nothing in this class resets them. Every event
 * goes through CustomEvent.
 */
using UnityEngine;
using UnityEngine.Analytics;

using System.Collections;
using System.Collections.Generic;

public static class OPAnalytics
{
	/// <summary>
	/// Read by GameOver, AdShowPlus and AdShowRevival, and reset only by InitGameOver.
	/// </summary>
	public static int _score = 0;
	public static System.DateTime _startTime;
	public static int _coin;
	public static int _adLabelViewCount;
	public static int _adPlusViewCount;
	public static int _adRevivalViewCount;
	public static int _jumpCount;

	static System.DateTime _endTime;
	static System.TimeSpan _compareTime;

	/// <summary>
	/// Single funnel to Analytics.CustomEvent. The helpers below ignore the returned result.
	/// </summary>
	public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
	{
		return Analytics.CustomEvent(customEventName, eventData);
	}

	public static void InitGameOver()
	{
		_startTime = System.DateTime.Now;

		_score = 0;
		_coin = 0;

	}

	public static void GameOver(int _stageNum, int _windPower, int _costumeID)
	{
		_endTime = System.DateTime.Now;
		_compareTime = _endTime - _startTime;
		// The cast truncates, so 75.9 seconds is reported as 75.
		int _time = (int)_compareTime.TotalSeconds;
		var eventName = "Gameover";
		var eventData = new Dictionary<string, object>();
		eventData.Add ("Stage", string.Format ("Stage_{0}", _stageNum));
		eventData.Add ("Score", OPAnalytics._score);
		eventData.Add ("Coin", OPAnalytics._coin);
		eventData.Add ("Wind", string.Format ("Wind_{0}", _windPower));
		eventData.Add ("Time", _time);
		eventData.Add ("Costume", string.Format ("Costume_{0}", _costumeID));
		eventData.Add ("Perfect", ConditionCostumeManager._instance._perfectOneRoundCount);
		// Perfect rounds as a percentage of score: 3 perfect at score 12 gives 25. Math.Max keeps
		// a zero score from dividing by zero, so 3 perfect at score 0 reports 300.
		eventData.Add ("Percent_perfect", ((float)ConditionCostumeManager._instance._perfectOneRoundCount / (float)System.Math.Max(OPAnalytics._score, 1)) * 100);

		CustomEvent(eventName, eventData);
	}

	public static void AdShowLabel(int _curCoin)
	{
		// Incremented before formatting, so the first event reports Count_1.
		_adLabelViewCount++;
		var eventName = "ADShowLabel";
		var eventData = new Dictionary<string, object>();

		eventData.Add ("Count", string.Format ("Count_{0}", _adLabelViewCount));
		eventData.Add ("Coin", _curCoin);

		CustomEvent(eventName, eventData);
	}

	public static void AdShowPlus()
	{
		_adPlusViewCount++;
		var eventName = "ADShowPlus";
		var eventData = new Dictionary<string, object>();

		eventData.Add ("Count", string.Format ("Count_{0}", _adPlusViewCount));
		eventData.Add ("Score", OPAnalytics._score);

		CustomEvent(eventName, eventData);
	}

	public static void AdShowRevival()
	{
		_adRevivalViewCount++;
		var eventName = "ADShowRevival";
		var eventData = new Dictionary<string, object>();

		eventData.Add ("Count", string.Format ("Count_{0}", _adRevivalViewCount));
		eventData.Add ("Score", OPAnalytics._score);

		CustomEvent(eventName, eventData);
	}

	public static void Jump(int _jumpStage, string _pay)
	{
		_jumpCount++;
		var eventName = "Jump";
		var eventData = new Dictionary<string, object>();

		eventData.Add ("Count", string.Format ("Count_{0}", _jumpCount));
		// The Score key carries the target stage as JumpTo_ followed by the number, not a numeric
		// score.
		eventData.Add ("Score", string.Format ("JumpTo_{0}", _jumpStage));
		eventData.Add ("Pay", _pay);


		CustomEvent(eventName, eventData);
	}

	public static void InitPracticeEnd()
	{
		_startTime = System.DateTime.Now;
	}

	public static void PracticeEnd(int _stageNum)
	{
		_endTime = System.DateTime.Now;
		_compareTime = _endTime - _startTime;
		int _time = (int)_compareTime.TotalSeconds;
		var eventName = "PracticeEnd";
		var eventData = new Dictionary<string, object>();
		eventData.Add ("Stage", string.Format ("Stage_{0}", _stageNum));
		eventData.Add ("Time", _time);

		CustomEvent(eventName, eventData);
	}

	public static void Share(string _shareZone)
	{
		var eventName = "Share";
		var eventData = new Dictionary<string, object>();
		eventData.Add ("ShareZone", _shareZone);
		CustomEvent(eventName, eventData);
	}

	public static void StageModeFail(int _stageNum, int _stageOrder)
	{
		var eventName = "StageModeFail";
		var eventData = new Dictionary<string, object>();
		// Unlike GameOver, stage and order are sent as raw integers, not formatted strings.
		eventData.Add ("Stage", _stageNum);
		eventData.Add ("Order", _stageOrder);
		CustomEvent (eventName, eventData);
	}

	public static void AdShowBall(int _ballCount, int _area)
	{
		var eventName = "AdShowBall";
		var eventData = new Dictionary<string, object>();
		eventData.Add ("Ball_Count", _ballCount);
		eventData.Add ("Area", _area);
		CustomEvent (eventName, eventData);
	}
}

// Stands in for the game's ad-network switcher (rewarded video ads): the ad plays and answers on the next frame.
using System;
using System.Collections;
using UnityEngine;

public class AdSwitcherManager : MonoBehaviour {
	// Whether an ad is there to play (a test may set false: the ad then fails).
	public static bool isAdReady = true;

	public static void Show(Action onSuccess, Action onFailed, int zone = -1) {
		SA_Singleton<AdSwitcherManager>.instance.StartCoroutine(CoShow(onSuccess, onFailed, zone));
	}

	private static IEnumerator CoShow(Action onSuccess, Action onFailed, int zone) {
		yield return null;
		if (isAdReady) {
			Debug.Log("AdSwitcher: rewarded ad played (zone " + zone + ")");
			onSuccess();
		}
		else {
			Debug.Log("AdSwitcher: no ad to show");
			onFailed();
		}
	}
}

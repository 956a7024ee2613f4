// Stands in for Stan's Assets' Android Native Plugin: its singleton base, local notifications, preloader, share intent and billing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;

	// The scene's object named after T, or a new one that lives across scenes.
	public static T instance {
		get {
			if (_instance == null) {
				GameObject obj = GameObject.Find(typeof(T).Name);
				_instance = obj != null ? obj.GetComponent<T>() : new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager> {
	private Dictionary<int, DateTime> _dueTimes;
	private int _lastId;

	// The phone keeps the scheduled notifications while the app is closed: a line each (id, due time in ticks) in the app's files.
	private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "notifications"); } }

	private Dictionary<int, DateTime> DueTimes {
		get {
			if (_dueTimes == null) {
				_dueTimes = new Dictionary<int, DateTime>();
				if (File.Exists(FilePath))
					foreach (string[] cells in File.ReadAllLines(FilePath).Select(line => line.Split('\t')))
						_dueTimes[int.Parse(cells[0])] = new DateTime(long.Parse(cells[1]));
				_lastId = _dueTimes.Keys.DefaultIfEmpty(0).Max();
			}
			return _dueTimes;
		}
	}

	private void Save() {
		File.WriteAllLines(FilePath, DueTimes.Select(due => due.Key + "\t" + due.Value.Ticks));
	}

	public int ScheduleLocalNotification(string title, string message, int seconds) {
		DueTimes[++_lastId] = DateTime.Now.AddSeconds(seconds);
		Save();
		Debug.Log("Android Native: notification " + _lastId + " \"" + title + "\" \"" + message + "\" at " + _dueTimes[_lastId]);
		return _lastId;
	}

	public void CancelLocalNotification(int id, bool clearFromPrefs = true) {
		if (DueTimes.Remove(id)) {
			Save();
			Debug.Log("Android Native: notification " + id + " cancelled");
		}
	}

	public void CancelAllLocalNotifications() {
		Debug.Log("Android Native: " + DueTimes.Count + " notifications cancelled");
		_dueTimes.Clear();
		Save();
	}
}

public static class AndroidNativeUtility {
	public static void ShowPreloader(string title, string message) {
		Debug.Log("Android Native: preloader \"" + title + "\" \"" + message + "\"");
	}

	public static void HidePreloader() {
		Debug.Log("Android Native: preloader hidden");
	}
}

public static class AndroidSocialGate {
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern = "") {
		Debug.Log("Android Native: share \"" + caption + "\" \"" + message + "\" with a " + texture.width + "x" + texture.height + " picture");
	}
}

public class AN_Result {
	public AN_Result(bool isSucceeded) { IsSucceeded = isSucceeded; }
	public bool IsSucceeded { get; }
}

public class AN_PackageCheckResult : AN_Result {
	public AN_PackageCheckResult(string packageName, bool isSucceeded) : base(isSucceeded) { this.packageName = packageName; }
	public string packageName { get; }
}

public class BillingResult {
	public BillingResult(int response) { this.response = response; }
	public int response { get; }
}

public static class AndroidInAppPurchaseManager {
	// The store's answer to every purchase: 1, user canceled, as nothing is paid here (a test may set another).
	public static int purchaseResponse = 1;

	public static event Action<BillingResult> ActionProductPurchased;

	public static void Purchase(string sku) {
		Debug.Log("Android billing: purchase of " + sku + " answered " + purchaseResponse);
		ActionProductPurchased?.Invoke(new BillingResult(purchaseResponse));
	}
}

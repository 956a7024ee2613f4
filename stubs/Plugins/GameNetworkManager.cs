// Stands in for the game's Google Play Games front: sign-in, achievements and leaderboards.
using System;
using UnityEngine;

public static class GameNetworkManager {
	private static bool _isSignIn;

	public static bool IsSignIn() {
		return _isSignIn;
	}

	public static void SignIn(Action<bool> callback = null) {
		_isSignIn = true;
		Debug.Log("Google Play: signed in");
		callback?.Invoke(true);
	}

	public static void showAchievements() {
		Debug.Log("Google Play: achievements: " + string.Join(", ", AchievementManager.unlocked));
	}

	public static void showLeaderBoards() {
		Debug.Log("Google Play: leaderboards shown");
	}
}

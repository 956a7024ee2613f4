// Stands in for the game's Google Play achievements front: unlocks each achievement once.
using System.Collections.Generic;
using UnityEngine;

public static class AchievementManager {
	public static readonly HashSet<E.ACHIEVEMENT_TYPE> unlocked = new HashSet<E.ACHIEVEMENT_TYPE>();

	public static void CheckAchievement(E.ACHIEVEMENT_TYPE type) {
		if (unlocked.Add(type)) {
			Debug.Log("Google Play: achievement " + type + " unlocked");
		}
	}
}

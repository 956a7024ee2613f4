// Stands in for the game's Google Play quests front: counts the score-up quest event.
using UnityEngine;

public static class GooglePlayQuestManager {
	private static int _scoreUpCount;

	public static void ScoreUpEvent() {
		_scoreUpCount++;
		Debug.Log("Google Play: quest event ScoreUp " + _scoreUpCount);
	}
}

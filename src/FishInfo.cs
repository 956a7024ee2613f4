/*
 * Drives a fish's animator: when enabled it restarts Idle from the start, and a Ball-tagged
 * collider entering triggers Escape.
 */
using UnityEngine;

public class FishInfo : MonoBehaviour {
	public Animator _fishAnimator;

	void OnEnable() {
		_fishAnimator.Play ("Idle", -1, 0);
	}
	void OnTriggerEnter2D(Collider2D _col) {
		if (_col.CompareTag ("Ball")) {
			_fishAnimator.SetTrigger ("Escape");
		}
	}
	public void SetFishIdle() {
		_fishAnimator.SetTrigger ("Idle");
	}
}

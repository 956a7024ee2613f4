/*
 * Tracks whether this point is inside a Field-tagged trigger, resetting to outside each time the
 * object is enabled.
 */
using UnityEngine;

public class PointInfo : MonoBehaviour {
	public SpriteRenderer _pointSprite;
	private Color _color = Color.white;

	public bool _isFieldOn;

	void OnEnable() {
		_isFieldOn = false;
	}

	void OnTriggerEnter2D(Collider2D _coll) {
		if (_coll.CompareTag ("Field")) {
			_isFieldOn = true;
		}

	}

	void OnTriggerExit2D(Collider2D _coll) {
		if (_coll.CompareTag ("Field")) {
			_isFieldOn = false;
		}
	}
}

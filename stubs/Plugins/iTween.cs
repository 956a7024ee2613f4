// Stands in for iTween (Bob Berkebile's tweening library): MoveTo with its Hash arguments, run on the engine's frames.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutQuart }

	private Hashtable _args;
	private Vector3 _from;
	private float _elapsed;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	// Moves target to args["position"] over args["time"] seconds, then calls args["oncomplete"] (a method name or an Action).
	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween._args = args;
		tween._from = target.transform.position;
	}

	void Update() {
		_elapsed += Time.deltaTime;
		float t = Math.Min(_elapsed / (float)_args["time"], 1f);
		float eased = t;
		if (_args["easetype"] is EaseType.easeOutQuart) {
			eased = 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
		}
		transform.position = Vector3.Lerp(_from, (Vector3)_args["position"], eased);
		if (t < 1f) {
			return;
		}
		Destroy(this);
		object oncomplete = _args["oncomplete"];
		if (oncomplete is Action) {
			((Action)oncomplete)();
		}
		else if (oncomplete is string) {
			GameObject completeTarget = _args["oncompletetarget"] as GameObject;
			(completeTarget != null ? completeTarget : gameObject).SendMessage((string)oncomplete);
		}
	}
}

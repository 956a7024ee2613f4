// Stands in for the iOS Force Touch plugin: its sample InputManager and the NativeTouch it lists (set by the host).
using System.Collections.Generic;
using UnityEngine;

public struct NativeTouch {
	public int id;
	public Vector2 pos;
	public float force;
}

public class InputManager : MonoBehaviour {
	public static InputManager instance;
	public List<NativeTouch> touches = new List<NativeTouch>();

	void Awake() {
		instance = this;
	}
}

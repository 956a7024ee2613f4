// The host's session: starts a scene of the table and runs the typed commands (the README lists them) on the engine's player loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class HostSession
{
	public HostSession() { EngineLoop.SceneBuilder = Scenes.Build; }

	public bool Ended { get { return EngineLoop.QuitRequested; } }

	// a fresh engine (data folder from PROGRAM_DATA) and the named scene
	public void Start(string scene)
	{
		EngineLoop.Reset();
		EngineLoop.LoadScene(scene);
	}

	// one command line; '#' starts a comment
	public void Execute(string line)
	{
		int hash = line.IndexOf('#');
		string[] words = (hash < 0 ? line : line.Substring(0, hash)).Trim().Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string arg = words.Length > 1 ? words[1] : null;
		switch (words[0])
		{
			case "wait":
				Frames((int)Math.Round(Number(arg) * 60f));
				break;
			case "press":
				Report(Send(EngineLoop.Components, "PointerDown", arg), "PointerDown");
				Frames(1);
				Report(Send(EngineLoop.Components, "PointerUp", arg), "PointerUp");
				Frames(1);
				break;
			case "send":
				int dot = arg.LastIndexOf('.');
				string type = arg.Substring(0, dot);
				object[] args = words.Length > 2 ? new object[] { words[2] } : new object[0];
				Report(Send(EngineLoop.Components.Where(c => c.GetType().Name == type), arg.Substring(dot + 1), args), arg);
				break;
			case "touch":
			case "drag":
			case "release":
				EngineLoop.MousePosition = new Vector3(Number(arg), Number(words[2]), 0f);
				EngineLoop.MouseHeld = words[0] != "release";
				Frames(1);
				break;
			case "key":
				EngineLoop.KeysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Frames(1);
				break;
			case "hit":
				Hit(arg);
				break;
			case "show":
				Show();
				break;
			case "force":
				// a 3D touch of that force for one frame, in the Force Touch plugin's touch list
				InputManager.instance.touches.Add(new NativeTouch { force = Number(arg) });
				Frames(1);
				InputManager.instance.touches.Clear();
				break;
			case "shake":
				// one shake: the phone dips and comes back, a frame each (TrajectoryManager.CoShakeCheck counts each return; three within 0.5 s cancel)
				EngineLoop.Acceleration = new Vector3(0f, -0.3f, 0f);
				Frames(1);
				EngineLoop.Acceleration = Vector3.zero;
				Frames(1);
				break;
			case "app":
				// the phone leaves the app (pause) or comes back to it (resume)
				Report(Send(EngineLoop.Components, "OnApplicationPause", arg == "pause"), "OnApplicationPause");
				Frames(1);
				break;
			case "noad":
				// the ad stand-in answers that no ad is there, for the rest of the session
				AdSwitcherManager.isAdReady = false;
				break;
			default:
				Console.Error.WriteLine("unknown command: " + line);
				break;
		}
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static void Frames(int count)
	{
		for (int i = 0; i < count && !EngineLoop.QuitRequested; i++)
			EngineLoop.Frame();
	}

	static void Report(bool sent, string method)
	{
		if (!sent)
			Console.Error.WriteLine("no active component has " + method);
	}

	// calls the method on those of the components that are active and have it; a text argument is converted to the parameter's type
	static bool Send(IEnumerable<Component> targets, string method, params object[] args)
	{
		bool any = false;
		foreach (Component c in targets.Where(c => c.gameObject.activeInHierarchy).ToList())
		{
			MethodInfo m = EngineLoop.FindMethod(c.GetType(), method, args.Length);
			if (m == null)
				continue;
			ParameterInfo[] parameters = m.GetParameters();
			object[] values = args.Take(parameters.Length).Select((a, i) => a is string && parameters[i].ParameterType != typeof(string)
				? Convert.ChangeType(a, parameters[i].ParameterType, CultureInfo.InvariantCulture) : a).ToArray();
			EngineLoop.Invoke(c, m, values);
			any = true;
		}
		return any;
	}

	// the ball touches a collider tagged so: "Field" is solid (a collision, and its stay for that frame); any other tag is a trigger the ball stays in
	// (OnTriggerEnter2D, then OnTriggerStay2D each physics step) until the ball's collider goes off, when it is holed or placed back; then a frame
	static void Hit(string tag)
	{
		GameObject ball = EngineLoop.Components.Select(c => c.gameObject).FirstOrDefault(go => go.CompareTag("Ball"));
		if (ball == null)
		{
			Console.Error.WriteLine("no object is tagged Ball");
			return;
		}
		Collider2D ballCollider = ball.GetComponent<Collider2D>();
		if (!ballCollider.enabled)
		{
			Console.Error.WriteLine("the ball's collider is off: no contact");
			Frames(1);
			return;
		}
		GameObject other = new GameObject(tag) { tag = tag };
		other.transform.position = ball.transform.position;
		Collider2D collider = other.AddComponent<BoxCollider2D>();
		if (tag == "Field")
		{
			IEnumerable<Component> scripts = EngineLoop.Components.Where(c => c.gameObject == ball);
			Report(Send(scripts, "OnCollisionEnter2D", new Collision2D(other)), "OnCollisionEnter2D");
			Send(scripts, "OnCollisionStay2D", new Collision2D(other));
			UnityEngine.Object.Destroy(other);
		}
		else
			EngineLoop.AddTriggerContact(ballCollider, collider, false);
		Frames(1);
	}

	static void Show()
	{
		Console.WriteLine("scene " + EngineLoop.CurrentScene);
		foreach (Text text in EngineLoop.Components.OfType<Text>())
			if (text.enabled && text.gameObject.activeInHierarchy && text.text != "")
				Console.WriteLine(text.gameObject.name + ": " + text.text.Replace("\n", "\\n"));
		// the objects the scene file keeps hidden at first (popups, buttons) that are shown now
		foreach (string key in Scenes.Table[EngineLoop.CurrentScene].Inactive)
		{
			string[] names = key.Split('.');
			foreach (Component c in EngineLoop.Components.Where(c => c.GetType().Name == names[0]).ToList())
				if (((GameObject)c.GetType().GetField(names[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c)).activeInHierarchy)
					Console.WriteLine("shown " + names[1]);
		}
	}
}

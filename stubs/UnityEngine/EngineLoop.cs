// Not Unity API: the engine stand-in's driver. The host resets the engine, builds scenes, sets each frame's input and runs the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> _objects = new List<GameObject>();	// the scene's live objects, in creation order
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		internal static readonly List<Object> _destroyQueue = new List<Object>();
		static readonly List<GameObject> _built = new List<GameObject>();
		static readonly List<TriggerContact> _contacts = new List<TriggerContact>();
		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> _methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
		internal static bool _building, _mouseDown, _mouseUp;
		static bool _mouseWasHeld;
		internal static int _frame;
		internal static string _dataFolder, _pendingScene;
		internal static AsyncOperation _loading;

		// set by the host: builds the named scene (BeginSceneBuild ... EndSceneBuild) and returns true, or false when it has no such scene
		public static Func<string, bool> SceneBuilder;
		public static string CurrentScene { get; private set; }
		public static bool QuitRequested { get; internal set; }

		// the input the host sets before a frame; button 0's down and up come from MouseHeld's change, KeysDown is cleared after each frame
		public static Vector3 MousePosition;
		public static bool MouseHeld;
		public static Vector3 Acceleration;
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

		// every live component of the scene (DontDestroyOnLoad ones included), in creation order
		public static IEnumerable<Component> Components { get { return _objects.ToArray().SelectMany(go => go._components.ToArray()); } }

		// a fresh engine: no objects, time and input at zero, the data folder read from PROGRAM_DATA (default ./data) and its PlayerPrefs loaded
		public static void Reset()
		{
			_building = false;
			foreach (GameObject go in _objects.ToArray())
				if (go._transform._parent == null)
					DestroyNow(go);
			_objects.Clear();
			_coroutines.Clear();
			_destroyQueue.Clear();
			_built.Clear();
			_contacts.Clear();
			_frame = 0;
			_pendingScene = null;
			_loading = null;
			CurrentScene = null;
			QuitRequested = false;
			MousePosition = Acceleration = Vector3.zero;
			MouseHeld = _mouseWasHeld = _mouseDown = _mouseUp = false;
			KeysDown.Clear();
			Time._time = Time._realtime = 0f;
			Time._deltaTime = Time.fixedDeltaTime = Time.FrameTime;
			Time.timeScale = 1f;
			Physics2D.gravity = new Vector2(0f, -9.81f);
			Resources._loaded.Clear();
			_dataFolder = Path.GetFullPath(Environment.GetEnvironmentVariable("PROGRAM_DATA") ?? "data");
			Directory.CreateDirectory(Application.persistentDataPath);
			PlayerPrefs.Load(Path.Combine(_dataFolder, "PlayerPrefs.json"));
		}

		// one frame: Start, FixedUpdate and a physics step, Update, coroutines, LateUpdate, end-of-frame coroutines, destruction, scene loading
		public static void Frame()
		{
			_frame++;
			_mouseDown = MouseHeld && !_mouseWasHeld;
			_mouseUp = !MouseHeld && _mouseWasHeld;
			_mouseWasHeld = MouseHeld;
			Time._deltaTime = Time.FrameTime * Time.timeScale;
			Time._time += Time._deltaTime;
			Time._realtime += Time.FrameTime;

			foreach (MonoBehaviour script in Components.OfType<MonoBehaviour>())
				if (script._live && !script._started)
				{
					script._started = true;
					Message(script, "Start");
				}
			if (Time.timeScale > 0f)
			{
				Broadcast("FixedUpdate");
				foreach (Rigidbody2D body in Components.OfType<Rigidbody2D>())
					if (body.gameObject.activeInHierarchy)
						body.Step(Time.fixedDeltaTime * Time.timeScale);
				SendTriggerContacts();
			}
			Broadcast("Update");
			Resume(false);
			Broadcast("LateUpdate");
			Resume(true);

			while (_destroyQueue.Count > 0)
			{
				Object obj = _destroyQueue[0];
				_destroyQueue.RemoveAt(0);
				DestroyNow(obj);
			}
			KeysDown.Clear();

			AsyncOperation op = _loading;
			if (op != null && op.progress < 0.9f)
				op.progress = Math.Min(0.9f, op.progress + 0.05f);
			else if (op != null && op.allowSceneActivation)
			{
				_loading = null;
				op.progress = 1f;
				op._done = true;
				_pendingScene = op._scene;
			}
			if (_pendingScene != null)
			{
				string scene = _pendingScene;
				_pendingScene = null;
				LoadScene(scene);
			}
		}

		// the body's collider is inside the trigger: OnTriggerEnter2D to the body's scripts at the next physics step, then OnTriggerStay2D each step while both are on.
		// The contact ends when either goes off (the ball holed or placed back); a zone (a trigger laid over the whole field) holds the body again whenever both are on.
		public static void AddTriggerContact(Collider2D body, Collider2D trigger, bool zone)
		{
			_contacts.Add(new TriggerContact { Body = body, Trigger = trigger, Zone = zone });
		}

		class TriggerContact
		{
			public Collider2D Body, Trigger;
			public bool Zone, Inside;
		}

		// a collider switched off leaves its triggers at once (a script may switch it back on in the same frame, the ball placed elsewhere)
		internal static void EndTriggerContacts(Collider2D collider)
		{
			foreach (TriggerContact contact in _contacts.Where(c => ReferenceEquals(c.Body, collider) || ReferenceEquals(c.Trigger, collider)).ToArray())
			{
				contact.Inside = false;
				if (!contact.Zone)
					_contacts.Remove(contact);
			}
		}

		static void SendTriggerContacts()
		{
			foreach (TriggerContact contact in _contacts.ToArray())
			{
				if (!IsOn(contact.Body) || !IsOn(contact.Trigger))
				{
					contact.Inside = false;
					if (!contact.Zone || contact.Body._destroyed || contact.Trigger._destroyed)
						_contacts.Remove(contact);
					continue;
				}
				foreach (Component script in contact.Body.gameObject._components.ToArray())
					if (script is MonoBehaviour)
						Message(script, contact.Inside ? "OnTriggerStay2D" : "OnTriggerEnter2D", contact.Trigger);
				contact.Inside = true;
			}
		}

		static bool IsOn(Collider2D collider)
		{
			return !collider._destroyed && collider.enabled && collider.gameObject.activeInHierarchy;
		}

		// loads a scene now through the host's builder
		public static void LoadScene(string name)
		{
			if (!SceneBuilder(name))
				Console.WriteLine("scene " + name + " is missing");
		}

		// destroys the scene's objects (not the DontDestroyOnLoad ones); the objects made until EndSceneBuild wake only then
		public static void BeginSceneBuild(string name)
		{
			foreach (GameObject go in _objects.ToArray())
				if (!go._destroyed && go._transform._parent == null && !go._dontDestroy)
					DestroyNow(go);
			CurrentScene = name;
			_building = true;
		}

		// the scene is built and wired: Awake and OnEnable on its active objects, in creation order
		public static void EndSceneBuild()
		{
			_building = false;
			foreach (GameObject go in _built.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go._components.ToArray())
						if (c is MonoBehaviour)
							((MonoBehaviour)c).Wake();
			_built.Clear();
		}

		// the script method of that name taking argCount arguments (private ones too, as Unity's messages); also one taking none, or whose further parameters are optional
		public static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			Tuple<Type, string, int> key = Tuple.Create(type, name, argCount);
			MethodInfo found;
			if (_methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t.Assembly != typeof(EngineLoop).Assembly; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && Fits(m.GetParameters(), argCount))
					.OrderBy(m => m.GetParameters().Length != argCount)
					.FirstOrDefault();
			return _methods[key] = found;
		}

		static bool Fits(ParameterInfo[] parameters, int argCount)
		{
			return parameters.Length == 0 || parameters.Length >= argCount && parameters.Skip(argCount).All(p => p.IsOptional);
		}

		// calls the method with these arguments (left-out optional ones at their defaults); a returned IEnumerator runs as a coroutine; an exception is logged and the game goes on, as in Unity
		public static void Invoke(Component target, MethodInfo method, params object[] args)
		{
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < values.Length; i++)
				values[i] = i < args.Length ? args[i] : parameters[i].DefaultValue;
			try
			{
				IEnumerator routine = method.Invoke(target, values) as IEnumerator;
				if (routine != null)
					((MonoBehaviour)target).StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static void Message(Component target, string method, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), method, args.Length);
			if (m != null)
				Invoke(target, m, args);
		}

		static void Broadcast(string method)
		{
			foreach (MonoBehaviour script in Components.OfType<MonoBehaviour>())
				if (script._live && script._started)
					Message(script, method);
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in _coroutines.ToArray())
				if (!co._done && !co._stopped && co.Ready(endOfFrame))
					co.Step();
			_coroutines.RemoveAll(co => co._done || co._stopped);
		}

		internal static void Add(GameObject go)
		{
			_objects.Add(go);
			if (_building)
				_built.Add(go);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj._destroyed)
				return;
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null))
			{
				if (go.activeInHierarchy)
					go.SetLive(false);
				if (go._transform._parent != null)
					go._transform._parent._children.Remove(go._transform);
				go.Kill();
				return;
			}
			MonoBehaviour script = obj as MonoBehaviour;
			if (!ReferenceEquals(script, null))
			{
				script.Sleep();
				if (script._awoken)
					Message(script, "OnDestroy");
			}
			if (obj is Component)
				((Component)obj)._gameObject._components.Remove((Component)obj);
			obj._destroyed = true;
		}
	}
}

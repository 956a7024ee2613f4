// The scene table: the components each scene holds; their fields are filled by reflection as a scene file would fill them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// one scene: its objects, each holding the listed components and named after the first, and the table's explicit lines
public class Scene
{
	public readonly Type[][] Objects;
	public readonly Dictionary<string, string> Tags = new Dictionary<string, string>();		// object name → tag
	public readonly Dictionary<string, string> Shared = new Dictionary<string, string>();	// "Type._field" → the type whose object holds that component (instead of a fresh object)
	public readonly Dictionary<string, int> Lengths = new Dictionary<string, int>();		// "Type._field" → array length
	public readonly HashSet<string> Inactive = new HashSet<string>();						// "Type._field": a fresh object that the scene file keeps hidden at first
	public readonly Dictionary<string, string> Parents = new Dictionary<string, string>();	// object name → the name of its parent object
	public readonly HashSet<string> Persistent = new HashSet<string>();						// objects made only while their first type has no live instance (they keep themselves across scenes)
	public Action Setup;																		// explicit lines run after the fields are filled

	// each argument is a Type, or a Type[] for several components on one object
	public Scene(params object[] objects) { Objects = objects.Select(o => o as Type[] ?? new[] { (Type)o }).ToArray(); }
}

public static partial class Scenes
{
	const int DefaultLength = 10;

	public static readonly Dictionary<string, Scene> Table = new Dictionary<string, Scene> {
		{ "Loading", new Scene(typeof(LoadingManager)) },
		{ "Game", Game() },
		{ "StageSelect", StageSelect() },
		{ "Gotcha", Gotcha() },
		{ "Tutorial", Tutorial() },
	};

	// the scene being built: which object holds each listed type, the scripts to fill, the main camera
	static Dictionary<string, GameObject> _holders;
	static List<MonoBehaviour> _scripts;
	static Camera _camera;

	// the engine's SceneBuilder: false when the table lacks the scene
	public static bool Build(string name)
	{
		Scene scene;
		if (!Table.TryGetValue(name, out scene))
			return false;
		EngineLoop.BeginSceneBuild(name);
		_holders = new Dictionary<string, GameObject>();
		_scripts = new List<MonoBehaviour>();
		_camera = null;
		foreach (Type[] types in scene.Objects)
		{
			if (scene.Persistent.Contains(types[0].Name) && EngineLoop.Components.Any(types[0].IsInstanceOfType))
				continue;
			GameObject go = new GameObject(types[0].Name);
			string parent;
			if (scene.Parents.TryGetValue(go.name, out parent))
				go.transform.parent = (GameObject.Find(parent) ?? new GameObject(parent)).transform;
			string tag;
			if (scene.Tags.TryGetValue(go.name, out tag))
				go.tag = tag;
			foreach (Type type in types)
			{
				_holders[type.Name] = go;
				GetOrAdd(go, type);
			}
		}
		// the main camera is the listed object with a Camera, else one of its own
		if (_camera == null)
			GetOrAdd(new GameObject("Main Camera"), typeof(Camera));
		_camera.gameObject.tag = "MainCamera";
		_camera.transform.position = new Vector3(0f, 0f, -10f);
		for (int i = 0; i < _scripts.Count; i++)
			Fill(_scripts[i], scene);
		if (scene.Setup != null)
			scene.Setup();
		EngineLoop.EndSceneBuild();
		return true;
	}

	static Component GetOrAdd(GameObject go, Type type)
	{
		Component c = go.GetComponent(type);
		if (c != null)
			return c;
		c = go.AddComponent(type);
		if (c is MonoBehaviour)
			_scripts.Add((MonoBehaviour)c);
		if (c is Camera && _camera == null)
			_camera = (Camera)c;
		return c;
	}

	// every public field and every [SerializeField] one (not [HideInInspector]: the inspector cannot set it) that is still null
	static void Fill(MonoBehaviour script, Scene scene)
	{
		for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || f.GetValue(script) != null)
					continue;
				string key = t.Name + "." + f.Name, holder;
				int length;
				f.SetValue(script, scene.Shared.TryGetValue(key, out holder) ? (f.FieldType == typeof(GameObject) ? _holders[holder] : (object)GetOrAdd(_holders[holder], f.FieldType))
					: Value(f.FieldType, f.Name, script.transform, scene.Lengths.TryGetValue(key, out length) ? length : -1, false));
				if (scene.Inactive.Contains(key))
					((GameObject)f.GetValue(script)).SetActive(false);
			}
	}

	// what a scene file holds for an unset field of this type (an array element is always an object of its own)
	static object Value(Type type, string name, Transform owner, int length, bool element)
	{
		if (type == typeof(string))
			return "";
		if (type == typeof(Camera))
			return _camera;
		if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(MonoBehaviour).Assembly && !element)
			return (object)_scripts.FirstOrDefault(type.IsInstanceOfType) ?? EngineLoop.Components.FirstOrDefault(type.IsInstanceOfType);
		if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
		{
			GameObject go = new GameObject(name);
			go.transform.parent = owner;
			return type == typeof(GameObject) ? go : (object)GetOrAdd(go, type);
		}
		if (typeof(Object).IsAssignableFrom(type))
		{
			Object asset = type == typeof(Texture2D) ? new Texture2D(4, 4, TextureFormat.RGB24, false) : (Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}
		if (type.IsArray)
		{
			Type e = type.GetElementType();
			Array items = Array.CreateInstance(e, length >= 0 ? length : typeof(Object).IsAssignableFrom(e) ? DefaultLength : 0);
			for (int i = 0; i < items.Length; i++)
				items.SetValue(Value(e, name + i, owner, -1, true), i);
			return items;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			return Activator.CreateInstance(type);
		return null;
	}
}

// Stands in for Unity 5's scene objects: Object, Component, Behaviour, GameObject, Transform and RectTransform.
using System;
using System.Collections.Generic;
using System.Reflection;

// Equals stays reference equality, as in Unity; only == and != see a destroyed object as null
#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;

		public virtual string name { get; set; }

		// as in Unity, a destroyed object counts as null
		public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && !obj._destroyed; }
		public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// removed at the end of the frame
		public static void Destroy(Object obj) { EngineLoop._destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			Component component = target as Component;
			(component != null ? component.gameObject : (GameObject)target)._dontDestroy = true;
		}

		// a copy of the object with its children and components, placed in the scene; references into the copied tree point at the copy
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// A component passed as original throws an InvalidCastException here, unlike Unity,
			// which copies the component's whole object and returns the copied component.
			GameObject copy = ((GameObject)original).CloneTree(null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object c in map.Values)
				if (c is MonoBehaviour)
					Remap(c, map);
			if (copy.activeInHierarchy)
				copy.SetLive(true);
			return copy;
		}

		static void Remap(Object script, Dictionary<Object, Object> map)
		{
			for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(script);
					Object mapped;
					// Only a field holding an Object or an Object array is remapped; a List of
					// Objects still points into the original tree, unlike Unity, which also remaps
					// serialized lists.
					if (value is Object && map.TryGetValue((Object)value, out mapped))
						f.SetValue(script, mapped);
					else if (value is Object[])
					{
						Object[] items = (Object[])((Object[])value).Clone();
						for (int i = 0; i < items.Length; i++)
							if (items[i] is Object && map.TryGetValue(items[i], out mapped))
								items[i] = mapped;
						f.SetValue(script, items);
					}
				}
		}

		/// <summary>
		/// MemberwiseClone copies every field, private and non-serialized ones too, whereas Unity's
		/// Instantiate copies only serialized fields and leaves the rest at their initial values.
		/// </summary>
		internal virtual Object Copy() { return (Object)MemberwiseClone(); }
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }
		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (!value && this is Collider2D)
					EngineLoop.EndTriggerContacts((Collider2D)this);
				MonoBehaviour script = this as MonoBehaviour;
				if (ReferenceEquals(script, null))
					return;
				if (value)
					script.Enable();
				else
					script.Disable();
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true, _inScene, _dontDestroy;

		/// <summary>
		/// Any string is accepted in this stub, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, true) { }

		// an object outside the scene (a prefab) is never updated and only enters the scene as a copy
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			_inScene = inScene;
			_transform = new Transform { _gameObject = this };
			_components.Add(_transform);
			if (inScene)
				EngineLoop.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _inScene && _activeSelf && (_transform._parent == null || _transform._parent._gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { Change(() => _activeSelf = value); }

		// runs a change of the object's state and sends the messages of its activation or deactivation
		internal void Change(Action change)
		{
			bool was = activeInHierarchy;
			change();
			if (was != activeInHierarchy)
				SetLive(!was);
		}

		// the object became active or inactive in the hierarchy: so did its active children
		internal void SetLive(bool live)
		{
			foreach (Component c in _components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (ReferenceEquals(script, null))
					continue;
				if (live)
					script.Wake();
				else
					script.Sleep();
			}
			foreach (Transform child in _transform._children.ToArray())
				if (child._gameObject._activeSelf)
					child._gameObject.SetLive(live);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> results = new List<T>();
			GetComponentsInChildren(includeInactive, results);
			return results.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			Collect(includeInactive, results);
		}

		void Collect<T>(bool includeInactive, List<T> results)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in _components)
				if (c is T)
					results.Add((T)(object)c);
			foreach (Transform child in _transform._children)
				child._gameObject.Collect(includeInactive, results);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// a Transform subtype (RectTransform) takes the place of the object's transform
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c._gameObject = this;
			Transform t = c as Transform;
			if (!ReferenceEquals(t, null))
			{
				t.TakePlace(_transform);
				_components[0] = _transform = t;
			}
			else
				_components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy)
				((MonoBehaviour)c).Wake();
			return c;
		}

		/// <summary>
		/// A name that no component answers is ignored silently here, unlike Unity, whose
		/// SendMessage logs an error for a message with no receiver.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component c in _components.ToArray())
				EngineLoop.Message(c, methodName);
		}

		public static GameObject Find(string name)
		{
			// The name is compared whole, so a path such as "Parent/Child" finds nothing in this
			// stub, unlike Unity, whose Find walks such a path.
			foreach (GameObject go in EngineLoop._objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(name) { tag = tag, _activeSelf = _activeSelf };
			copy._components.Clear();
			map[this] = copy;
			foreach (Component c in _components)
			{
				Component cc = (Component)c.Copy();
				cc._gameObject = copy;
				copy._components.Add(cc);
				map[c] = cc;
			}
			copy._transform = (Transform)map[_transform];
			copy._transform._parent = parent;
			if (parent != null)
				parent._children.Add(copy._transform);
			foreach (Transform child in _transform._children)
				child._gameObject.CloneTree(copy._transform, map);
			return copy;
		}

		// destroyed now: OnDestroy on the scripts that woke, then the children
		internal void Kill()
		{
			foreach (Component c in _components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (!ReferenceEquals(script, null) && script._awoken)
					EngineLoop.Message(script, "OnDestroy");
				c._destroyed = true;
			}
			foreach (Transform child in _transform._children.ToArray())
				child._gameObject.Kill();
			_destroyed = true;
			_inScene = false;
			EngineLoop._objects.Remove(this);
		}
	}

	// world position = parent's position + local position; rotation, euler angles and scale are only kept
	public class Transform : Component
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		/// <summary>
		/// The rotation and the euler angles are kept apart here, so setting one leaves the other
		/// as it was, whereas in Unity both read and write the same orientation.
		/// </summary>
		public Quaternion rotation { get; set; } = Quaternion.identity;

		// as in Unity, a new parent keeps the world placement
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position, e = eulerAngles;
				_gameObject.Change(() => {
					if (_parent != null)
						_parent._children.Remove(this);
					_parent = value;
					if (value != null)
						value._children.Add(this);
					position = p;
					eulerAngles = e;
				});
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Vector3 eulerAngles
		{
			get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
			set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
		}

		// becomes the object's transform in place of the old one
		internal void TakePlace(Transform old)
		{
			localPosition = old.localPosition;
			localEulerAngles = old.localEulerAngles;
			localScale = old.localScale;
			rotation = old.rotation;
			_parent = old._parent;
			if (_parent != null)
				_parent._children[_parent._children.IndexOf(old)] = this;
			_children = old._children;
			foreach (Transform child in _children)
				child._parent = this;
		}

		internal override Object Copy()
		{
			Transform copy = (Transform)base.Copy();
			copy._parent = null;
			copy._children = new List<Transform>();
			return copy;
		}
	}

	public class RectTransform : Transform
	{
		// anchors and pivot sit at the parent's centre, so the anchored position is the local one
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Vector2 sizeDelta { get; set; }
	}
}

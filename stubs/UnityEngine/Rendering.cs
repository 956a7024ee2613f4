// Stands in for Unity 5's animation, particle, renderer, material and texture types and the inspector attributes; they keep their state, nothing is drawn.
using System;
using System.Collections.Generic;

// playing flags are kept as state no script reads back
#pragma warning disable CS0414

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		string _stateName = "";
		string _trigger;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { _stateName = stateName; }

		// the trigger is only recorded: the stand-in has no state machine to move through
		public void SetTrigger(string name) { _trigger = name; }

		public void Rebind()
		{
			_stateName = "";
			_trigger = null;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(_stateName); }
	}

	public struct AnimatorStateInfo
	{
		readonly string _name;

		internal AnimatorStateInfo(string name) { _name = name; }

		public bool IsName(string name) { return name == _name; }
	}

	public class RuntimeAnimatorController : Object { }

	public class Animation : Behaviour
	{
		string _clipName;
		bool _isPlaying;

		// plays the current clip; an animation never ends by itself
		public bool Play()
		{
			_isPlaying = true;
			return true;
		}

		public bool Play(string animation)
		{
			_clipName = animation;
			return Play();
		}
	}

	public class ParticleSystem : Component
	{
		bool _isPlaying;
		bool _hasParticles;

		public float emissionRate { get; set; } = 10f;

		public void Play(bool withChildren = true) { ForEach(withChildren, p => { p._isPlaying = true; p._hasParticles = true; }); }
		// stopped systems keep their particles until cleared
		public void Stop(bool withChildren = true) { ForEach(withChildren, p => p._isPlaying = false); }
		public void Clear(bool withChildren = true) { ForEach(withChildren, p => p._hasParticles = false); }

		void ForEach(bool withChildren, Action<ParticleSystem> action)
		{
			if (!withChildren) {
				action(this);
				return;
			}
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
				action(p);
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] _positions = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref _positions, count); }
		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		// the main colour is the shader's "_Color" property
		public Color color
		{
			get { Color c; return _colors.TryGetValue("_Color", out c) ? c : Color.white; }
			set { SetColor("_Color", value); }
		}
		public Texture mainTexture { get; set; }

		public void SetColor(string propertyName, Color color) { _colors[propertyName] = color; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		// nothing is drawn, so the screen reads as a blank picture of the rect's size
		public void ReadPixels(Rect source, int destX, int destY)
		{
			width = (int)source.width;
			height = (int)source.height;
		}

		public void Apply()
		{
			// no GPU copy to upload: the stand-in keeps only the picture's size
		}
	}

	public class Sprite : Object { }

	public class Canvas : Behaviour { }

	public class PhysicsMaterial2D : Object { }

	public class HideInInspector : Attribute { }

	public class SerializeField : Attribute { }

	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}

	public class UnityException : Exception { }
}

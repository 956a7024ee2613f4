// Stands in for Unity 5's MonoBehaviour and its coroutines: the yield instructions, and the stepping the player loop resumes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Awake sent; Start sent; OnEnable sent and no OnDisable since
		internal bool _awoken, _started, _live;

		// runs the routine to its first yield now; the player loop resumes it
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + gameObject.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			EngineLoop._coroutines.Add(co);
			co.Step();
			return co;
		}

		// the object became active: Awake once, then OnEnable; as in Unity, a script hears OnApplicationPause(false) as it starts, after Awake
		internal void Wake()
		{
			if (EngineLoop._building)
				return;
			if (_awoken)
			{
				Enable();
				return;
			}
			_awoken = true;
			EngineLoop.Message(this, "Awake");
			Enable();
			EngineLoop.Message(this, "OnApplicationPause", false);
		}

		internal void Enable()
		{
			if (!_awoken || !enabled || _live || !gameObject.activeInHierarchy)
				return;
			_live = true;
			EngineLoop.Message(this, "OnEnable");
		}

		internal void Disable()
		{
			if (!_live)
				return;
			_live = false;
			EngineLoop.Message(this, "OnDisable");
		}

		public void StopCoroutine(Coroutine routine)
		{
			routine._stopped = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in EngineLoop._coroutines)
				if (ReferenceEquals(co._owner, this))
					co._stopped = true;
		}

		// the object became inactive or is destroyed: Unity also stops its coroutines
		internal void Sleep()
		{
			Disable();
			StopAllCoroutines();
		}

		internal override Object Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy._awoken = copy._started = copy._live = false;
			return copy;
		}
	}

	public class YieldInstruction { }

	// resumes once that much scaled time has passed
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// a scene loading: progress rises to 0.9 over frames, and the scene switches once allowSceneActivation
	public sealed class AsyncOperation : YieldInstruction
	{
		internal readonly string _scene;
		internal bool _done;

		internal AsyncOperation(string scene) { _scene = scene; }

		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal bool _done, _stopped;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		object _wait;			// what the routine yielded last
		int _frame;				// the frame it yielded in
		float _resumeAt;		// for WaitForSeconds, in scaled time
		Coroutine _waiter;		// the coroutine that yielded this one

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_stack.Push(routine);
		}

		// a later frame, or this frame's end for WaitForEndOfFrame; a yielded coroutine resumes this one itself when it ends
		internal bool Ready(bool endOfFrame)
		{
			if (_wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || _frame == EngineLoop._frame)
				return false;
			if (_wait is WaitForSeconds)
				return Time._time >= _resumeAt;
			if (_wait is AsyncOperation)
				return ((AsyncOperation)_wait)._done;
			return !(_wait is Coroutine);
		}

		// runs to the next yield; a yielded IEnumerator runs nested at once
		internal void Step()
		{
			try
			{
				while (_stack.Count > 0)
				{
					IEnumerator top = _stack.Peek();
					if (!top.MoveNext())
					{
						_stack.Pop();
						continue;
					}
					object yielded = top.Current;
					if (yielded is IEnumerator)
					{
						_stack.Push((IEnumerator)yielded);
						continue;
					}
					Coroutine co = yielded as Coroutine;
					if (co != null && !co._done)
						co._waiter = this;
					_wait = co != null && co._done ? null : yielded;
					_frame = EngineLoop._frame;
					if (yielded is WaitForSeconds)
						_resumeAt = Time._time + ((WaitForSeconds)yielded)._seconds;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				_stopped = true;
				return;
			}
			_done = true;
			if (_waiter != null && !_waiter._stopped)
				_waiter.Step();
		}
	}
}

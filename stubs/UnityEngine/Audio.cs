// Stands in for Unity 5's audio types (they keep their state, nothing is heard), the UnityEngine.SceneManagement namespace and Unity Analytics (events printed to standard output).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		bool _isPlaying;
		AudioClip _lastOneShot;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		// a clip never ends by itself: it plays until Stop
		public bool isPlaying { get { return _isPlaying; } }

		public void Play() { _isPlaying = clip != null; }
		public void Stop() { _isPlaying = false; }
		// a one-shot overlaps the playing clip and leaves isPlaying as it was
		public void PlayOneShot(AudioClip clip) { _lastOneShot = clip; }
	}
}

namespace UnityEngine.SceneManagement
{
	// the scripts only name this namespace (JumpManager.cs); no type of it is used
	static class SceneManagementNamespace { }
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Console.WriteLine("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
			return AnalyticsResult.Ok;
		}
	}
}

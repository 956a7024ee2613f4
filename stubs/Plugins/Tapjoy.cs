// Stands in for the Tapjoy Unity SDK's event tracking.
namespace TapjoyUnity {
	public static class Tapjoy {
		public static void TrackEvent(string category, string name, long value) {
			UnityEngine.Debug.Log("Tapjoy: event " + category + " " + name + " " + value);
		}
	}
}

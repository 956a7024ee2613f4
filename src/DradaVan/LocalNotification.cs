using UnityEngine;

namespace DradaVan {
	/// <summary>
	/// These are Android-only wrappers over the AndroidNotificationManager singleton.
	/// </summary>
	public static class LocalNotification {
		/// <summary>
		/// Schedules the local notification.
		/// </summary>
		/// <returns>The local notification.</returns>
		/// <param name="title">Title.</param>
		/// <param name="message">Message.</param>
		/// <param name="seconds">노티 띄울락 신호까지 걸릴 시간(초).</param>
		public static int ScheduleLocalNotification(string title, string message, int seconds) {
			// The returned id is what CancelLocalNotification expects.
			return SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification (title, message, seconds);
		}

		/// <summary>
		/// Cancels the local notification.
		/// </summary>
		/// <param name="notificationId">Notification identifier.</param>
		public static void CancelLocalNotification(int notificationId) {
			SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification (notificationId, true);
		}

		/// <summary>
		/// Cancels all local notifications.
		/// </summary>
		public static void CancelAllLocalNotifications() {
			SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications ();
		}
	}
}

/*
 * Wraps the Everyplay plugin so that screen recording can start with an optional face-camera
 * session. When the camera is wanted but permission is not yet granted, it requests permission and
 * chains one-shot event callbacks that start the session and then the recording. Stopping ends the
 * face-cam session only after the plugin reports that the recording has stopped.
 */
using UnityEngine; 

namespace DradaVan {
	public static class EveryplayHelper {
		private static void RealStartRecording() {
			// Both checks must pass; otherwise recording is skipped with only a log message, and
			// callers get no error back.
			if (!Everyplay.IsSupported() || !Everyplay.IsRecordingSupported()) {
				Debug.Log ("[EveryplayHelper - RealStartRecording] Everyplay did not support!");
				return;
			}
			Everyplay.StartRecording ();
		}

		public static bool IsSupportFacecam() {
			bool isVideo = Everyplay.FaceCamIsVideoRecordingSupported ();
			bool isAudio = Everyplay.FaceCamIsAudioRecordingSupported ();
			// Face-cam counts as supported only when both video and audio face-cam recording are
			// supported.
			return isVideo && isAudio;
		}

		/// <summary>
		/// Starts the recording.
		/// </summary>
		/// <param name="useFaceCam">If set to <c>true</c> use face camera.</param>
		public static void StartRecording(bool useFaceCam = false) {

			// If face-cam is unsupported, not asked for, or already running, the code falls
			// through to plain recording.
			if (IsSupportFacecam () && useFaceCam && !Everyplay.FaceCamIsSessionRunning ()) {
				if (Everyplay.FaceCamIsRecordingPermissionGranted ()) {
					Everyplay.FaceCamStartSession ();
					RealStartRecording ();
				}
				else {
					// The delegate is set to null first so the lambda can refer to itself and
					// unsubscribe, which makes it fire only once.
					Everyplay.FaceCamRecordingPermissionDelegate permissionCallback = null;
					permissionCallback = (bool granted) => {
						Everyplay.FaceCamRecordingPermission -= permissionCallback;
						if (!granted) {
							// A denied permission still records, just without the camera.
							RealStartRecording ();
							return;
						}

						Everyplay.FaceCamSessionStartedDelegate facecamStartCallback = null;
						facecamStartCallback = () => {
							Everyplay.FaceCamSessionStarted -= facecamStartCallback;
							RealStartRecording ();
							return;
						};
						// Subscribing before starting the session means the started event cannot
						// be missed, and recording begins only once the session is live.
						Everyplay.FaceCamSessionStarted += facecamStartCallback;
						Everyplay.FaceCamStartSession ();

						return;
					};
					Everyplay.FaceCamRecordingPermission += permissionCallback;
					Everyplay.FaceCamRequestRecordingPermission ();
				}
			}
			else {
				RealStartRecording ();
			}
		}

		/// <summary>
		/// Stops the recording.
		/// </summary>
		public static void StopRecording() {
			if (IsSupportFacecam () && Everyplay.FaceCamIsSessionRunning ()) {
				 
				// This is registered before StopRecording so the session closes after the plugin
				// reports the stop; the running check skips a session that has already ended.
				Everyplay.RecordingStoppedDelegate stoppedCallback = null;
				stoppedCallback = () => {
					Everyplay.RecordingStopped -= stoppedCallback;
					if (Everyplay.FaceCamIsSessionRunning ()) {
						Everyplay.FaceCamStopSession ();
					}
					return;
				};
				Everyplay.RecordingStopped += stoppedCallback;
			}
			Everyplay.StopRecording ();
		} 

		/// <summary>
		/// Starts the face cam session.
		/// </summary>
		/// <param name="targetObject">Target object.</param>
		public static void FaceCamStartSession(GameObject targetObject = null) {
			// Unlike StartRecording, this only opens the session and shows the optional target
			// object; if permission is denied, nothing happens.
			if (IsSupportFacecam () && !Everyplay.FaceCamIsSessionRunning ()) {
				if (Everyplay.FaceCamIsRecordingPermissionGranted ()) {
					Everyplay.FaceCamStartSession ();
					if (targetObject != null) {
						targetObject.SetActive (true);
					}
				} else {
					Everyplay.FaceCamRecordingPermissionDelegate permissionCallback = null;
					permissionCallback = (bool granted) => {
						Everyplay.FaceCamRecordingPermission -= permissionCallback;
						if (!granted) {
							return;
						}
						Everyplay.FaceCamStartSession ();
						if (targetObject != null) {
							targetObject.SetActive (true);
						}
						return;
					};
					Everyplay.FaceCamRecordingPermission += permissionCallback;
					Everyplay.FaceCamRequestRecordingPermission ();
				}
			}
		}
	}
}

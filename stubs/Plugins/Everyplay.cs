// Stands in for the Everyplay SDK (gameplay video recording, face cam and sharing): keeps its state and raises its events.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Everyplay : MonoBehaviour {
	public delegate void WasClosedDelegate();
	public delegate void RecordingStoppedDelegate();
	public delegate void FaceCamRecordingPermissionDelegate(bool granted);
	public delegate void FaceCamSessionStartedDelegate();
	public delegate void UploadDidCompleteDelegate(int videoId);

	public static event WasClosedDelegate WasClosed;
	public static event RecordingStoppedDelegate RecordingStopped;
	public static event FaceCamRecordingPermissionDelegate FaceCamRecordingPermission;
	public static event FaceCamSessionStartedDelegate FaceCamSessionStarted;
	public static event UploadDidCompleteDelegate UploadDidComplete;

	// The player's answer to the face-cam permission prompt (a test may set false).
	public static bool grantFaceCamPermission = true;

	private static bool _isRecording;
	private static bool _isFaceCamSessionRunning;
	private static bool _isFaceCamPermissionGranted;
	private static int _videoCount;
	private static Dictionary<string, object> _metadata = new Dictionary<string, object>();

	public static bool IsSupported() { return true; }
	public static bool IsRecordingSupported() { return true; }
	public static bool FaceCamIsVideoRecordingSupported() { return true; }
	public static bool FaceCamIsAudioRecordingSupported() { return true; }
	public static bool IsRecording() { return _isRecording; }
	public static bool FaceCamIsSessionRunning() { return _isFaceCamSessionRunning; }
	public static bool FaceCamIsRecordingPermissionGranted() { return _isFaceCamPermissionGranted; }

	public static void StartRecording() {
		_isRecording = true;
		_videoCount++;
		Debug.Log("Everyplay: recording started");
	}

	public static void StopRecording() {
		_isRecording = false;
		Debug.Log("Everyplay: recording stopped");
		RecordingStopped?.Invoke();
	}

	public static void FaceCamRequestRecordingPermission() {
		_isFaceCamPermissionGranted = grantFaceCamPermission;
		Debug.Log("Everyplay: face cam permission " + (_isFaceCamPermissionGranted ? "granted" : "refused"));
		FaceCamRecordingPermission?.Invoke(_isFaceCamPermissionGranted);
	}

	public static void FaceCamStartSession() {
		_isFaceCamSessionRunning = true;
		Debug.Log("Everyplay: face cam on");
		FaceCamSessionStarted?.Invoke();
	}

	public static void FaceCamStopSession() {
		_isFaceCamSessionRunning = false;
		Debug.Log("Everyplay: face cam off");
	}

	public static void SetMetadata(string key, object val) {
		_metadata[key] = val;
	}

	// Opens the Everyplay window; the player closes it on the next frame.
	public static void Show() {
		Debug.Log("Everyplay: window opened");
		SA_Singleton<Everyplay>.instance.StartCoroutine(CoClose(0));
	}

	// Opens the sharing window for the last video with the metadata set; the player shares it and the window closes on the next frame.
	public static void ShowSharingModal() {
		Debug.Log("Everyplay: sharing video " + _videoCount + " " + string.Join(", ", _metadata));
		SA_Singleton<Everyplay>.instance.StartCoroutine(CoClose(_videoCount));
	}

	private static IEnumerator CoClose(int sharedVideoId) {
		yield return null;
		if (sharedVideoId > 0) {
			Debug.Log("Everyplay: video " + sharedVideoId + " uploaded");
			UploadDidComplete?.Invoke(sharedVideoId);
		}
		Debug.Log("Everyplay: window closed");
		WasClosed?.Invoke();
	}
}

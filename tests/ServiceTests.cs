/*
 * Calls the game's service helpers directly in this process after an engine reset and checks their
 * printed output and state: face-cam recording permission, practice timing, notification
 * scheduling and cancelling, and screen sharing.
 */
using DradaVan;
using UnityEngine;
using Xunit;

// the game's own helpers through the SDK stand-ins
[Collection("engine")]
public class ServiceTests
{
	[Fact]
	public void RecordingWithFaceCamAsksPermissionAndRecordsEitherWay()
	{
		Engine.Reset();
		// With permission refused, recording still starts but the face cam session does not.
		Everyplay.grantFaceCamPermission = false;
		EveryplayHelper.StartRecording(true);
		Assert.True(Everyplay.IsRecording());
		Assert.False(Everyplay.FaceCamIsSessionRunning());
		EveryplayHelper.StopRecording();

		Everyplay.grantFaceCamPermission = true;
		EveryplayHelper.StartRecording(true);
		Assert.True(Everyplay.IsRecording());
		Assert.True(Everyplay.FaceCamIsSessionRunning());

		// Stopping ends both the recording and the face cam session.
		EveryplayHelper.StopRecording();
		Assert.False(Everyplay.IsRecording());
		Assert.False(Everyplay.FaceCamIsSessionRunning());

		// the permission given before: the face cam and the recording start at once
		EveryplayHelper.StartRecording(true);
		Assert.True(Everyplay.IsRecording());
		Assert.True(Everyplay.FaceCamIsSessionRunning());
	}

	[Fact]
	public void AnalyticsTimeAPracticeInWholeSeconds()
	{
		Engine.Reset();
		// A start time 90 s in the past gives Time=90, in whole seconds.
		OPAnalytics._startTime = System.DateTime.Now.AddSeconds(-90);

		Assert.Contains("Analytics: PracticeEnd Stage=Stage_3, Time=90\n", Engine.Output(() => OPAnalytics.PracticeEnd(3)));
	}

	[Fact]
	public void NotificationsAreScheduledAndCancelled()
	{
		Engine.Reset();
		int _id = 0;
		string _output = Engine.Output(() => {
			_id = LocalNotification.ScheduleLocalNotification("Free gift has arrived!", "Come and get it", 3600);
			LocalNotification.CancelLocalNotification(_id);
			// Cancelling the same id a second time prints no second line, so exactly one cancelled
			// line is expected.
			LocalNotification.CancelLocalNotification(_id);
		});

		Assert.Contains("notification " + _id + " \"Free gift has arrived!\"", _output);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(_output, "notification " + _id + " cancelled"));
	}

	[Fact]
	public void ShareCapturesTheScreenWithCaptionAndMessage()
	{
		Engine.Reset();
		// A ShareManager component is created first, and one frame runs inside Output so anything
		// it prints during that frame is captured too.
		new GameObject("ShareManager").AddComponent<ShareManager>();

		string _output = Engine.Output(() => {
			ShareManager.ShowNativeSharePopupWithImage("My Score", "I got a 7");
			EngineLoop.Frame();
		});

		Assert.Contains("share \"My Score\" \"I got a 7\" with a 720x1280 picture", _output);
	}
}

/*
 * Drives stage mode through the host: entering the StageSelect map from home, paging its areas,
 * opening stages through their ready popups, paying balls, playing fields in the Game scene, and
 * returning with coins, medals and unlocks. The tests build their scripts from command fragments,
 * and two of these fragments are shared with other test classes. Three classes in this process
 * read the wind's effect on the ball's velocity, the location pin's pull, and how an older stage
 * clear save table is reshaped to the shipped shape.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// stage mode: the StageSelect scene's map and buttons, and its stages played in the Game scene, through the host from its start
public class StageModeTests
{
	/// <summary>
	/// Waits for home, presses STAGEMODE and waits through Loading to the map.
	/// </summary>
	const string Enter = "wait 3; press STAGEMODE; wait 3; ";
	/// <summary>
	/// A stage field is holed with the same shot as in endless mode.
	/// </summary>
	const string Hole = HostRun.Shot + "hit Hole; wait 4; ";
	/// <summary>
	/// Closes the stage clear view and returns to the map.
	/// </summary>
	const string Result = "wait 1; press STAGEMODE_RESULT; wait 4; ";
	/// <summary>
	/// Held balls, then the cap inside a grey colour tag; for example {0}=12 and {1}=15 once stage
	/// 0's 3 balls are paid from 15.
	/// </summary>
	const string Balls = "_ballText: {0}<color=#7E8C8DFF>/{1}</color>";

	// a pin's button, then GO in the ready popup: the stage starts in the Game scene
	static string Go(int stage) { return "send AreaGroupManager.OnClickStage " + stage + "; press GO_READYPOPUP; wait 5; "; }

	/// <summary>
	/// Stage 0 has two fields: two holes clear it, and Result returns to the map.
	/// </summary>
	internal static readonly string FirstStageCleared = Enter + Go(0) + Hole + Hole + Result;
	// stages 0 and 1 cleared, and stage 2 played to its second field: the first with wind, a weak one to the right
	internal static readonly string ToTheFirstWindyField = FirstStageCleared + Go(1) + Hole + Hole + Result + Go(2) + Hole + "wait 1; ";

	[Fact]
	public void StageModeGoesThroughLoadingToTheMapWithBallsCoinsAndMedals()
	{
		// At 1.05 s the Loading scene is still current; two seconds later the map shows 15/15
		// balls, no coins and no medals.
		string[] shows = HostRun.Shows(new HostRun().Play("wait 3; press STAGEMODE; wait 1.05; show; wait 2; show"));

		Assert.StartsWith("Loading", shows[0]);
		Assert.Equal("StageSelect\n" + string.Format(Balls, 15, 15) + "\n_coinText: 0\n_medalText: 0\n", shows[1]);
	}

	[Fact]
	public void NextAndPrevPageTheAreas()
	{
		// Two NEXT_AREA presses reach the locked area and then the coming-soon page; two PREV_AREA
		// presses return to the first area.
		string[] shows = HostRun.Shows(new HostRun().Play(Enter + "press NEXT_AREA; wait 1; show; press NEXT_AREA; wait 1; show; press PREV_AREA; wait 1; press PREV_AREA; wait 1; show"));

		Assert.EndsWith("shown _areaLockObj\n", shows[0]);
		Assert.EndsWith("shown _areaLockObj\nshown _comingSoonObj\n", shows[1]);
		Assert.EndsWith("_medalText: 0\n", shows[2]);
	}

	[Fact]
	public void AnOpenStageShowsItsReadyPopupALockedOneNothing()
	{
		// On a fresh save stage 1 is locked and its click shows nothing; stage 0's popup shows #
		// 1, its number counted from one, and its cost of -3 balls.
		string[] shows = HostRun.Shows(new HostRun().Play(Enter + "send AreaGroupManager.OnClickStage 1; show; send AreaGroupManager.OnClickStage 0; show; press CLOSE_READYPOPUP; show"));

		Assert.DoesNotContain("_readyPopupObj", shows[0]);
		Assert.Contains("_stageNumText: # 1\n_missionText: Clear with 1 misses or fewer\n_needBallText: -3\nshown _readyPopupObj", shows[1]);
		Assert.DoesNotContain("_readyPopupObj", shows[2]);
	}

	[Fact]
	public void GoPaysTheBallsAndPlaysTheStageInTheGameScene()
	{
		// GO takes the 3 balls at once, 15 to 12; 5 s later the Game scene shows stage #1 with 3
		// balls.
		string[] shows = HostRun.Shows(new HostRun().Play(Enter + "send AreaGroupManager.OnClickStage 0; press GO_READYPOPUP; show; wait 5; show"));

		Assert.Contains(string.Format(Balls, 12, 15), shows[0]);
		Assert.Equal("Game\n_scoreText: #1\n_coinText: 0\n_stageBallText: x 3\n", shows[1]);
	}

	[Fact]
	public void AMissCostsABallAndAHoleGoesOnToTheNextField()
	{
		// The miss takes a ball, 3 to 2; the first hole moves on without CLEAR and the second
		// clears.
		string[] shows = HostRun.Shows(new HostRun().Play(Enter + Go(0) + HostRun.Miss + "show; " + Hole + "show; " + Hole + "show"));

		Assert.Contains("_stageBallText: x 2", shows[0]);
		Assert.DoesNotContain("CLEAR", shows[1]);
		Assert.Contains("_newBestScoreText: CLEAR", shows[2]);
	}

	[Fact]
	public void AClearGivesTheRewardOnceAMedalWithBallsLeftAndOpensTheNextStage()
	{
		var host = new HostRun();
		// The first clear comes after two misses, more than the mission's one, and gives 100 coins
		// and no medal; the replay without a miss gives the medal but no more coins, and the balls
		// go 15, 12, 9.
		string[] shows = HostRun.Shows(host.Play(Enter + Go(0) + HostRun.Miss + HostRun.Miss + Hole + Hole + Result + "show; " + Go(0) + Hole + Hole + Result + "send AreaGroupManager.OnClickStage 1; show"));

		Assert.StartsWith("StageSelect\n" + string.Format(Balls, 12, 15) + "\n_coinText: 100\n_medalText: 0\n", shows[0]);
		Assert.StartsWith("StageSelect\n" + string.Format(Balls, 9, 15) + "\n_coinText: 100\n_medalText: 1\n", shows[1]);
		Assert.Contains("_stageNumText: # 2", shows[1]);
		// After the replay, stage 0's row in the clear table is TRUE in all three saved columns.
		Assert.Contains("0\tTRUE\tTRUE\tTRUE", File.ReadAllText(Path.Combine(host.DataDir, "MAStageClearSaveData2.mag")));
	}

	[Fact]
	public void TooFewBallsAskForAnAdAndAClearedAreaOpensTheNext()
	{
		string play = Enter;
		// Clearing stages 0 to 3 spends 3 balls each, 12 of the 15, which is fewer than stage 4
		// needs.
		for (int stage = 0; stage < 4; stage++)
			play += Go(stage) + Hole + Hole + Result;
		// Stage 4 asks for 5 balls and the two ads raise the count to 6; its three holes clear the
		// area, and OPENLOCK on the next area gives a full 20 of 20 and opens stage index 5, shown
		// as # 6.
		string[] shows = HostRun.Shows(new HostRun().Play(play + "send AreaGroupManager.OnClickStage 4; show; press CHECK_NEEDBALLPOPUP; press AD_BALL; wait 2; press AD_BALL; wait 2; show; "
			+ Go(4) + Hole + Hole + Hole + Result + "press NEXT_AREA; wait 1; show; press OPENLOCK; wait 5; send AreaGroupManager.OnClickStage 5; show"));

		Assert.Contains("_needBallInNeedBallPopupText: You need 5 balls", shows[0]);
		Assert.Contains(string.Format(Balls, 6, 15), shows[1]);
		Assert.Contains("shown _openLockPopupObj", shows[2]);
		Assert.Contains(string.Format(Balls, 20, 20), shows[3]);
		Assert.Contains("_stageNumText: # 6", shows[3]);
	}

	[Fact]
	public void ThirtyMedalsGiveTheFirstMedalCostume()
	{
		var host = new HostRun();
		Directory.CreateDirectory(host.DataDir);
		// A stage mode save with 30 medals, started straight in StageSelect, gives the medal
		// reward on arrival.
		File.WriteAllText(Path.Combine(host.DataDir, "MAStageModeSaveData2.mag"), "Id\tSaveName\tSaveValue\n0\tCURSTAGE\t0\n1\tBALL\t15\n2\tOPEN_AREA\t0\n3\tMEDAL\t30\n");
		string output = host.Play("wait 2; show", "StageSelect");

		Assert.Contains("_medalRewardTitleText: Kung Fu Master", output);
		Assert.Contains("shown _medalRewardPopupObj", output);
		// The reward adds costume 32 to the owned list in save row 6.
		Assert.Contains("6\townedCostumes\t0,32", File.ReadAllText(Path.Combine(host.DataDir, "MASaveData.mag")));
	}

	[Fact]
	public void TheMapsButtonsOpenTheStoreAndOptionsAndGoHomeReturnsToEndlessMode()
	{
		// GO_HOME leads back to the endless home, where the best label reads BEST 0.
		string[] shows = HostRun.Shows(new HostRun().Play(Enter + "press COSTUME; show; key Escape; press OPTION; show; key Escape; press GO_HOME; wait 4; show"));

		Assert.Contains("shown _storePopupObj", shows[0]);
		Assert.Contains("shown _optionPopupObj", shows[1]);
		Assert.Equal("Game\n_coinText: 0\n_startBestScoreText: BEST   0\n", shows[2]);
	}
}

// the wind of a windy field, driven in this process to read the ball's velocity
[Collection("engine")]
public class WindTests
{
	[Fact]
	public void TheWindPushesTheFlyingBallItsWayUntilTheBallTouchesAField()
	{
		// Reaches the windy field, closes its tutorial and shoots, then samples the ball's x
		// velocity before and after half a second of flight.
		HostSession _session = Engine.Play(StageModeTests.ToTheFirstWindyField + "press WINDTUTORIAL; wait 0.5; " + HostRun.Shot);
		Rigidbody2D _ball = EngineLoop.Components.OfType<BallManager>().First()._ballRigidbody;
		float _x = _ball.velocity.x;
		Engine.Output(() => _session.Execute("wait 0.5"));
		// 30 steps of a force of 50 × deltaTime on a ball of 1 kg: 0.42 m/s more to the right
		Assert.InRange(_ball.velocity.x - _x, 0.41f, 0.42f);

		// Once the ball touches a field the wind no longer acts, and the x velocity stays the
		// same.
		Engine.Output(() => _session.Execute("hit Field"));
		_x = _ball.velocity.x;
		Engine.Output(() => _session.Execute("wait 0.5"));
		Assert.Equal(_x, _ball.velocity.x);
	}
}

// the stage map and its saved table, driven in this process to read them
[Collection("engine")]
public class StageMapTests
{
	[Fact]
	public void GoingOnPullsTheLocationPinFromTheLastStageBeforeItGoes()
	{
		// After stage 0 is cleared, GO on stage 1 starts the pull of stage 0's pin before the
		// scene changes.
		HostSession _session = Engine.Play(StageModeTests.FirstStageCleared + "send AreaGroupManager.OnClickStage 1; press GO_READYPOPUP; wait 1");
		GameObject _pin = EngineLoop.Components.OfType<StagePointSpot>().First(s => s._stageId == 0)._locationPinObj;

		// 0.3 s into its pull
		Assert.True(_pin.activeSelf);
		// Half a second more ends the pull and hides the pin.
		Engine.Output(() => _session.Execute("wait 0.5"));
		Assert.False(_pin.activeSelf);
	}

	[Fact]
	public void AnOlderStageClearTableTakesTheShippedShapeAndKeepsItsValues()
	{
		Engine.Reset();
		// The expected table is the shipped one with stage 0 marked cleared.
		string _shipped = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "DataStorage", "StageClearSaveData2.txt"));
		string _cleared = _shipped.Replace("\n0\tFALSE", "\n0\tTRUE");
		// The save file sits in the parent folder of the persistent data path.
		string _saved = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "MAStageClearSaveData2.mag");
		// a column more and a row fewer; a row more and a last newline
		string[] _older = { _cleared.Substring(0, _cleared.LastIndexOf('\n')).Replace("\n", "\tOld\n") + "\tOld", _cleared + "\n15\tFALSE\tFALSE\tFALSE\tFALSE\tFALSE\n" };

		// Each older shape is written and then passed through the version check; it must come out
		// equal to the cleared shipped table, with the extra column and row dropped, the missing
		// row added and stage 0's values kept.
		foreach (string _table in _older)
		{
			File.WriteAllText(_saved, _table);
			GLManager.StageModeClearDataVersionCheck();
			Assert.Equal(_cleared, File.ReadAllText(_saved));
		}
	}
}

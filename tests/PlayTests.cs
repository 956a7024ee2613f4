/*
 * Each test builds one command script, plays it through a host process and splits the printed
 * views with HostRun.Shows to check them in order. Returning players are seeded with a PlayerPrefs
 * file and a best score, so their runs begin with START rather than the first-run presses. The
 * height label is compared between views to tell whether a new shot was played.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// the Game scene's play beyond the plain run (jobs 3, 9-15): cancels, ad lives, jump, practice, pause, exit, small popups; through the host from its start
public class PlayTests
{
	/// <summary>
	/// After the loading wait it presses START only, with none of FirstRun's tutorial presses.
	/// </summary>
	internal const string Start = "wait 3; press START; wait 3; ";
	/// <summary>
	/// Aim pulls the ball back but never releases it, so each test ends the shot its own way.
	/// </summary>
	const string Aim = "touch 360 700; wait 0.5; drag 460 800; ";
	// a shot of its own height, to tell it from the first
	const string HighShot = "touch 360 700; wait 0.5; drag 460 900; wait 0.3; release 460 900; wait 0.5; ";

	// a returning player's data: PlayerPrefs as the engine stand-in keeps them (PlayerPrefs.json) and the save table with this best score
	internal static HostRun Saved(string prefs, int best = 0)
	{
		// The data folder must exist before the PlayerPrefs file is written; Save then builds the
		// save table from the shipped SaveData.txt and sets row 0, the best score.
		var _host = new HostRun();
		Directory.CreateDirectory(_host.DataDir);
		File.WriteAllText(Path.Combine(_host.DataDir, "PlayerPrefs.json"), "{" + prefs + "}");
		return _host.Save(0, best);
	}

	/// <summary>
	/// PLAY_COUNT_FOR_FLOW at 1 marks one run as already played.
	/// </summary>
	internal const string OneRunPlayed = "\"Ints\":{\"PLAY_COUNT_FOR_FLOW\":1}";

	/// <summary>
	/// The whole height label line; an empty string if no height was printed.
	/// </summary>
	static string Height(string show) { return Regex.Match(show, "_heightText: .*").Value; }

	[Fact]
	public void TheCancelZoneA3DTouchAndThreeShakesCancelTheShotAndOfferTheAdLife()
	{
		// no life left: each press hides ADLIFE after 0.3 s, each cancel shows it again; a shot would end the run
		string[] shows = HostRun.Shows(Saved(OneRunPlayed).Play(Start + HostRun.Miss + HostRun.Miss + Aim + "send TrajectoryManager.CancelDownEnter; release 460 800; wait 0.5; show; "
			+ Aim + "force 4; release 460 800; wait 0.5; show; " + Aim + "shake; shake; shake; release 460 800; wait 7; show"));

		Assert.All(shows, show => Assert.Contains("shown _adLifeObj", show));
		// Only the cancel-zone release is checked for the vibration.
		Assert.Contains("Vibrate", shows[0]);
		// After the shakes, 7 s pass with no miss reported, so no shot was taken.
		Assert.DoesNotContain("_missedText", shows[2]);
	}

	[Fact]
	public void AnAdGivesALifeBackOnceARunAndWithoutAdTheNoAdPopupOpens()
	{
		var _host = Saved(OneRunPlayed);
		// Views in order: after the ad life, after each of the next two misses, after the ADGOD
		// revival, after the run ends, and after one more miss, where the ad god is not offered
		// again.
		string[] shows = HostRun.Shows(_host.Play(Start + HostRun.Miss + HostRun.Miss + "show; press ADLIFEINGAME; wait 2; show; " + HostRun.Miss + "show; " + HostRun.Miss + "show; press ADGOD; wait 2; show; " + HostRun.Miss + "wait 1; show"));
		// The second play reuses the data folder with ads unavailable (noad): each ad button opens
		// the no-ad popup and leaves its own popup showing.
		string[] noAd = HostRun.Shows(_host.Play(Start + HostRun.Miss + HostRun.Miss + "noad; press ADLIFEINGAME; wait 1; show; press NOADCHECK; wait 1; " + HostRun.Miss + "press ADGOD; wait 1; show"));

		Assert.Contains("shown _adLifeObj\nAdSwitcher: rewarded ad played (zone -1)\nAnalytics: ADShowPlus Count=Count_1", shows[0]);
		Assert.DoesNotContain("shown _adLifeObj", shows[1] + shows[2]);
		Assert.Contains("shown _adGodPopupObj\nAdSwitcher: rewarded ad played (zone -1)\nAnalytics: ADShowRevival Count=Count_1", shows[3]);
		Assert.DoesNotContain("shown", shows[4]);
		Assert.Contains("Analytics: Gameover", shows[4]);
		Assert.DoesNotContain("shown _adGodPopupObj", shows[5]);
		Assert.Contains("shown _noAdPopupObj\nshown _adLifeObj\n", noAd[0]);
		Assert.Contains("shown _noAdPopupObj\nshown _adGodPopupObj\n", noAd[1]);
	}

	[Fact]
	public void WithABestOver19TheDevilJumpsToItsTensForALifeOrAnAd()
	{
		// A best of 25 makes the devil offer its tens, hole 10; WIND_TUTORIAL is stored as TRUE
		// among the strings.
		var _host = Saved(OneRunPlayed + ",\"Strings\":{\"WIND_TUTORIAL\":\"TRUE\"}", 25);
		// Three plays on the same data: paying a life, then watching the ad, then declining with
		// Escape, where one hole makes the score 1.
		string[] shows = HostRun.Shows(_host.Play("wait 3; press START; wait 2; show; press DEVILLIFE; wait 10; show; " + HostRun.Miss + "show"));
		string _ad = _host.Play("wait 3; press START; wait 2; press DEVILAD; wait 10; show");
		string _escape = _host.Play("wait 3; press START; wait 2; key Escape; wait 3; " + HostRun.Shot + "hit Hole; wait 5; show");

		Assert.Contains("_devilHighScoreText: Your best: 25\n_devilJumpNumberText: Jump to hole 10?\nshown _jumpDevilPopupObj\n", shows[0]);
		Assert.StartsWith("Game\n_scoreText: 10\n", shows[1]);
		Assert.DoesNotContain("shown", shows[1]);
		// the life paid leaves one: a miss leaves none
		Assert.Contains("shown _adLifeObj", shows[2]);
		Assert.Contains("AdSwitcher: rewarded ad played", _ad);
		Assert.Contains("scene Game\n_scoreText: 10\n", _ad);
		Assert.Contains("scene Game\n_scoreText: 1\n", _escape);
	}

	[Fact]
	public void PracticeSpendsAChanceAndPlaysTheSameFieldUntilNoneIsLeft()
	{
		// Six runs played and one practice chance: PRACTICE plays a rewarded ad and the count
		// drops from 1 to 0. Field #0 is then played, holed and missed alike, until restart, and
		// the second PRACTICE finds no chance left.
		string[] shows = HostRun.Shows(Saved("\"Ints\":{\"PLAY_COUNT_FOR_FLOW\":6,\"PRACTICE_CHANCE\":1}").Play(Start + HostRun.GameOver + "show; press PRACTICE; wait 1; send EventChecker.PracticeCounting; wait 5; show; "
			+ HostRun.Shot + "hit Hole; wait 4; show; " + HighShot + "hit OB; wait 3; show; press INPAUSERESTART; wait 3; " + Start + HostRun.GameOver + "press PRACTICE; wait 1; show"));

		Assert.Contains("_practiceCountText: 1", shows[0]);
		Assert.Contains("AdSwitcher: rewarded ad played", shows[0]);
		Assert.Contains("_practiceCountText: 0", shows[1]);
		Assert.Contains("_practiceInfoText: Field #0", shows[1]);
		Assert.Contains("shown _goHomeObj", shows[2]);
		// HighShot differs from Shot only in height, so a different height label shows that a new
		// shot was played on the same field.
		Assert.NotEqual(Height(shows[2]), Height(shows[3]));
		Assert.Contains("_practiceInfoText: Field #0", shows[3]);
		Assert.Contains("shown _noPracticePopupObj", shows[4]);
	}

	[Fact]
	public void PauseStopsTimeUntilPlayAndRestartGoesHome()
	{
		// After one hole, a high shot is in the air when pause is sent; ten paused seconds leave
		// it unjudged until INPAUSEPLAY.
		string[] shows = HostRun.Shows(new HostRun().Play(HostRun.FirstRun + HostRun.Shot + "hit Hole; wait 5; " + HighShot + "send UIManager.SetPause; wait 10; show; "
			+ "press INPAUSEPLAY; wait 8; show; key Escape; wait 1; show; press INPAUSERESTART; wait 3; show"));

		// the ball in the air is judged only once time runs again
		Assert.Contains("shown _pausePopupObj", shows[0]);
		Assert.NotEqual(Height(shows[0]), Height(shows[1]));
		Assert.DoesNotContain("shown", shows[1]);
		Assert.Contains("shown _pausePopupObj", shows[2]);
		// INPAUSERESTART goes home, where no score label is printed.
		Assert.DoesNotContain("_scoreText", shows[3]);
		Assert.DoesNotContain("shown", shows[3]);
	}

	[Fact]
	public void EscapeAtHomeAsksToExitAndExitSavesAndEnds()
	{
		var _host = new HostRun();
		// After EXITINEXITPOPUP the host prints no further view, so only two views appear and the
		// output ends with the save path.
		string _output = _host.Play("wait 3; key Escape; wait 1; show; press CANCELINEXITPOPUP; wait 1; show; key Escape; wait 1; press EXITINEXITPOPUP; show");
		string[] shows = HostRun.Shows(_output);

		Assert.Contains("shown _exitPopupObj", shows[0]);
		Assert.DoesNotContain("shown", shows[1]);
		Assert.Equal(2, shows.Length);
		Assert.EndsWith("SaveFromByte : " + Path.Combine(_host.DataDir, "MASaveData.mag") + "\n", _output);
	}

	[Fact]
	public void TheFirstRunAndTheFirstWindyFieldExplainThemselvesFirst()
	{
		// each popup holds the first shot back until its button closes it
		string[] first = HostRun.Shows(new HostRun().Play(Start + "show; " + HostRun.Shot + "press HOWTOCANCEL; wait 0.5; show; " + HostRun.Shot + "show"));
		// The windy field is stage 2's second field: the first shot there waits behind the wind
		// tutorial and costs no ball, and once the tutorial is closed the next shot takes one, 4
		// to 3.
		string[] windy = HostRun.Shows(new HostRun().Play(StageModeTests.ToTheFirstWindyField + "show; " + HostRun.Shot + "wait 6; show; press WINDTUTORIAL; wait 0.5; " + HostRun.Shot + "wait 6; show"));

		Assert.Contains("shown _cancelPopupObj", first[0]);
		Assert.DoesNotContain("Golf_Swing_100", first[0]);
		Assert.DoesNotContain("shown", first[1]);
		// Golf_Swing_100 is not printed until the first shot is actually taken.
		Assert.Contains("Golf_Swing_100", first[1]);
		Assert.Contains("_stageBallText: x 4\n", windy[0]);
		Assert.Contains("shown _windTutorialPopupObj", windy[0]);
		Assert.Contains("_stageBallText: x 4\n", windy[1]);
		Assert.Contains("_stageBallText: x 3\n", windy[2]);
		Assert.DoesNotContain("shown _windTutorialPopupObj", windy[2]);
	}
}

using System.IO;
using Xunit;

// endless mode in the Game scene, played through the host from its start
public class EndlessTests
{
	[Fact]
	public void AShotHoledScoresPaysAndMovesOn()
	{
		// the ceiling is a trigger: on the way to the hole it leaves the hole perfect (3 coins)
		string _output = new HostRun().Play(HostRun.FirstRun + HostRun.Shot + "hit Ceiling; wait 0.2; hit Hole; wait 4; show");

		// show prints the labels one per line, score then coins, so both must sit together.
		Assert.Contains("_scoreText: 1\n_coinText: 3", _output);
		// Each Play starts a new host process, so the quest counter starts again from 1.
		Assert.Contains("quest event ScoreUp 1", _output);
	}

	[Fact]
	public void AMissCostsALifeAndPutsTheBallBack()
	{
		// a shot left flying, then one out of bounds: no life is left, and the ad life is offered
		string[] shows = HostRun.Shows(PlayTests.Saved(PlayTests.OneRunPlayed).Play(PlayTests.Start + HostRun.Shot + "wait 6; " + HostRun.Miss + "show; " + HostRun.Shot + "hit Hole; wait 4; show"));

		Assert.Contains("shown _adLifeObj", shows[0]);
		// The second shot holes: the run goes on, with a score of 1.
		Assert.Contains("_scoreText: 1", shows[1]);
		Assert.DoesNotContain("Gameover", shows[1]);
	}

	[Fact]
	public void WithNoLifeLeftTheRunEndsAndTheBestScoreIsKept()
	{
		var _host = new HostRun();
		string _output = _host.Play(HostRun.FirstRun + HostRun.Shot + "hit Hole; wait 5; " + HostRun.Miss + HostRun.Miss + HostRun.Miss + "key Escape; wait 3; show; press RESTART; wait 3; show");

		Assert.Matches("Analytics: Gameover Stage=Stage_\\d+, Score=1,", _output);
		Assert.Contains("_practiceCountText: 5", _output);
		// The save table is tab-separated: row 0, the name highScore, then the value.
		Assert.Contains("0\thighScore\t1", File.ReadAllText(Path.Combine(_host.DataDir, "MASaveData.mag")));
		Assert.EndsWith("scene Game\n_coinText: 3\n_startBestScoreText: BEST   1\n", _output);
		// A second Play on the same HostRun reads the same data folder, so the best score outlives
		// the process.
		Assert.Contains("BEST   1", _host.Play("wait 3; show"));
	}
}

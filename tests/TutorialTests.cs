/*
 * Plays the Tutorial scene from a script of semicolon-separated commands through HostRun, then
 * checks the text the run logs. The tests build their scripts from the shared Play and Holed
 * fragments.
 */
using Xunit;

// the Tutorial scene, played through the host from its start (jobs 40-42)
public class TutorialTests
{
	const string Play = "wait 2; press PLAY; wait 2; ";
	// a shot holed, the score animation's event, the next field slid in
	const string Holed = HostRun.Shot + "hit Hole; send EventChecker.SetScore; wait 6; ";

	[Fact]
	public void PlayShowsTheFirstStepsFinger()
	{
		// Only the second show, which runs after PLAY, lists _fingerObj1.
		string _output = new HostRun().Play("wait 2; show; " + Play + "show", "Tutorial");

		Assert.Equal("Android Native: 0 notifications cancelled\nscene Tutorial\nscene Tutorial\nshown _fingerObj1\n", _output);
	}

	[Fact]
	public void EachFieldHoledScoresAndAMissRepeatsTheStep()
	{
		// The first holed shot logs a score of 1. The miss into OB leaves it at 1 and shows
		// _fingerObj2 again. The next two holed shots reach 3 and bring up the cancel popup.
		string _output = new HostRun().Play(Play + Holed + HostRun.Shot + "hit OB; wait 1; show; " + Holed + Holed + "show", "Tutorial");

		Assert.Contains("scene Tutorial\n_scoreText: 1\nshown _fingerObj2\n", _output);
		Assert.EndsWith("scene Tutorial\n_scoreText: 3\nshown _cancelPopupObj\n", _output);
	}

	[Fact]
	public void TheFreeGiftOpensThenStartsTheGame()
	{
		// Escape opens the exit popup over the free gift, and CANCEL closes it again.
		string _output = new HostRun().Play(Play + Holed + Holed + Holed + "press HOWTOCANCEL; wait 3; send EventChecker.GetBoxKey; show; press OPENBOX; "
			+ "send EventChecker.SetPopCoinAnim; send EventChecker.SetStartButtonInFreeGift; wait 1; send EventChecker.StopFreeCoinGetEffect; wait 0.5; "
			+ "key Escape; show; press CANCEL; show; press STARTINFREEGIFT; wait 3; show", "Tutorial");

		Assert.Contains("shown _freeGiftPopupObj\nshown _openBoxInFreeGiftObj\n", _output);
		Assert.Contains("_freeGiftCoinText: 300\nshown _freeGiftPopupObj\nshown _exitPopupObj\nshown _startButtonInFreeGiftObj\n"
			+ "scene Tutorial\n_scoreText: 3\n_freeGiftCoinText: 300\nshown _freeGiftPopupObj\nshown _startButtonInFreeGiftObj\n", _output);
		// After STARTINFREEGIFT, the Game scene shows 0 coins even though the gift displayed 300.
		Assert.EndsWith("scene Game\n_coinText: 0\n_startBestScoreText: BEST   0\n", _output);
	}
}

/*
 * Drives the host through a first run that ends with 3 coins and on into the Gotcha scene. It
 * checks that a costume draw takes 500 coins, writes the drawn costume to the save table, and that
 * Play carries the worn costume back to the Game scene's result view. Both tests put 1000 coins in
 * the save table before the start, so the scene opens at 1003.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// the Gotcha scene, reached from the Game scene's result view with saved coins
public class GotchaTests
{
	// a hole (3 coins), three misses, the ad god closed: the result view; then the costume label
	const string ToGotcha = HostRun.FirstRun + HostRun.Shot + "hit Hole; wait 5; " + HostRun.GameOver + "press GETCOSTUME; wait 1; ";
	/// <summary>
	/// Draw presses the draw button and then sends the scene's animation events in order; its first
	/// show prints the scene after the coins are taken and before the result is shown.
	/// </summary>
	const string Draw = "send GotchaManager.onClickGotchaButton; wait 0.5; show; send GotchaDwarf.onPlayGotchaSFX; send GotchaDwarf.onStartCameraZoomIn; wait 2; send GotchaManager.onShowResult; wait 1; ";

	/// <summary>
	/// Reads a tab-separated sheet shipped beside the test assembly, so the assertions follow the
	/// table's rows rather than fixed costume names.
	/// </summary>
	static string DataTable(string sheet) { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "DataStorage", sheet + ".txt")); }

	[Fact]
	public void ADrawTakes500CoinsAndGivesAGotchaCostume()
	{
		// Save row 1 holds the coins: the 1000 saved plus the hole's 3 make 1003 on arrival, and
		// one 500-coin draw leaves 503.
		var _host = new HostRun().Save(1, 1000);
		string _output = _host.Play(ToGotcha + "show; " + Draw + "show");

		Assert.Contains("scene Gotcha\n_coinText: 1003\n", _output);
		Assert.Contains("scene Gotcha\n_coinText: 503\n", _output);
		// The drawn name is read from the output and looked up in the costume table's second
		// column; that row's fourth column, split on commas, must hold 1, and its third must not
		// be -1.
		string _name = Regex.Match(_output, "_costumeNameText: (.*)\n").Groups[1].Value;
		string[] _row = DataTable("CostumeData_AOS").Split('\n').Select(l => l.Split('\t')).First(r => r.Length > 1 && r[1] == _name);
		Assert.Contains("1", _row[3].Split(','));
		Assert.NotEqual("-1", _row[2]);
		Assert.EndsWith("scene Gotcha\n_costumeNameText: " + _name + "\n_coinText: 503\nshown _resultPanel\nshown _newEffect\nshown _dwarfCelebrationObject\nshown _regotchaButton\n", _output);
		Assert.Equal("503", _host.SaveValue(1));
		// Save row 6 keeps the owned costume ids as a comma list that starts with 0, so one draw
		// adds exactly the drawn row's id.
		Assert.Equal("0," + _row[0], _host.SaveValue(6));
	}

	[Fact]
	public void PlayWearsTheCostumeAndBackReturnsToTheResultView()
	{
		var _host = new HostRun().Save(1, 1000);
		// One draw, then Play returns to the Game scene; a second draw from there spends 500 of
		// the 503 coins, and Escape goes back to the result view.
		string _output = _host.Play(ToGotcha + Draw + "send GotchaManager.onClickShareButton; send GotchaManager.onClickPlayButton; wait 3; show; press GETCOSTUME; wait 1; " + Draw + "show; key Escape; wait 3; show");

		Assert.Matches("Android Native: share \"Lonely One\" \"I got .+ in #LonelyOne", _output);
		Assert.Contains("Analytics: Share ShareZone=Gacha", _output);
		Assert.Equal(_host.SaveValue(6).Split(',')[1], _host.SaveValue(5));
		Assert.Contains("scene Game\n_scoreText: 1\n_bestScoreText: BEST   1\n_coinText: 503\n", _output);
		// fewer than 500 coins left: no draw again button
		Assert.Matches("scene Gotcha\n_costumeNameText: .+\n_coinText: 3\nshown _resultPanel\n(shown _newEffect\nshown _dwarfCelebrationObject\n)?(?!shown)", _output);
		// The last scene printed is the Game result view after the second draw, with 3 coins left.
		Assert.StartsWith("scene Game\n_scoreText: 1\n_bestScoreText: BEST   1\n_coinText: 3\n", _output.Substring(_output.LastIndexOf("scene ")));
	}
}

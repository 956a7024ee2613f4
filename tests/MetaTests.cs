/*
 * Plays full host runs up to the Game scene's result view and checks what surrounds it: the free
 * gift and its cooldown label, coins for an ad, the rating request, bought and hidden costumes,
 * the store and options popups, screenshot and video sharing, achievements, local notifications,
 * analytics events and Korean texts. Several tests first seed save rows, then read back the save
 * table and the PlayerPrefs file that the run leaves in its data folder. The second class in this
 * file drives the options popup in this process to read the audio source volumes, both before and
 * after a restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// the Game scene's labels, costumes, sharing and services, played through the host from its start
public class MetaTests
{
	// from the result view, the next run
	const string NextRun = "press RESTART; wait 3; press START; wait 3; ";

	// a fresh install's save data with these values; the gift time 2030:1:1:0:0:0 is years away
	static HostRun WithSave(int coins, string giftTime, int giftIndex = 0)
	{
		// Row 1 is coins, row 2 the gift index and row 3 the next gift time in y:M:d:H:m:s form;
		// each Save reads the file the previous one wrote, so the three rows add up.
		return new HostRun().Save(1, coins).Save(2, giftIndex).Save(3, giftTime);
	}

	/// <summary>
	/// Everything from the last "scene " marker, which is what the final show printed.
	/// </summary>
	static string LastShow(string output) { return output.Substring(output.LastIndexOf("scene ")); }

	[Fact]
	public void TheFreeGiftAddsSavedCoinsAndTheLabelWaitsForTheNextOne()
	{
		var _host = new HostRun();
		// The first free gift starts from a fresh save; the EventChecker sends raise the gift box
		// animation's events in the order they would fire.
		string _output = _host.Play(HostRun.FirstRun + HostRun.GameOver + "press GETGIFT; send EventChecker.GiftBoxIdleSound; send EventChecker.GetBoxKey; show; press OPENBOX; wait 0.5; "
			+ "send EventChecker.SetPopCoinAnim; send EventChecker.SetStartButtonInFreeGift; wait 1.5; send EventChecker.StopFreeCoinGetEffect; wait 0.5; show; press STARTINFREEGIFT; wait 0.5; show");

		// Before the box opens the popup counts from 0; after it opens, the popup, the box and the
		// total all show the coins that were saved.
		Assert.Contains("_freeGiftCoinText: 0\n", _output);
		Assert.Contains("GAME_LABEL_GETFREEGIFT: Free gift!\nshown _freeGiftPopupObj\nshown _openBoxInFreeGiftObj\n", _output);
		string _coins = _host.SaveValue(1);
		// On a save that starts at 0, the gift adds between 200 and 800 coins, and the gift index
		// in row 2 moves from 0 to 1.
		Assert.InRange(int.Parse(_coins), 200, 800);
		Assert.Equal("1", _host.SaveValue(2));
		Assert.Contains("_coinText: " + _coins + "\n", _output);
		Assert.Contains("_boxCoinText: " + _coins + "\n_freeGiftCoinText: " + _coins + "\n", _output);
		Assert.Contains("shown _freeGiftPopupObj\nshown _startButtonInFreeGiftObj\n", _output);
		// CooltimeData row 1: 300 s
		Assert.Contains("_giftTimeText: 0H 5M\n", LastShow(_output));
		Assert.Contains("GAME_LABEL_GIFTTIME: Next gift in\n", LastShow(_output));
		// STARTINFREEGIFT closes the popup, so the last view has none.
		Assert.DoesNotContain("_freeGiftPopupObj", LastShow(_output));
	}

	[Fact]
	public void TheAdForCoinsPaysOnceEveryThreeMinutesAndCoinsOpenTheCostumeDraw()
	{
		// 350 coins are below one 500-coin draw, and the far gift time keeps the gift cooling
		// down.
		var _host = WithSave(350, "2030:1:1:0:0:0");
		// Three game overs: the ad is watched at the first result view, two more runs follow, and
		// the third view is printed before GETCOSTUME, with the Gotcha scene printed after it.
		string _output = _host.Play(HostRun.FirstRun + HostRun.GameOver + "show; press SHOWAD; wait 2; show; " + NextRun + HostRun.GameOver + NextRun + HostRun.GameOver + "show; press GETCOSTUME; wait 1; show");

		Assert.Contains("GAME_LABEL_SHOWAD: Watch an ad for coins\n", _output);
		// The analytics event carries the coins held before the ad (350) and is printed before the
		// rewarded ad plays.
		Assert.Contains("Analytics: ADShowLabel Count=Count_1, Coin=350\nAdSwitcher: rewarded ad played (zone -1)", _output);
		int _adCoins = int.Parse(Regex.Match(_output, "_getAdCoinText: You got (\\d+) coins!").Groups[1].Value);
		// Whatever the reward is within 150 to 200, the label and the total both use it: 350 plus
		// the reward.
		Assert.InRange(_adCoins, 150, 200);
		Assert.Contains("_coinText: " + (350 + _adCoins), _output);
		// the third result view: the ad is cooling down, the coins are enough for a draw
		string _third = _output.Substring(_output.LastIndexOf("scene Game"));
		Assert.Contains("GAME_LABEL_GIFTTIME: Next gift in\nGAME_LABEL_GETCOSTUME: Get a new costume!\n", _third);
		Assert.DoesNotContain("SHOWAD", _third);
		Assert.Contains("scene Gotcha", _third);
		// Entering the Gotcha scene spends nothing, so the saved coins still equal 350 plus the ad
		// reward.
		Assert.Equal((350 + _adCoins).ToString(), _host.SaveValue(1));
	}

	[Fact]
	public void AfterFourDeathsTheGameAsksForARatingAndAfterSixOffersACostumeThatStaysUnpaid()
	{
		// With no coins and the gift cooling down, the fourth result view offers the rating and
		// the sixth offers a costume for sale.
		var _host = WithSave(0, "2030:1:1:0:0:0");
		// Four game overs before RATE, then two more before BUYCOSTUME.
		string _output = _host.Play(HostRun.FirstRun + HostRun.GameOver + NextRun + HostRun.GameOver + NextRun + HostRun.GameOver + NextRun + HostRun.GameOver + "show; press RATE; show; "
			+ NextRun + HostRun.GameOver + NextRun + HostRun.GameOver + "show; press BUYCOSTUME; wait 1; show");

		Assert.Contains("GAME_LABEL_RATE: Rate the game\n", _output);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.fenvora.lonelymitty\n", _output);
		Assert.Contains("GAME_LABEL_RATECOMPLETE: Thanks for rating!\n", _output);
		// Save row 4 records that the rating was given.
		Assert.Equal("True", _host.SaveValue(4));
		string _name = Regex.Match(_output, "_buyCostumeLabelNameText: (.*)\n").Groups[1].Value;
		// The billing answer is read from the output; the number after costume_ must be the id of
		// the costume table row whose name was offered.
		string _id = Regex.Match(_output, "Android billing: purchase of costume_(\\d+) answered 1").Groups[1].Value;
		Assert.Contains("\n" + _id + "\t" + _name + "\t", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "DataStorage", "CostumeData_AOS.txt")));
		// Even after that answer, row 6 keeps only the default costume and PlayerPrefs holds no
		// NEW_COSTUME key.
		Assert.Equal("0", _host.SaveValue(6));
		Assert.DoesNotContain("NEW_COSTUME", File.ReadAllText(Path.Combine(_host.DataDir, "PlayerPrefs.json")));
	}

	[Fact]
	public void AHiddenCostumeIsGivenAndTheStoreAndOptionsOpenFromHome()
	{
		var _host = new HostRun();
		// The first shot into OB_Back meets the back-shot unlock and OnClickGetButton accepts the
		// offer; pause and restart then lead home, where COSTUME and INFO open their popups.
		string _output = _host.Play(HostRun.FirstRun + HostRun.Shot + "hit OB_Back; wait 1; show; send UIManager.OnClickGetButton; wait 3; key Escape; press INPAUSERESTART; wait 3; "
			+ "press COSTUME; show; key Escape; press INFO; show");

		// CostumeUnlockConditionData: one back shot (type 5) unlocks costume 41
		Assert.Contains("_costumeNameText: Boxer\n", _output);
		Assert.Contains("shown _popupObj\n", _output);
		Assert.Equal("0,41", _host.SaveValue(6));
		// The store joins its owned costume names with a literal backslash-n, with the default
		// costume first.
		Assert.Contains("_ownedCostumesText: Classic Dwarf\\nBoxer\nshown _storePopupObj\n", _output);
		// On a fresh install both sound and effects are on.
		Assert.EndsWith("_soundStateText: ON\n_sfxStateText: ON\nshown _optionPopupObj\n", _output);
	}

	[Fact]
	public void SwitchingSoundTenTimesAndFivePerfectHolesInARowEachOfferTheirOwnHiddenCostume()
	{
		var _host = new HostRun();
		// Five pairs of clicks make ten switches before GET accepts the offer; the holes run uses
		// a second host with its own data folder, so the two unlocks do not mix.
		string _sound = _host.Play("wait 3; press INFO; " + string.Concat(Enumerable.Repeat("send ConfigPopup.OnClickSoundButton; send ConfigPopup.OnClickSfxButton; ", 5))
			+ "show; send UIManager.OnClickGetButton; wait 1");
		string _perfect = new HostRun().Play(HostRun.FirstRun + string.Concat(Enumerable.Repeat(HostRun.Shot + "hit Hole; wait 5; ", 5)) + "show");

		// CostumeUnlockConditionData: sound switched 10 times (type 8) unlocks costume 81, five holes-in-one (type 3) costume 70
		Assert.Contains("_costumeNameText: DJ\n", _sound);
		Assert.Equal("0,81", _host.SaveValue(6));
		// The perfect-holes offer is not accepted, so only its popup is checked, as the last thing
		// printed.
		Assert.EndsWith("_costumeNameText: Golfer\nshown _popupObj\n", _perfect);
	}

	[Fact]
	public void TheScoreAndTheSnapshotAreSharedWithAPicture()
	{
		// SHARE shares the score from the result view; sending UIManager.OpenSnapsotPopup opens
		// the snapshot popup, whose own button shares under a different zone.
		string _output = new HostRun().Play(HostRun.FirstRun + HostRun.GameOver + "press SHARE; wait 0.5; send UIManager.OpenSnapsotPopup; wait 1; show; press SHAREINSNAPSHOT; wait 0.5");

		// FirstRun and GameOver hole nothing, so the score shared is 0, with a 720x1280 picture.
		Assert.Contains("Analytics: Share ShareZone=Result\nAndroid Native: share \"My Score\" \"I got a 0\" with a 720x1280 picture\n", _output);
		Assert.Contains("_snapshotText: My best shot in Endless mode\n", _output);
		Assert.Contains("Analytics: Share ShareZone=ShareInSnapshot\nAndroid Native: share \"Lonely One\"", _output);
	}

	[Fact]
	public void WithRecordingOnARunIsRecordedUntilItEndsAndSharedWithItsMetadata()
	{
		// the recording switch, from the result view to the next run
		const string SwitchRecording = "press RESTART; wait 3; press EVERYPLAY; wait 1; press EVERYPLAYRECORD; press START; wait 3; ";
		// The second run has recording switched on, holes once and ends, and EVERYPLAYRESULT
		// shares its video; the switch is pressed again before the third run.
		string[] shows = HostRun.Shows(new HostRun().Play(HostRun.FirstRun + HostRun.GameOver + SwitchRecording + HostRun.Shot + "hit Hole; wait 5; " + HostRun.GameOver
			+ "show; press EVERYPLAYRESULT; wait 1; " + SwitchRecording + HostRun.GameOver + "show"));

		Assert.Contains("shown _everyPlayResultMenuObj\n", shows[0]);
		// The video carries the score, the best score, the mode and the worn costume's name as
		// metadata.
		Assert.Contains("Everyplay: sharing video 1 [score, 1], [best_score, 1], [mode, Game Play], [costume_name, Classic Dwarf]\nEveryplay: video 1 uploaded\n", shows[0]);
		Assert.Contains("shown _everyplayResultLinkObj\n", shows[1]);
		// The third result view shows the link object and not the video menu.
		Assert.DoesNotContain("shown _everyPlayResultMenuObj", shows[1]);
	}

	[Fact]
	public void GooglePlaySignsInThenShowsTheAchievementsOfTheHoles()
	{
		// The home button is pressed twice before the achievement and leaderboard buttons; the
		// output shows sign-in before both lists.
		string _output = new HostRun().Play(HostRun.FirstRun + HostRun.Shot + "hit Hole; wait 4; key Escape; press INPAUSERESTART; wait 3; "
			+ "press GAMECENTERHOME; press GAMECENTERHOME; wait 1; press GAMECENTERHOMEACHIEVE; press GAMECENTERHOMELEADER");

		// The first shot holes cleanly, so Golf_Perfect is unlocked during play.
		Assert.Contains("Google Play: achievement Golf_Perfect unlocked\n", _output);
		Assert.Contains("Google Play: signed in\nGoogle Play: achievements: Golf_Swing_100, Golf_Perfect\nGoogle Play: leaderboards shown\n", _output);
	}

	[Fact]
	public void LeavingTheAppWithTheGiftADayAwaySchedulesItsNotificationAndComingBackOrTheNextStartCancelsIt()
	{
		// The gift time is written one day ahead in the save table's y:M:d:H:m:s form, so it is
		// still pending when the app pauses.
		var _host = WithSave(0, DateTime.Now.AddDays(1).ToString("yyyy:M:d:H:m:s"));
		// Pause schedules notification 1 and resume cancels it; exiting from the exit popup
		// schedules notification 2.
		string _output = _host.Play("wait 3; app pause; app resume; key Escape; wait 1; press EXITINEXITPOPUP");

		Assert.Matches("Android Native: notification 1 \"Lonely One\" \"Free gift has arrived!\" at .+\nAndroid Native: 1 notifications cancelled\n", _output);
		Assert.Contains("Android Native: notification 2 \"Lonely One\"", _output);
		// A second Play on the same data folder is the next start, and it cancels the notification
		// left pending.
		Assert.Contains("Android Native: 1 notifications cancelled\n", _host.Play("wait 1"));
	}

	[Fact]
	public void TheAdGodAndThePracticeSendTheirAnalytics()
	{
		// five game overs: the fifth result view leads to practice
		string _output = new HostRun().Play(HostRun.FirstRun + HostRun.Miss + HostRun.Miss + HostRun.Miss + "press ADGOD; wait 2; " + HostRun.Miss + "wait 2; " + NextRun + HostRun.GameOver + NextRun + HostRun.GameOver
			+ NextRun + HostRun.GameOver + NextRun + HostRun.GameOver + "wait 5; press PRACTICEINPOPUP; wait 3; send UIManager.SetPause; press INPAUSERESTART; wait 3");

		// Revival is logged with count 1 and score 0; game over and practice end log elapsed
		// seconds, which are matched as any number.
		Assert.Contains("Analytics: ADShowRevival Count=Count_1, Score=0\n", _output);
		Assert.Matches("Analytics: Gameover Stage=Stage_0, Score=0, Coin=0, Wind=Wind_0, Time=\\d+, Costume=Costume_0, Perfect=0, Percent_perfect=0\n", _output);
		Assert.Matches("Analytics: PracticeEnd Stage=Stage_0, Time=\\d+\n", _output);
	}

	[Fact]
	public void InKoreanTheTextsComeFromTheKorColumn()
	{
		// LANG gives the host a Korean locale, and the labels come out in Korean.
		string _output = new HostRun().Play(HostRun.FirstRun + HostRun.GameOver + "show", lang: "ko_KR.UTF-8");

		Assert.Contains("_bestScoreText: 최고 기록   0\n", _output);
		Assert.Contains("GAME_LABEL_GETFREEGIFT: 무료 선물!\n", _output);
	}
}

// the options popup's sound buttons, driven in this process to read the audio sources
[Collection("engine")]
public class SoundOptionTests
{
	/// <summary>
	/// The four volumes of the SoundManager instance, in order: music, effects, extra and wind.
	/// </summary>
	static float[] Volumes()
	{
		SoundManager _sound = SoundManager._instance;
		return new[] { _sound._bgmAudioSource.volume, _sound._sfxAudioSource.volume, _sound._extraAudioSource.volume, _sound._windAudioSource.volume };
	}

	[Fact]
	public void MusicAndEffectsSwitchOffForTheNextStartAndBackOn()
	{
		var _session = new HostSession();
		Engine.Reset();
		_session.Start("Loading");
		_session.Execute("wait 3");
		_session.Execute("press INFO");
		_session.Execute("send ConfigPopup.OnClickSoundButton");
		_session.Execute("send ConfigPopup.OnClickSfxButton");
		// Switching music and effects off mutes all four sources and stores FALSE under both keys.
		Assert.Equal(new[] { 0f, 0f, 0f, 0f }, Volumes());
		Assert.Equal("FALSE", PlayerPrefs.GetString("SOUND_ONOFF"));
		Assert.Equal("FALSE", PlayerPrefs.GetString("SOUND_SFX_ONOFF"));

		// Starting Loading again in the same session acts as the next start, and the off state is
		// read back from PlayerPrefs.
		_session.Start("Loading");
		_session.Execute("wait 3");
		Assert.Equal(new[] { 0f, 0f, 0f, 0f }, Volumes());
		_session.Execute("press INFO");
		Assert.Contains("_soundStateText: OFF\n_sfxStateText: OFF\n", Engine.Output(() => _session.Execute("show")));
		_session.Execute("send ConfigPopup.OnClickSoundButton");
		_session.Execute("send ConfigPopup.OnClickSfxButton");
		// Switched back on, music, effects and extra play at 1 and wind at 0.5.
		Assert.Equal(new[] { 1f, 1f, 1f, 0.5f }, Volumes());
	}
}

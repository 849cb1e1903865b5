/*
 * Plays the whole game through Example's text commands and checks what the screens and saved prefs
 * show afterwards. The constructor, which xUnit runs before each test, empties PlayerPrefs before
 * Boot, so every test starts from the menu with nothing saved. Play sends commands in order, and
 * each command is followed by up to 200 frames. The assertions read GameObject.Find, Example.race
 * and PlayerPrefs directly.
 */
using RGSK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The state is static, so each test starts the game anew and the tests run one at a time.
public class GameTests
{
	public GameTests ()
	{
		PlayerPrefs.DeleteAll ();
		Example.Boot ();
	}

	static void Play (params string[] commands)
	{
		foreach (string command in commands)
			Example.Command (command);
	}

	[Fact]
	public void StartPlaysMusicMakesAdsManagerAndLoadsMenu ()
	{
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
		Assert.True (GameObject.Find ("MenuSound").GetComponent<AudioSource> ().isPlaying);
		// AdsMan(Clone) is the name the stub's Instantiate gives a copy of an object named AdsMan.
		Assert.NotNull (GameObject.Find ("AdsMan(Clone)"));
	}

	[Fact]
	public void RaceShowsChosenTrackAndPausesMusic ()
	{
		// Mission track 7 shows as the seventh track; the boss race then shows track 9 even though
		// trackNo is still 7.
		Play ("mission 2 1 7");
		Assert.Equal (7, Example.Track ());
		Assert.False (GameObject.Find ("MenuSound").GetComponent<AudioSource> ().isPlaying);
		Play ("boss 1");
		Assert.Equal (9, Example.Track ());
	}

	[Fact]
	public void MissionWinPaysFullOnceThenAFifthAndLossPaysNothing ()
	{
		// The first win pays 5000 cash and 1 gem; the next two races win, paying a fifth (1000),
		// and lose, paying 0, so cash totals 5000 + 1000 + 0 = 6000 and gems stay at 1.
		Play ("mission 2 1 1", "finish 1");
		Assert.Equal ("5000", Example.race.finishedFirstCount.text);
		Assert.Equal ("1", Example.race.gemsEarnedCount.text);
		Assert.True (Example.race.nextButton.activeSelf);
		Play ("mission 2 1 1", "finish 1", "mission 2 1 1", "finish 2");
		Assert.Equal ("0", Example.race.finishedFirstCount.text);
		Assert.True (Example.race.restartButton.activeSelf);
		Assert.False (Example.race.nextButton.activeSelf);
		Assert.Equal (6000, PlayerPrefs.GetInt ("CurrentCash"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Gems"));
	}

	[Fact]
	public void BossWinPaysGemsOnlyTheFirstTime ()
	{
		// The first boss 3 win pays 16000 cash and 3 gems, the second the same cash and no gems:
		// 32000 and 3 in all.
		Play ("boss 3", "finish 1", "boss 3", "finish 1");
		Assert.Equal ("16000", Example.race.finishedFirstCount.text);
		Assert.Equal ("0", Example.race.gemsEarnedCount.text);
		Assert.Equal (32000, PlayerPrefs.GetInt ("CurrentCash"));
		Assert.Equal (3, PlayerPrefs.GetInt ("Gems"));
	}

	[Fact]
	public void DriftAndSpeedTrapUseTheirOwnFields ()
	{
		// RaceType is set before the load so the race reads it; Drift pay goes to the drift
		// labels, and the summary label keeps Text's empty default.
		Play ("type Drift", "mission 1 1 1", "finish 1");
		Assert.Equal ("2500", Example.race.objectiveCompletedCount.text);
		Assert.Equal ("1", Example.race.gemsEarnedCountDrift.text);
		Assert.Equal ("", Example.race.finishedFirstCount.text);
		Play ("type SpeedTrap", "mission 1 1 1");
		Assert.True (Example.race.sidePositionPannel.activeSelf);
		Assert.False (Example.race.positionBg.activeSelf);
	}

	[Fact]
	public void ButtonsPauseRestartExitAndNext ()
	{
		// Pause leaves timeScale at 0; restart reloads scene 3 with a new GamePlay and time back
		// at 1.
		Play ("mission 1 1 1", "pause");
		Assert.Equal (RaceManager.RaceState.Paused, RaceManager.instance._raceState);
		Assert.Equal (0, Time.timeScale);
		GamePlay before = Example.race;
		Play ("restart");
		Assert.NotSame (before, Example.race);
		Assert.Equal (3, SceneManager.GetActiveScene ().buildIndex);
		Assert.Equal (1, Time.timeScale);
		Play ("exit");
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
		Assert.True (GameObject.Find ("MenuSound").GetComponent<AudioSource> ().isPlaying);
		Play ("mission 1 1 1", "finish 1", "next");
		Assert.Equal (2, SceneManager.GetActiveScene ().buildIndex);
	}

	[Fact]
	public void RateUsShowsOnSecondWinAndAgainThreeWinsAfterLater ()
	{
		// The rate-us screen stays hidden on the first win, shows on the second, shows again on
		// the third win after Later, and stays hidden after Yes.
		Play ("mission 1 1 1", "finish 1");
		Assert.Equal (1, PlayerPrefs.GetInt ("RateUs"));
		Assert.False (Example.race.rateUsScreen.activeSelf);
		Play ("mission 1 1 1", "finish 1");
		Assert.True (Example.race.rateUsScreen.activeSelf);
		Play ("later", "mission 1 1 1", "finish 1", "mission 1 1 1", "finish 1");
		Assert.False (Example.race.rateUsScreen.activeSelf);
		Play ("mission 1 1 1", "finish 1");
		Assert.True (Example.race.rateUsScreen.activeSelf);
		Play ("yes", "mission 1 1 1", "finish 1");
		Assert.Equal (4, PlayerPrefs.GetInt ("RateUs"));
		Assert.False (Example.race.rateUsScreen.activeSelf);
	}

	[Fact]
	public void RewardedVideoRewardsOnceThenHasNoOffer ()
	{
		Play ("mission 1 1 1", "video");
		// Another round of up to 200 frames for the rewarded-video coroutines before gems are
		// read.
		Example.RunFrames ();
		Assert.Equal (2, PlayerPrefs.GetInt ("Gems"));
		Assert.True (Example.race.reward.activeSelf);
		// The stub's single video is spent, so a second try shows the popup titled Oopsss!
		Play ("video");
		Assert.Equal ("Oopsss!", Example.Popup (0));
		Play ("close");
		Assert.False (Example.race.reward.activeSelf);
		Assert.False (Example.race.rewardedVideoButton.activeSelf);
	}

	[Fact]
	public void RaceScreenFadesInAndHidesRemoveAdsOncePaid ()
	{
		// Loaded directly rather than by command, so no frames run yet and the fade is still near
		// opaque.
		SceneManager.LoadScene (3);
		Assert.True (Example.race.screenFade.color.a > 0.9f);
		PlayerPrefs.SetInt ("Ads", 1);
		Example.RunFrames ();
		Assert.True (Example.race.screenFade.color.a <= 0);
		Assert.False (Example.race.removeAds.activeSelf);
	}
}

// The engine's part, which Unity does in the game: builds the scenes' objects, calls Awake, Start
// and Update, resumes coroutines once a frame, and passes typed commands to the race screen.
using System;
using System.Collections.Generic;
using System.Linq;
using RGSK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
	/// <summary>
	/// The race screen's GamePlay; it is null whenever another scene is on screen, since each load
	/// clears it and only BuildRace sets it.
	/// </summary>
	public static GamePlay race;
	/// <summary>
	/// Scripts that RunFrames updates and whose coroutines it resumes; each scene load empties it,
	/// so the last scene's scripts get no more frames.
	/// </summary>
	static List<MonoBehaviour> live = new List<MonoBehaviour> ();

	/// <summary>
	/// Command words for race-screen buttons; "fail" stands for a lost race, reported as
	/// CheckResults with false and position 0.
	/// </summary>
	static readonly Dictionary<string, Action<GamePlay>> buttons = new Dictionary<string, Action<GamePlay>> {
		{ "fail", g => g.CheckResults (false, 0) }, { "next", g => g.OnClickNext () },
		{ "restart", g => g.Restart () }, { "exit", g => g.Exit () }, { "pause", g => g.PauseResume () },
		{ "rate", g => g.OnClickRateUS () }, { "yes", g => g.onClickRateUsYes () },
		{ "later", g => g.onClickRateUsLater () }, { "video", g => g.onClickRewardedVideo () },
		{ "close", g => g.CloseReward () } };

	/// <summary>
	/// The handler is attached once, the first time Example is used, and stays for every later Boot
	/// and test.
	/// </summary>
	static Example ()
	{
		// A load ends the scene on screen; the race scene (3) is built anew each time it loads.
		SceneManager.sceneLoaded += scene => {
			live.Clear ();
			race = null;
			if (scene.buildIndex == 3)
				BuildRace ();
		};
	}

	static void Main ()
	{
		Boot ();
		Show ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Command (line);
			Show ();
		}
	}

	// The game starts: the first scene, until it hands on to the menu.
	public static void Boot ()
	{
		// Emptied so that Find cannot return objects left from an earlier run; timeScale is reset
		// because a paused race leaves it at 0.
		GameObject.all.Clear ();
		Time.timeScale = 1;
		PrivevioGameScript intro = new GameObject ("PrivevioGameScript").AddComponent<PrivevioGameScript> ();
		intro.menuSound = new GameObject ("MenuSound").AddComponent<AudioSource> ();
		intro.AdsMan = new GameObject ("AdsMan");
		live.Add (intro);
		// The intro's fields are set before Start is sent, and RunFrames then gives it frames to
		// run its coroutines.
		intro.SendMessage ("Start");
		RunFrames ();
	}

	static GameObject Make (string name, bool active = true, GameObject parent = null)
	{
		GameObject made = new GameObject (name);
		made.SetActive (active);
		if (parent)
			made.transform.SetParent (parent.transform);
		return made;
	}

	static Text Label (string name, GameObject parent = null)
	{
		return Make (name, true, parent).AddComponent<Text> ();
	}

	static void BuildRace ()
	{
		// RaceManager wakes first, so RaceManager.instance is set before GamePlay's Awake and
		// Start; it is not put in live and so gets no Update.
		Make ("RaceManager").AddComponent<RaceManager> ().SendMessage ("Awake");
		race = Make ("GamePlay").AddComponent<GamePlay> ();
		race.buttonClick = Make ("ButtonClick").AddComponent<AudioSource> ();
		race.sidePositionPannel = Make ("SidePositionPannel", false);
		race.positionBg = Make ("PositionBg");
		race.positionText = Make ("PositionText");
		race.nextButton = Make ("NextButton", false);
		race.restartButton = Make ("RestartButton", false);
		race.nextButtonDrift = Make ("NextButtonDrift", false);
		race.restartButtonDrift = Make ("RestartButtonDrift", false);
		race.tracks = Make ("Tracks");
		// Ten hidden tracks under Tracks, so Track() reports 0 until one is shown.
		for (int i = 1; i <= 10; i++)
			Make ("Track" + i, false, race.tracks);
		race.finishedFirstCount = Label ("FinishedFirstCount");
		race.objectiveCompletedCount = Label ("ObjectiveCompletedCount");
		race.gemsEarnedCount = Label ("GemsEarnedCount");
		race.gemsEarnedCountDrift = Label ("GemsEarnedCountDrift");
		race.rateUsScreen = Make ("RateUsScreen", false);
		race.removeAds = Make ("RemoveAds");
		race.removeAds1 = Make ("RemoveAds1");
		race.removeAds2 = Make ("RemoveAds2");
		race.rewardedVideoButton = Make ("RewardedVideoButton");
		race.rewardedVideoButton1 = Make ("RewardedVideoButton1");
		race.rewardedVideoButton2 = Make ("RewardedVideoButton2");
		race.reward = Make ("Reward", false);
		// Popup's first two children, Title and Message, are what Popup(0) and Popup(1) read.
		GameObject popup = Make ("Popup", true, race.reward);
		Label ("Title", popup);
		Label ("Message", popup);
		race.screenFade = Make ("ScreenFade").AddComponent<Image> ();
		// Added to live before Awake and Start, after the load has cleared it, so coroutines that
		// Start begins are resumed by RunFrames.
		live.Add (race);
		race.SendMessage ("Awake");
		race.SendMessage ("Start");
	}

	public static void Command (string line)
	{
		// Runs of spaces give no empty words, so "mission  2 1 7" parses like "mission 2 1 7".
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// Reads the word at index as an int, or throws FormatException if it is absent or not a
		// number; the catch below prints that message.
		int Number (int index) => index < words.Length && int.TryParse (words [index], out int n) ? n : throw new FormatException ("a number is missing");
		try {
			if (words.Length == 0)
				return;
			// For example, "mission 2 1 7" sets bossNumber 2, missionNumber 1 and trackNo 7, while
			// "boss 3" sets only bossMiss and bossNumber and keeps the last mission and track
			// values.
			if (words [0] == "mission" || words [0] == "boss") {
				GameConstantLocal.bossMiss = words [0] == "boss";
				GameConstantLocal.bossNumber = Number (1);
				if (words [0] == "mission") {
					GameConstantLocal.missionNumber = Number (2);
					GameConstantLocal.trackNo = Number (3);
				}
				// The load raises sceneLoaded, which builds a new race screen before this call
				// returns.
				SceneManager.LoadScene (3);
			} else if (words [0] == "type") {
				PlayerPrefs.SetString ("RaceType", words.Length > 1 ? words [1] : "");
			} else if (words [0] != "finish" && !buttons.ContainsKey (words [0])) {
				Console.WriteLine ("unknown command: " + words [0]);
				return;
			} else if (race == null) {
				Console.WriteLine ("no race on screen");
				return;
			} else if (words [0] == "finish") {
				race.CheckResults (true, Number (1));
			} else {
				buttons [words [0]] (race);
			}
			RunFrames ();
		} catch (Exception e) {
			// Exceptions from methods called through SendMessage arrive wrapped by reflection in a
			// TargetInvocationException, so the inner message is shown.
			Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
		}
	}

	// Frames of 0.02 s until no coroutine runs, a few seconds at most.
	public static void RunFrames ()
	{
		// 200 frames of 0.02 s make 4 s of game time at timeScale 1; at timeScale 0 deltaTime is
		// 0, no wait counts down, and all 200 frames run.
		for (int frame = 0; frame < 200; frame++) {
			Time.deltaTime = 0.02f * Time.timeScale;
			// Copied, so a scene load during Update that clears live does not break the loop, and
			// scripts in the copy still get this frame.
			foreach (MonoBehaviour script in live.ToArray ()) {
				script.SendMessage ("Update");
				foreach (var routine in script.coroutines.ToArray ()) {
					// A WaitForSeconds is counted down in place and resumes the routine on the
					// frame it reaches 0 or less, so WaitForSeconds(0.1) resumes on about the
					// fifth frame; any other yield resumes on the next frame.
					if (routine.Current is WaitForSeconds wait && (wait.seconds -= Time.deltaTime) > 0)
						continue;
					if (!routine.MoveNext ())
						script.coroutines.Remove (routine);
				}
			}
			// Checked after each frame, so at least one frame always runs, even with no coroutine.
			if (!live.Any (script => script.coroutines.Count > 0))
				return;
		}
	}

	static void Show ()
	{
		Scene scene = SceneManager.GetActiveScene ();
		// Find sees only an active MenuSound; if there is none it gives null, which reads as music
		// off.
		AudioSource music = GameObject.Find ("MenuSound")?.GetComponent<AudioSource> ();
		Console.WriteLine ("scene " + scene.buildIndex + " " + scene.name + " | music " + (music && music.isPlaying ? "playing" : "off")
			+ " | cash " + PlayerPrefs.GetInt ("CurrentCash") + " gems " + PlayerPrefs.GetInt ("Gems") + " rateUs " + PlayerPrefs.GetInt ("RateUs"));
		if (race == null)
			return;
		Console.WriteLine ("race " + RaceManager.instance._raceState + " | track " + Track () + " | fade " + race.screenFade.color.a.ToString ("0.00")
			+ " | summary cash " + race.finishedFirstCount.text + " gems " + race.gemsEarnedCount.text
			+ " | drift cash " + race.objectiveCompletedCount.text + " gems " + race.gemsEarnedCountDrift.text);
		var shown = new[] { ("next", race.nextButton), ("restart", race.restartButton), ("next-drift", race.nextButtonDrift),
			("restart-drift", race.restartButtonDrift), ("rate-us", race.rateUsScreen), ("reward", race.reward),
			("side-panel", race.sidePositionPannel), ("position", race.positionBg), ("video", race.rewardedVideoButton),
			("remove-ads", race.removeAds) };
		Console.WriteLine ("shown: " + string.Join (", ", shown.Where (s => s.Item2.activeSelf).Select (s => s.Item1)));
		if (race.reward.activeSelf)
			Console.WriteLine ("reward: " + Popup (0) + " / " + Popup (1));
	}

	// The race's track shown, 1-based; 0 when none is.
	public static int Track ()
	{
		Transform tracks = race.tracks.transform;
		// Index of the first active child plus one, with -1 as the default so that no active track
		// gives 0; for example, an active seventh child gives 6 + 1 = 7.
		return Enumerable.Range (0, tracks.childCount).FirstOrDefault (i => tracks.GetChild (i).gameObject.activeSelf, -1) + 1;
	}

	public static string Popup (int index)
	{
		// Child 0 of Reward is Popup; index 0 is its Title and 1 its Message.
		return race.reward.transform.GetChild (0).GetChild (index).GetComponent<Text> ().text;
	}
}

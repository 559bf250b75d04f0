/*
 * Plays whole races through typed commands: Race goes from the menu through the garage with car 0
 * and waits out both loading screens, then each test checks set-up and countdown, position, finish
 * board and prize, pause, replay and next, nitro, reset, control switching or the rate dialog.
 * Results are read back from scene objects, the GameController and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The race's jobs, from the start through the menu and the garage.</summary>
public class RaceTests : Play {

	/// <summary>Into the race with car 0; its first frames have run.</summary>
	static void Race () {
		// Each wait of 2.1 outlasts a loading screen, so the new scene is in place before the next
		// command.
		Do ("Menu.Play", "wait 2.1", "VehicleSelection.G0", "wait 2.1");
	}

	static GameController Controller { get { return Obj ("GameController").GetComponent<GameController> (); } }

	static int ActiveTrack () {
		// Single throws unless exactly one of the five tracks is shown.
		return Enumerable.Range (0, 5).Single (i => Shown ("Track" + i));
	}

	[Fact]
	public void SetUpPutsTheChosenCarAndThreeOpponentsOnATrackAndCountsDown () {
		PlayerPrefs.SetInt ("TotalEarning", 10000);
		// With 10000 to spend, car 1 is picked, bought and picked again, so the race starts with
		// Car1 while Car0 stays hidden.
		Do ("Menu.Play", "wait 2.1", "VehicleSelection.rightButton", "VehicleSelection.G0", "VehicleSelection.BuyYes", "VehicleSelection.G0", "wait 2.1");
		int track = ActiveTrack ();
		Assert.Equal ((track, true), (GameController.levelNumb, Shown ("Map" + track)));
		GameObject car = Obj ("Car1");
		Assert.Equal ((false, true), (Shown ("Car0"), car.activeSelf));
		Assert.Equal (Obj ("Start" + track).transform.GetChild (3).position, car.transform.position);
		Waypoints[] opponents = Enumerable.Range (0, 3).Select (i => Engine.objects.Last (o => o.name == "Opponent" + i).GetComponent<Waypoints> ()).ToArray ();
		// Pairs are sorted, so the check holds whichever opponent drew which speed and wait.
		Assert.Equal (new[] { (16f, 5f), (19f, 4f), (21f, 3f) }, opponents.Select (w => (w.speed, w.stopW8)).OrderBy (p => p));
		Assert.Equal (Obj ("Start" + track).transform.GetChild (0).position, opponents[0].transform.position);

		// The countdown steps once a second from 3 to GO!, and only the fourth second hides it and
		// shows the nitro and reset buttons.
		Assert.Equal ("3", Text ("Countdown"));
		Do ("wait 1");
		Assert.Equal ("2", Text ("Countdown"));
		Do ("wait 1");
		Assert.Equal ("1", Text ("Countdown"));
		Do ("wait 1");
		Assert.Equal ("GO!", Text ("Countdown"));
		Assert.False (Shown ("Nitro"));
		Do ("wait 1");
		Assert.Equal ((false, true, true), (Shown ("Countdown"), Shown ("Nitro"), Shown ("Reset")));
		Assert.True (Obj ("Timer").GetComponent<timer> ().enabled);
		// Once released, opponents drive the shown track with physics on and take race names, and
		// the car becomes Player with its Waypoints enabled.
		Assert.True (opponents.All (w => w.enabled && w.target == Obj ("Track" + track).transform && !w.GetComponent<Rigidbody> ().isKinematic));
		Assert.Equal (new[] { "Louis", "Hardy", "Jason" }, opponents.Select (w => w.name));
		Assert.Equal (("Player", true), (car.name, car.GetComponent<Waypoints> ().enabled));
		Assert.True (Shown ("Steering"));
		Assert.Contains ("analytics: screen Racing", Printed);
	}

	[Fact]
	public void PositionLabelFollowsTheRaceEverySecond () {
		Race ();
		Do ("wait 5");
		Assert.Equal ("1/4", Text ("Position"));
		// After drive 0, all three opponents pass within ten seconds, dropping the player to last.
		Do ("drive 0", "wait 10");
		Assert.Equal ("4/4", Text ("Position"));
	}

	[Fact]
	public void FinishShowsTheBoardPaysThePrizeAndRevealsRowByRow () {
		Race ();
		// The stopped timer keeps the player's final time, which the board copies into the first
		// row.
		Do ("drive 25", "wait 104");
		Assert.False (Obj ("Timer").GetComponent<timer> ().enabled);
		string time = Text ("Timer");
		Assert.Equal (new[] { "Player", Controller.pos[1], Controller.pos[2], Controller.pos[3] }, new[] { "1stName", "2ndName", "3rdName", "4thName" }.Select (Text));
		Assert.Equal (new[] { "Louis", "Hardy", "Jason" }.OrderBy (n => n), Controller.pos.Skip (1).OrderBy (n => n));
		Assert.Equal ((time, "2:25", "2:38", "3:53"), (Text ("1stTime"), Text ("2ndTime"), Text ("3rdTime"), Text ("4thTime")));
		Assert.Equal (new Color32 (255, 142, 0, 255), Obj ("1stName").GetComponent<UnityEngine.UI.Text> ().color);
		Assert.Equal (("$5000", 5000), (Text ("Amount"), PlayerPrefs.GetInt ("TotalEarning")));
		Assert.True (Shown ("Player"));
		Assert.False (Shown ("GameOver"));

		// The board moves on at 3-second steps: first the car, HUD and map camera go and the rows
		// show, then the rate dialog.
		Do ("wait 3");
		Assert.Equal ((false, false, false), (Shown ("Player"), Shown ("HUD"), Shown ("MapCamera")));
		Assert.True (Shown ("1stName"));
		Assert.False (Shown ("RateUs"));
		Do ("wait 3");
		Assert.True (Shown ("RateUs"));

		Do ("UITriger.Menu", "wait 2.1", "Menu.Play", "wait 2.1");
		Assert.Equal ("$5000", Text ("YouHave"));
	}

	[Fact]
	public void GameOverPaysAndHighlightsEachOtherPlaceWithMadeUpTimes () {
		Race ();
		string[][] places = {
			new[] { "2500", "2:10", "3:07", "4:16", "5:42" },
			new[] { "1000", "1:22", "2:36", "3:07", "4:27" },
			new[] { "0", "1:41", "2:06", "2:18", "3:07" },
		};
		string[] others = { "Louis", "Hardy", "Jason" };
		int total = 0;
		for (int place = 1; place <= 3; place++) {
			string[] expected = places[place - 1];
			Application.LoadLevel ("Level1");
			Do ("wait 0.1");
			// Take and Skip put Player at index place, so rounds 1 to 3 make the player 2nd, 3rd
			// and 4th.
			Controller.pos = others.Take (place).Append ("Player").Concat (others.Skip (place)).ToArray ();
			// With the same arguments each round the player's row reads 3:07 wherever it sits, and
			// prizes of 2500, 1000 and 0 give totals 2500, 3500 and 3500.
			Controller.GameOver (3, 7);
			total += int.Parse (expected[0]);
			Assert.Equal (("$" + expected[0], total), (Text ("Amount"), PlayerPrefs.GetInt ("TotalEarning")));
			Assert.Equal (new Color32 (255, 142, 0, 255), Obj (new[] { "1st", "2nd", "3rd", "4th" }[place] + "Name").GetComponent<UnityEngine.UI.Text> ().color);
			Assert.Equal (expected.Skip (1), new[] { "1stTime", "2ndTime", "3rdTime", "4thTime" }.Select (Text));
		}
	}

	[Theory]
	[InlineData ("Menu.HandleOn", "Menu.SoundOff", true, false)]
	[InlineData ("Menu.tiltOn", "Menu.SoundOn", false, true)]
	public void PauseStopsTimeAndSoundAndResumeRestoresThem (string control, string sound, bool steering, bool muted) {
		// The wheel comes back after resume only in the handle case, and the listener stays paused
		// only in the muted case.
		Do (control, sound);
		Race ();
		Do ("wait 5", "UITriger.Pause");
		string time = Text ("Timer");
		Assert.Equal ((0f, true), (Time.timeScale, AudioListener.pause));
		Assert.Equal ((true, true, false, false, false), (Shown ("PauseDialog"), Shown ("InHouseAd"), Shown ("MapCamera"), Shown ("Nitro"), Shown ("Steering")));
		Do ("wait 2");
		Assert.Equal (time, Text ("Timer"));

		Do ("UITriger.Resume", "wait 2");
		Assert.NotEqual (time, Text ("Timer"));
		Assert.Equal ((1f, muted), (Time.timeScale, AudioListener.pause));
		Assert.Equal ((false, false, true, true, steering), (Shown ("PauseDialog"), Shown ("InHouseAd"), Shown ("MapCamera"), Shown ("Nitro"), Shown ("Steering")));
	}

	[Fact]
	public void ReplayKeepsTheTrackNextDrawsAgainMenuReturnsToMain () {
		Race ();
		int track = ActiveTrack ();
		Do ("UITriger.Replay");
		Assert.True (Shown ("Loading"));
		Do ("wait 1.9");
		// The interstitial comes right before Level1 loads again, between 1.9 and 2.1 seconds
		// after Replay.
		Assert.DoesNotContain ("ad: interstitial shown\nscene Level1", Printed);
		Do ("wait 0.2");
		Assert.Contains ("ad: interstitial shown\nscene Level1", Printed);
		Assert.Equal (track, ActiveTrack ());

		// Next may draw the same track again, so it is pressed up to 20 times until another track
		// shows.
		for (int tries = 0; tries < 20 && ActiveTrack () == track; tries++) {
			Do ("UITriger.Next", "wait 2.1");
		}
		Assert.NotEqual (track, ActiveTrack ());

		Do ("UITriger.Pause", "UITriger.Menu");
		Assert.True (Shown ("Loading"));
		Do ("wait 2.1");
		Assert.Equal ("Main", Application.loadedLevelName);
	}

	[Fact]
	public void NitroBoostsUntilReleasedOrEmpty () {
		Race ();
		Do ("wait 4");
		Assert.False (Greyed ("Nitro"));
		Do ("UITriger.PlayAudio");
		Assert.True (new[] { "BoostFlameL", "BoostFlameR" }.All (f => Obj (f).GetComponent<ParticleSystem> ().isPlaying));
		Assert.True (new[] { "boostStart", "boostLoop" }.All (s => Obj (s).GetComponent<AudioSource> ().isPlaying));
		Assert.Equal ((true, 1), (Shown ("BoostOverlay"), PlayerPrefs.GetInt ("boost")));

		Do ("wait 1", "UITriger.StopAudio");
		Assert.Equal (4f, VehicleNitro.nitrous);
		Assert.False (Obj ("BoostFlameL").GetComponent<ParticleSystem> ().isPlaying);
		Assert.Equal ((false, true), (Obj ("boostLoop").GetComponent<AudioSource> ().isPlaying, Obj ("boostEnd").GetComponent<AudioSource> ().isPlaying));
		Assert.Equal ((false, 0), (Shown ("BoostOverlay"), PlayerPrefs.GetInt ("boost")));

		// boostEnd is stopped so that its playing later can only come from the charge running out.
		Obj ("boostEnd").GetComponent<AudioSource> ().Stop ();
		// The 4 units left last four of the five seconds; then boost turns itself off, boostEnd
		// plays and the button greys.
		Do ("UITriger.PlayAudio", "wait 5");
		Assert.Equal ((0f, 0, false), (VehicleNitro.nitrous, PlayerPrefs.GetInt ("boost"), Shown ("BoostOverlay")));
		Assert.True (Obj ("boostEnd").GetComponent<AudioSource> ().isPlaying);
		Assert.True (Greyed ("Nitro"));
	}

	[Fact]
	public void ResetPutsTheCarBackOnItsWheels () {
		Race ();
		Transform car = Obj ("Car0").transform;
		// Reset clears the 20 and 180 tilts but keeps the 90 heading and the position.
		car.rotation = Quaternion.Euler (20, 90, 180);
		Vector3 at = car.position;
		Do ("UITriger.ResetVehicle");
		Assert.Equal (new Vector3 (0, 90, 0), car.rotation.eulerAngles);
		Assert.Equal (at, car.position);
	}

	[Fact]
	public void SwitchControlShowsOrHidesTheWheel () {
		Do ("Menu.tiltOn");
		Race ();
		Assert.False (Shown ("Steering"));
		// SwitchControll reads the saved control each time, so setting the pref directly is
		// enough.
		PlayerPrefs.SetString ("control", "handle");
		Do ("UITriger.SwitchControll");
		Assert.True (Shown ("Steering"));
		PlayerPrefs.SetString ("control", "tilt");
		Do ("UITriger.SwitchControll");
		Assert.False (Shown ("Steering"));
	}

	[Fact]
	public void RateUsYesAndNoCloseTheDialog () {
		Race ();
		// GameOver is turned on as at a race's end, and RateUs is reopened before each answer so
		// that each answer alone must hide it.
		Obj ("GameOver").SetActive (true);
		foreach (string answer in new[] { "UITriger.RateUsYes", "UITriger.RateUsNo" }) {
			Obj ("RateUs").SetActive (true);
			Do (answer);
			Assert.False (Shown ("RateUs"));
		}
	}
}

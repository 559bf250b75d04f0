/*
 * Drives the main menu through typed commands and checks what it saves to PlayerPrefs, which
 * highlight objects it shows, and what it prints for analytics, ads, links and quitting. Each test
 * starts from the fresh game that Play builds, so the first test sees a first start.
 */
using UnityEngine;
using Xunit;

/// <summary>The main menu's jobs, from the start.</summary>
public class MenuTests : Play {

	[Fact]
	public void FirstStartSetsTheDefaultsOnceOnly () {
		// A first start writes handle control, cars 0 and 1 as 1 and 0, and level 1 at price 1000
		// for all four parts of all eight cars.
		Assert.Equal ("handle", PlayerPrefs.GetString ("control"));
		Assert.Equal ((1, 0), (PlayerPrefs.GetInt ("car0"), PlayerPrefs.GetInt ("car1")));
		for (int car = 0; car < 8; car++) {
			foreach (string part in new[] { "Engine", "Speed", "Handle", "Nitro" }) {
				Assert.Equal ((1, 1000), (PlayerPrefs.GetInt ("Lvl" + part + car), PlayerPrefs.GetInt ("price" + part + car)));
			}
		}
		Assert.Equal ((5, 5, 1), (PlayerPrefs.GetInt ("selectedColor"), PlayerPrefs.GetInt ("selectedDisk"), PlayerPrefs.GetInt ("one")));
		Assert.True (Obj ("HandleGlow").activeSelf);
		Assert.False (Obj ("TiltGlow").activeSelf);
		Assert.Contains ("analytics: screen Main Menu", Printed);
		Assert.Contains ("ad: interstitial loaded", Printed);

		// Going to the garage and back with Escape loads Main again; tilt surviving that shows the
		// defaults are not written a second time.
		Do ("Menu.tiltOn", "Menu.Play", "wait 2.1", "key Escape", "wait 2.1");
		Assert.Equal ("Main", Application.loadedLevelName);
		Assert.Equal ("tilt", PlayerPrefs.GetString ("control"));
		Assert.True (Obj ("TiltGlow").activeSelf);
	}

	[Fact]
	public void SettingsDialogOpensAndCloses () {
		Do ("Menu.seetingOpen");
		Assert.True (Shown ("SettingsDialog"));
		Do ("Menu.seetingClose");
		Assert.False (Shown ("SettingsDialog"));
	}

	[Fact]
	public void TiltAndHandleMoveTheHighlightAndSaveControl () {
		Do ("Menu.tiltOn");
		Assert.Equal ((true, false, "tilt"), (Obj ("TiltGlow").activeSelf, Obj ("HandleGlow").activeSelf, PlayerPrefs.GetString ("control")));
		Do ("Menu.HandleOn");
		Assert.Equal ((false, true, "handle"), (Obj ("TiltGlow").activeSelf, Obj ("HandleGlow").activeSelf, PlayerPrefs.GetString ("control")));
	}

	[Fact]
	public void MuteAndUnmuteSaveAudioAndAMutedGameStartsMuted () {
		Do ("Menu.SoundOn");
		Assert.Equal ((1, true, 0f), (PlayerPrefs.GetInt ("audio"), AudioListener.pause, AudioListener.volume));
		Assert.False (Obj ("SoundOn").activeSelf);
		Do ("Menu.SoundOff");
		Assert.Equal ((0, false, 1f), (PlayerPrefs.GetInt ("audio"), AudioListener.pause, AudioListener.volume));
		Assert.True (Obj ("SoundOn").activeSelf);

		Do ("Menu.SoundOn");
		// Pause is cleared before the second start, so a paused listener afterwards can only come
		// from the saved audio value of 1.
		AudioListener.pause = false;
		Program.Start ();
		Assert.True (AudioListener.pause);
		Assert.False (Obj ("SoundOn").activeSelf);
	}

	[Fact]
	public void PlayShowsLoadingThenTheInterstitialAndTheGarage () {
		Do ("Menu.Play");
		Assert.True (Shown ("Loading"));
		Assert.False (Shown ("ZenmerexGames_banner"));
		// The interstitial shows between 1.9 and 2.1 seconds after Play, along with the switch to
		// VehicleSelection.
		Do ("wait 1.9");
		Assert.DoesNotContain ("ad: interstitial shown", Printed);
		Do ("wait 0.2");
		Assert.Contains ("ad: interstitial shown", Printed);
		Assert.Equal ("VehicleSelection", Application.loadedLevelName);
	}

	[Fact]
	public void LinksOpenTheirUrls () {
		Do ("Menu.MoreGames", "Menu.Fb", "Menu.RateUs");
		Assert.Contains ("open URL https://play.google.com/store/apps/developer?id=Sample+Developer\n", Printed);
		Assert.Contains ("open URL https://www.facebook.com/samplegamepage\n", Printed);
		// Splitting gives one more piece than there are matches, so 3 means each button opened
		// exactly one URL.
		Assert.Equal (3, Printed.Split ("open URL").Length - 1);
	}

	[Fact]
	public void BackKeyOpensTheQuitDialogNoClosesItYesQuits () {
		Do ("key Escape");
		Assert.True (Shown ("QuitDialog"));
		Do ("Menu.QuitNo");
		Assert.False (Shown ("QuitDialog"));
		Do ("Menu.QuitYes");
		Assert.Contains ("quit\n", Printed);
		Assert.True (Engine.quit);
	}
}

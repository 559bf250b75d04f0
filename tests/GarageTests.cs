/*
 * Runs the garage scene's VehicleSelection through its public methods, written in the
 * Script.Method form that Program.Command takes, after reaching the garage with Menu.Play and a
 * 2.1 s wait. Tests seed money, levels and the selected car with PlayerPrefs.SetInt, then check
 * labels, shown and greyed objects, PlayerPrefs values and printed lines. The numbers asserted
 * follow from a first upgrade price of $1000 and a second car costing $10000.
 */
using EVP;
using UnityEngine;
using Xunit;

/// <summary>The garage's jobs, from the start through the menu's Play.</summary>
public class GarageTests : Play {

	static void Garage () {
		// 2.1 s runs 68 frames of 1/32 s, 2.125 s in all.
		Do ("Menu.Play", "wait 2.1");
	}

	[Fact]
	public void ShowsTheMoney () {
		PlayerPrefs.SetInt ("TotalEarning", 1234);
		Garage ();
		Assert.Equal ("$1234", Text ("YouHave"));
		Assert.Contains ("analytics: screen Vehicle Selection", Printed);
	}

	[Fact]
	public void RightAndLeftBrowseCarsZeroToTwoGreyingTheArrowsAtTheEnds () {
		Garage ();
		Do ("VehicleSelection.rightButton");
		Assert.Equal ((false, true), (Shown ("Car0"), Shown ("Car1")));
		Assert.False (Greyed ("Left"));
		Do ("VehicleSelection.rightButton", "VehicleSelection.rightButton");
		Assert.Equal ((false, true), (Shown ("Car1"), Shown ("Car2")));
		Assert.True (Greyed ("Right"));
		Do ("VehicleSelection.LeftButton");
		Assert.Equal ((true, false), (Shown ("Car1"), Greyed ("Right")));
		Do ("VehicleSelection.LeftButton", "VehicleSelection.LeftButton");
		Assert.Equal ((true, true), (Shown ("Car0"), Greyed ("Left")));
	}

	[Fact]
	public void UpgradePanelOpensAndClosesHidingTheArrowsWhileOpen () {
		Garage ();
		Do ("VehicleSelection.Upgrade");
		Assert.True (Shown ("UpgradePanel"));
		Assert.True (Obj ("UpgradePanel").GetComponent<Animation> ().IsPlaying ("specs"));
		Assert.Equal ((false, false), (Shown ("Left"), Shown ("Right")));
		Do ("VehicleSelection.Upgrade");
		Assert.True (Obj ("UpgradePanel").GetComponent<Animation> ().IsPlaying ("specsBack"));
		Assert.Equal ((true, true), (Shown ("Left"), Shown ("Right")));
	}

	[Fact]
	public void BuyingALockedCar () {
		Garage ();
		// With no TotalEarning set in this test, G0 on car 1 opens NoMoneyDialog, not BuyDialog,
		// and greys Go until BuyNo.
		Do ("VehicleSelection.rightButton", "VehicleSelection.G0");
		Assert.Equal ((true, false), (Shown ("NoMoneyDialog"), Shown ("BuyDialog")));
		Assert.True (Greyed ("Go"));
		Do ("VehicleSelection.BuyNo");
		Assert.Equal ((false, false), (Shown ("NoMoneyDialog"), Greyed ("Go")));

		PlayerPrefs.SetInt ("TotalEarning", 12000);
		Do ("VehicleSelection.BuyDailog");
		Assert.True (Shown ("BuyDialog"));
		Do ("VehicleSelection.BuyNo");
		Assert.False (Shown ("BuyDialog"));
		Do ("VehicleSelection.G0", "VehicleSelection.BuyYes");
		// 12000 with 2000 left is a price of 10000 for car 1, which is then saved as owned with
		// car1 = 1.
		Assert.Equal ((2000, 1), (PlayerPrefs.GetInt ("TotalEarning"), PlayerPrefs.GetInt ("car1")));
		Assert.Equal (("Owned", "$2000"), (Text ("Price"), Text ("YouHave")));
		Assert.False (Shown ("BuyDialog"));
	}

	[Fact]
	public void UpgradesOfAnOwnedCarRaiseLevelPriceAndTheCar () {
		PlayerPrefs.SetInt ("TotalEarning", 10000);
		Garage ();
		GameObject car = Obj ("Car0");
		Do ("VehicleSelection.EngineUpgrade");
		// One engine step costs 1000 of 10000 and raises the next price to 2000.
		Assert.Equal ((9000, 2, 2000), (PlayerPrefs.GetInt ("TotalEarning"), PlayerPrefs.GetInt ("LvlEngine0"), PlayerPrefs.GetInt ("priceEngine0")));
		Assert.Equal (("Lvl 2", "$2000", "$9000"), (Text ("EngineLevel"), Text ("EnginePrice"), Text ("YouHave")));
		Assert.Equal (500f, car.GetComponent<VehicleController> ().maxDriveForce);
		Assert.Contains ("sound upgrade", Printed);

		float velocity = car.GetComponent<VehicleNitro> ().maxVelocity;
		Do ("VehicleSelection.NitroUpgrade", "VehicleSelection.HandlingUpgrade");
		Assert.Equal (velocity + 1, car.GetComponent<VehicleNitro> ().maxVelocity);
		Assert.Equal (("Lvl 2", "Lvl 2", "$2000"), (Text ("NitroLevel"), Text ("HandlingLevel"), Text ("HandlingPrice")));

		PlayerPrefs.SetInt ("LvlSpeed0", 9);
		Do ("VehicleSelection.SpeedUpgrade");
		Assert.Equal (("Lvl 10", "Max"), (Text ("SpeedLevel"), Text ("SpeedPrice")));
		Assert.Equal (1f, car.GetComponent<VehicleController> ().maxSpeedForward);
		// 10000 less four steps of 1000 each (engine, nitro, handling, speed) is 6000; level 10 is
		// the top, so its price reads Max.
		Assert.Equal (6000, PlayerPrefs.GetInt ("TotalEarning"));
	}

	[Fact]
	public void UpgradesPlayOnlyTheErrorSoundWhenUnownedAtTenOrShortOfMoney () {
		PlayerPrefs.SetInt ("TotalEarning", 500);
		PlayerPrefs.SetInt ("LvlNitro0", 10);
		Garage ();
		Do ("VehicleSelection.EngineUpgrade", "VehicleSelection.NitroUpgrade", "VehicleSelection.rightButton");
		PlayerPrefs.SetInt ("TotalEarning", 5000);
		Do ("VehicleSelection.HandlingUpgrade");
		// Three errors: engine short of money at 500, nitro already at 10, and handling on car 1,
		// not owned, even with 5000.
		Assert.Equal (3, Printed.Split ("sound error").Length - 1);
		Assert.DoesNotContain ("sound upgrade", Printed);
		Assert.Equal ((5000, 1, 1, 10), (PlayerPrefs.GetInt ("TotalEarning"), PlayerPrefs.GetInt ("LvlEngine0"), PlayerPrefs.GetInt ("LvlHandle1"), PlayerPrefs.GetInt ("LvlNitro0")));
	}

	[Fact]
	public void GoWithAnOwnedCarSavesItAndLoadsTheRace () {
		PlayerPrefs.SetInt ("selectedcar", 2);
		PlayerPrefs.SetInt ("Vehicle", 2);
		Garage ();
		Do ("VehicleSelection.G0");
		// Go on owned car 0 overwrites the seeded 2 in both keys.
		Assert.Equal ((0, 0), (PlayerPrefs.GetInt ("selectedcar"), PlayerPrefs.GetInt ("Vehicle")));
		Assert.True (Shown ("Loading"));
		Do ("wait 2.1");
		Assert.Equal ("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyShowsLoadingAndReturnsToMainAfterTwoSeconds () {
		Garage ();
		Do ("key Escape");
		Assert.True (Shown ("Loading"));
		// wait 1.9 runs 61 frames of 1/32 s, 1.906 s, so the two-second load has not come; wait
		// 0.2 adds 7 more, passing it.
		Do ("wait 1.9");
		Assert.Equal ("VehicleSelection", Application.loadedLevelName);
		Do ("wait 0.2");
		Assert.Equal ("Main", Application.loadedLevelName);
	}
}

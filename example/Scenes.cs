/*
 * Builds each scene in code when Engine.Load asks for it by name: Lay picks the builder, and the
 * builders make GameObjects with small helpers, hand them to the public fields of Menu,
 * VehicleSelection, GameController and UITriger, and set their starting values. Objects made
 * inactive stay out of Find, frames and clicks until a script shows them. Children are numbered in
 * the order they are added, which the canvas and board counts below depend on.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, laid out as their scene files would hold them: the objects, children and scripts,
/// with their inspector values, that the scripts look up or use.
/// </summary>
public static class Scenes {

	/// <summary>The speed at which the player's car is driven round the track until `drive` sets another.</summary>
	public const float driveSpeed = 20;

	/// <summary>
	/// An unknown name prints a line and builds nothing, so the scene Engine.Load has just emptied
	/// stays empty.
	/// </summary>
	public static void Lay (string scene) {
		switch (scene) {
		case "Main": MainScene (); break;
		case "VehicleSelection": GarageScene (); break;
		case "Level1": RaceScene (); break;
		default: Engine.Print ("no scene " + scene); break;
		}
	}

	/// <summary>
	/// Each object starts at world origin; SetParent keeps the world position, so positions set
	/// afterwards, as in Point, are world positions.
	/// </summary>
	static GameObject Add (string name, Transform parent = null, bool active = true) {
		GameObject o = new GameObject (name);
		o.transform.SetParent (parent);
		// An inactive object stays in the scene list, but Find, Frame, Click and Show pass it and
		// its children by.
		o.SetActive (active);
		return o;
	}

	static Text Label (string name, Transform parent, string text, bool active = true) {
		Text label = Add (name, parent, active).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static Button Press (string name, Transform parent, bool active = true) {
		return Add (name, parent, active).AddComponent<Button> ();
	}

	static void Point (Transform parent, float x, float z) {
		// Named by the child count before the add (Point0, Point1 and so on), so the call order is
		// the waypoint order.
		Add ("Point" + parent.childCount, parent).transform.position = new Vector3 (x, 0, z);
	}

	static void MainScene () {
		Menu menu = Add ("Menu").AddComponent<Menu> ();
		Transform m = menu.transform;
		// TiltGlow, HandleGlow and both sound buttons hang under the hidden SettingsDialog, so
		// they stay unseen until it is shown.
		menu.seetingDailog = Add ("SettingsDialog", m, false).transform;
		menu.tiltGlow = Add ("TiltGlow", menu.seetingDailog, false).transform;
		menu.handleGlow = Add ("HandleGlow", menu.seetingDailog, false).transform;
		menu.soundOn = Press ("SoundOn", menu.seetingDailog).transform;
		Press ("SoundOff", menu.seetingDailog);
		menu.loading = Add ("Loading", m, false).transform;
		menu.quit = Add ("QuitDialog", m, false).transform;
		Add ("ZenmerexGames_banner");
	}

	static void GarageScene () {
		VehicleSelection garage = Add ("VehicleSelection").AddComponent<VehicleSelection> ();
		Transform g = garage.transform;
		garage.gameObject.AddComponent<AudioSource> ();
		garage.upgrade = new AudioClip { name = "upgrade" };
		garage.error = new AudioClip { name = "error" };
		garage.youHave = Label ("YouHave", g, "");
		garage.price = Label ("Price", g, "");
		garage.left = Press ("Left", g).transform;
		garage.left.GetComponent<Button> ().interactable = false;
		garage.right = Press ("Right", g).transform;
		// Both fields get the same Cars transform.
		garage.cars = garage.Upgradecars = Add ("Cars", g).transform;
		for (int i = 0; i < 3; i++) {
			// Only Car0 starts shown, which is why Left is made greyed above.
			GameObject car = Add ("Car" + i, garage.cars, i == 0);
			car.AddComponent<VehicleController> ();
			car.AddComponent<VehicleNitro> ();
		}
		garage.upgradePanal = Add ("UpgradePanel", g, false).transform;
		garage.upgradePanal.gameObject.AddComponent<Animation> ();
		Transform specs = Add ("Specs", garage.upgradePanal).transform;
		// Labels are named spec plus Level or Price, such as EngineLevel "Lvl 1" and EnginePrice
		// "$1000", the names the garage tests read.
		foreach (string spec in new[] { "Engine", "Nitro", "Handling", "Speed" }) {
			Transform row = Add (spec, specs).transform;
			Label (spec + "Level", row, "Lvl 1");
			Label (spec + "Price", row, "$1000");
		}
		garage.buyDailog = Add ("BuyDialog", g, false).transform;
		garage.noMoneyDailog = Add ("NoMoneyDialog", g, false).transform;
		garage.buyDisable = new[] { Press ("Go", g).transform, Press ("Upgrade", g).transform };
		garage.lockImage = Add ("Lock", g).transform;
		garage.loading = Add ("Loading", g, false).transform;
		Add ("ZenmerexGames_banner");
	}

	static void RaceScene () {
		GameController race = Add ("GameController").AddComponent<GameController> ();
		Transform holder = Add ("Vehicals").transform;
		holder.gameObject.tag = "Vehicals";
		for (int i = 0; i < 3; i++) {
			GameObject car = Add ("Car" + i, holder, i == 0);
			// Every car is tagged Player, but FindGameObjectWithTag returns only active objects,
			// so Car0, the only active one, is what drive and timer find.
			car.tag = "Player";
			Waypoints drive = car.AddComponent<Waypoints> ();
			// Left disabled, so no car moves until a script enables it; its target is not set
			// here.
			drive.enabled = false;
			drive.speed = driveSpeed;
			car.AddComponent<Rigidbody> ().isKinematic = true;
			car.AddComponent<VehicleNitro> ();
			car.AddComponent<VehicleController> ();
			car.AddComponent<VehicleStandardInput> ();
			Add ("BoostFlameL", car.transform).AddComponent<ParticleSystem> ();
			Add ("BoostFlameR", car.transform).AddComponent<ParticleSystem> ();
		}
		race.enemyVehical = new Transform[3];
		for (int i = 0; i < 3; i++) {
			GameObject enemy = Add ("Opponent" + i, null, false);
			enemy.AddComponent<Waypoints> ().enabled = false;
			enemy.AddComponent<Rigidbody> ().isKinematic = true;
			race.enemyVehical[i] = enemy.transform;
		}
		// Five rectangular tracks of 1250 round, driven from the end of the start straight; the
		// last waypoint is the start line, just behind the grid.
		race.track = Add ("Tracks").transform;
		race.startPos = Add ("StartPos").transform;
		foreach (int width in new[] { 325, 375, 275, 425, 300 }) {
			Transform track = Add ("Track" + race.track.childCount, race.track, false).transform;
			// For width 325 the points are (325,0), (325,300), (0,300), (0,0): sides of 325 and
			// 300, 2 × 625 = 1250 round, as for every width.
			Point (track, width, 0);
			Point (track, width, 625 - width);
			Point (track, 0, 625 - width);
			Point (track, 0, 0);
			// Start i is laid beside Track i, so both indices name the same width; its four grid
			// points sit at x 40 and 25, z ±3.
			Transform grid = Add ("Start" + race.startPos.childCount, race.startPos).transform;
			Point (grid, 40, 3);
			Point (grid, 40, -3);
			Point (grid, 25, 3);
			Point (grid, 25, -3);
		}
		GameObject mapCamera = Add ("MapCamera");
		foreach (string sound in new[] { "boostStart", "boostLoop", "boostEnd" }) {
			Add (sound).AddComponent<AudioSource> ();
		}

		// The canvas: w8 hides its child 11, the HUD.
		GameObject canvas = Add ("Canvas");
		Transform c = canvas.transform;
		UITriger ui = canvas.AddComponent<UITriger> ();
		race.raceText = Label ("Countdown", c, "");
		race.timestart = Add ("Timer", c).transform;
		race.timestart.gameObject.AddComponent<Text> ();
		race.timestart.gameObject.AddComponent<timer> ().enabled = false;
		// One Nitro button is shared by GameController and UITriger; GameOver below is shared the
		// same way.
		race.nitro = ui.nitro = Press ("Nitro", c, false);
		race.reset = Press ("Reset", c, false);
		GameObject steering = Add ("Steering", c);
		ui.pauseDailog = Add ("PauseDialog", c, false).transform;
		ui.loading = Add ("Loading", c, false).transform;
		ui.inhouse = Add ("InHouseAd", c, false);
		race.gameOver = ui.gameOverDailog = Add ("GameOver", c, false).transform;
		race.posText = Label ("Position", c, "");
		race.map = Add ("Maps", c).transform;
		for (int i = 0; i < 5; i++) {
			Add ("Map" + i, race.map, false);
		}
		// Children of Canvas so far: Countdown 0, Timer 1, Nitro 2, Reset 3, Steering 4,
		// PauseDialog 5, Loading 6, InHouseAd 7, GameOver 8, Position 9, Maps 10, so HUD is 11.
		ui.canva = Add ("HUD", c).transform;
		Label ("Speed", ui.canva, "");
		Add ("BoostOverlay", ui.canva, false);
		ui.disableOne = new[] { race.posText.transform, race.nitro.transform, race.reset.transform, steering.transform };
		ui.mapCamera = mapCamera;

		// The board, in threes: rank, name and time for each place, then its buttons, the
		// prize (child 15) and the rate-us dialog.
		Transform board = race.gameOver;
		foreach (string place in new[] { "1st", "2nd", "3rd", "4th" }) {
			// Twelve labels fill children 0 to 11 of the board; then come Replay 12, Next 13, Menu
			// 14, Earnings 15 with its Amount, Title 16 and RateUs 17.
			Label (place, board, place, false);
			Label (place + "Name", board, "", false);
			Label (place + "Time", board, "", false);
		}
		Press ("Replay", board, false);
		Press ("Next", board, false);
		Press ("Menu", board, false);
		Label ("Amount", Add ("Earnings", board, false).transform, "");
		Label ("Title", board, "Race over", false);
		ui.rateUs = Add ("RateUs", board, false).transform;
	}
}

/*
 * Sets up the main menu: on start it writes first-run defaults to PlayerPrefs, then applies the
 * saved mute and control choices to the audio listener and the glow highlights. Public handlers
 * are called by the menu buttons. The "control" string key holds the control choice, and the
 * "audio" int key holds the mute state, where 1 means muted. Play shows a loading panel and starts
 * a coroutine that waits, shows an interstitial ad and loads the vehicle selection scene.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {

	public Transform seetingDailog ;
	/// <summary>
	/// Start, tiltOn and HandleOn each switch on exactly one of these two glows, matching the saved
	/// control.
	/// </summary>
	public Transform tiltGlow ;
	public Transform handleGlow ;
	public Transform loading ;
	public Transform quit ;
	/// <summary>
	/// Shown while sound is enabled and hidden whenever the "audio" key is 1.
	/// </summary>
	public Transform soundOn ;

	void Awake () {
		// Awake runs before Start, so the interstitial load is requested before any button can
		// trigger Play.
		AdmobAd.Instance().LoadInterstitialAd(true);
	}
	// Use this for initialization
	void Start () {
		GoogleAnalytics.instance.LogScreen ("Main Menu");
		Screen.sleepTimeout = SleepTimeout.NeverSleep ;
		// GetInt returns 0 for a missing key, so this block runs on first launch and again only if
		// "one" is deleted. It sets "one" to 1 as its last step.
		if (PlayerPrefs.GetInt ("one") == 0) {
			PlayerPrefs.SetString("control", "handle");
			// "car0" is the only car key written. Indices 0 through 7 each get upgrade level 1 and
			// price 1000 for engine, speed, handle and nitro.
			PlayerPrefs.SetInt ("car0", 1) ;
			PlayerPrefs.SetInt ("LvlEngine0", 1) ;
			PlayerPrefs.SetInt ("priceEngine0", 1000) ;
			PlayerPrefs.SetInt ("LvlSpeed0", 1) ;
			PlayerPrefs.SetInt ("priceSpeed0", 1000) ;
			PlayerPrefs.SetInt ("LvlHandle0", 1) ;
			PlayerPrefs.SetInt ("priceHandle0", 1000) ;
			PlayerPrefs.SetInt ("LvlNitro0", 1) ;
			PlayerPrefs.SetInt ("priceNitro0", 1000) ;
			
			PlayerPrefs.SetInt ("LvlEngine1", 1) ;
			PlayerPrefs.SetInt ("priceEngine1", 1000) ;
			PlayerPrefs.SetInt ("LvlSpeed1", 1) ;
			PlayerPrefs.SetInt ("priceSpeed1", 1000) ;
			PlayerPrefs.SetInt ("LvlHandle1", 1) ;
			PlayerPrefs.SetInt ("priceHandle1", 1000) ;
			PlayerPrefs.SetInt ("LvlNitro1", 1) ;
			PlayerPrefs.SetInt ("priceNitro1", 1000) ;
			
			PlayerPrefs.SetInt ("LvlEngine2", 1) ;
			PlayerPrefs.SetInt ("priceEngine2", 1000) ;
			PlayerPrefs.SetInt ("LvlSpeed2", 1) ;
			PlayerPrefs.SetInt ("priceSpeed2", 1000) ;
			PlayerPrefs.SetInt ("LvlHandle2", 1) ;
			PlayerPrefs.SetInt ("priceHandle2", 1000) ;
			PlayerPrefs.SetInt ("LvlNitro2", 1) ;
			PlayerPrefs.SetInt ("priceNitro2", 1000) ;
			
			PlayerPrefs.SetInt ("LvlEngine3", 1) ;
			PlayerPrefs.SetInt ("priceEngine3", 1000) ;
			PlayerPrefs.SetInt ("LvlSpeed3", 1) ;
			PlayerPrefs.SetInt ("priceSpeed3", 1000) ;
			PlayerPrefs.SetInt ("LvlHandle3", 1) ;
			PlayerPrefs.SetInt ("priceHandle3", 1000) ;
			PlayerPrefs.SetInt ("LvlNitro3", 1) ;
			PlayerPrefs.SetInt ("priceNitro3", 1000) ;
			
			PlayerPrefs.SetInt ("LvlEngine4", 1) ;
			PlayerPrefs.SetInt ("priceEngine4", 1000) ;
			PlayerPrefs.SetInt ("LvlSpeed4", 1) ;
			PlayerPrefs.SetInt ("priceSpeed4", 1000) ;
			PlayerPrefs.SetInt ("LvlHandle4", 1) ;
			PlayerPrefs.SetInt ("priceHandle4", 1000) ;
			PlayerPrefs.SetInt ("LvlNitro4", 1) ;
			PlayerPrefs.SetInt ("priceNitro4", 1000) ;
			
			PlayerPrefs.SetInt ("LvlEngine5", 1) ;
			PlayerPrefs.SetInt ("priceEngine5", 1000) ;
			PlayerPrefs.SetInt ("LvlSpeed5", 1) ;
			PlayerPrefs.SetInt ("priceSpeed5", 1000) ;
			PlayerPrefs.SetInt ("LvlHandle5", 1) ;
			PlayerPrefs.SetInt ("priceHandle5", 1000) ;
			PlayerPrefs.SetInt ("LvlNitro5", 1) ;
			PlayerPrefs.SetInt ("priceNitro5", 1000) ;
			
			PlayerPrefs.SetInt ("LvlEngine6", 1) ;
			PlayerPrefs.SetInt ("priceEngine6", 1000) ;
			PlayerPrefs.SetInt ("LvlSpeed6", 1) ;
			PlayerPrefs.SetInt ("priceSpeed6", 1000) ;
			PlayerPrefs.SetInt ("LvlHandle6", 1) ;
			PlayerPrefs.SetInt ("priceHandle6", 1000) ;
			PlayerPrefs.SetInt ("LvlNitro6", 1) ;
			PlayerPrefs.SetInt ("priceNitro6", 1000) ;
			
			PlayerPrefs.SetInt ("LvlEngine7", 1) ;
			PlayerPrefs.SetInt ("priceEngine7", 1000) ;
			PlayerPrefs.SetInt ("LvlSpeed7", 1) ;
			PlayerPrefs.SetInt ("priceSpeed7", 1000) ;
			PlayerPrefs.SetInt ("LvlHandle7", 1) ;
			PlayerPrefs.SetInt ("priceHandle7", 1000) ;
			PlayerPrefs.SetInt ("LvlNitro7", 1) ;
			PlayerPrefs.SetInt ("priceNitro7", 1000) ;
			
			PlayerPrefs.SetInt ("selectedColor", 5) ;
			PlayerPrefs.SetInt ("selectedDisk", 5) ;
			PlayerPrefs.SetInt ("one", 1) ;
		}
		
		// Reapplies a saved mute the same way SoundOn does, by pausing the listener and zeroing
		// its volume.
		if (PlayerPrefs.GetInt ("audio") == 1) 
		{
			AudioListener.pause = true;
			AudioListener.volume = 0 ;
			soundOn.gameObject.SetActive(false) ;
		}

		// Any stored value other than "handle" highlights tilt.
		if (PlayerPrefs.GetString ("control") == "handle") {
			handleGlow.gameObject.SetActive (true) ;
		}
		else {
			tiltGlow.gameObject.SetActive (true) ;
		}

	}
	
	// Update is called once per frame
	void Update () {
		// GetKey is true on every frame the key is held, so this only keeps the panel active.
		// QuitNo hides it.
		if (Input.GetKey (KeyCode.Escape)) {
			quit.gameObject.SetActive(true) ;
		}
	}

	public void seetingOpen() {
		seetingDailog.gameObject.SetActive (true) ;
	}

	public void seetingClose () {
		seetingDailog.gameObject.SetActive (false) ;
	}

	public void tiltOn () {
		handleGlow.gameObject.SetActive (false) ;
		tiltGlow.gameObject.SetActive (true) ;
		PlayerPrefs.SetString ("control", "tilt");
	}

	public void HandleOn() {
		tiltGlow.gameObject.SetActive (false) ;
		handleGlow.gameObject.SetActive (true) ;
		PlayerPrefs.SetString ("control", "handle");
	}

	public void Play(){
		loading.gameObject.SetActive (true) ;
		// GameObject.Find returns null when no active object has this name, and the SetActive call
		// would then throw. The banner must be active when Play is called.
		GameObject.Find ("ZenmerexGames_banner").SetActive(false) ;
		StartCoroutine(LoadLevel());
	}

	public void MoreGames () {
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Developer");
	}

	public void SoundOn () {
		// The guard makes repeated presses do nothing. This handler is the one that sets "audio"
		// to 1 and mutes.
		if (PlayerPrefs.GetInt ("audio") == 0) {
			PlayerPrefs.SetInt ("audio", 1) ;
			AudioListener.pause = true;
			AudioListener.volume = 0 ;
			soundOn.gameObject.SetActive(false) ;
		}
	}

	public void SoundOff () {
		// Reverses SoundOn: it clears the flag, unpauses the listener, restores full volume and
		// shows the sound object.
		if (PlayerPrefs.GetInt ("audio") == 1) {
			PlayerPrefs.SetInt ("audio", 0) ;
			AudioListener.pause = false;
			AudioListener.volume = 1 ;
			soundOn.gameObject.SetActive(true) ;
		}
	}

	public void Fb () {
		Application.OpenURL ("https://www.facebook.com/samplegamepage");
	}

	public void RateUs () {
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Developer");
	}

	public void QuitYes () {
		Application.Quit() ;
	}

	public void QuitNo () {
		quit.gameObject.SetActive (false) ;
	}
	IEnumerator LoadLevel () {
		// The two-second delay keeps the loading panel on screen before the ad and the scene
		// change.
		yield return new WaitForSeconds(2.0f) ;
		AdmobAd.Instance().ShowInterstitialAd();
		Application.LoadLevel ("VehicleSelection");
		AdsHandler.Instance.LoadAd();
	}
}

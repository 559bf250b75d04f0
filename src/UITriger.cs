/*
 * Runs the in-race HUD. Start finds the boost sounds, flame particles and steering wheel by scene
 * name, and Update enables the nitro button only while VehicleNitro.nitrous is above zero. Pause
 * freezes time and audio and hides the disableOne objects, and Resume restores them. Replay, Next
 * and Menu reset the time scale, store Time.time under "totalTime", show the loading panel, set
 * GameController.restartFlag and start a two-second coroutine that unpauses audio and loads a
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EVP;

public class UITriger : MonoBehaviour
{
	/// <summary>
	/// Resume treats index 3 as the steering control, which it shows only when "control" is
	/// "handle".
	/// </summary>
	public Transform[] disableOne;
	public Transform pauseDailog;
	public GameObject mapCamera;
	public Transform gameOverDailog;
	public Transform loading;
	public Transform rateUs;
	public Transform player;
	public Transform canva;
	public bool flag;
	AudioSource boostStart, boostLoop, boostEnd;
	private static bool addFlag = true;
	ParticleSystem flameL, flameR;
	GameObject steer;
	bool flag1=true;
	public Button nitro;
	/// <summary>
	/// Set while nitro is above zero. It lets Update call StopAudio once when nitro runs out, and
	/// it gates StopAudio itself.
	/// </summary>
	bool stopBoostOnce;
	Transform car;
	public GameObject inhouse;
	void Awake()
	{
		// Loading here means waitt can show the interstitial later.
		AdmobAd.Instance().LoadInterstitialAd(true);
	}

	public void Start()
	{
		GoogleAnalytics.instance.LogScreen ("Racing");
		PlayerPrefs.SetString ("gameover","Reset");
		PlayerPrefs.SetInt ("boost",0);
		boostLoop= GameObject.Find ("boostLoop").GetComponent<AudioSource>();
		boostStart= GameObject.Find ("boostStart").GetComponent<AudioSource>();
		boostEnd= GameObject.Find ("boostEnd").GetComponent<AudioSource>();
		flameL= GameObject.Find ("BoostFlameL").GetComponent<ParticleSystem>();
		flameR= GameObject.Find ("BoostFlameR").GetComponent<ParticleSystem>();
		steer = GameObject.Find ("Steering");
		// Start must run before ResetVehicle, which needs this reference.
		car = GameObject.FindGameObjectWithTag ("Player").transform;
		if (PlayerPrefs.GetString ("control") == "handle") {
			steer.SetActive (true);
		} else {
			steer.SetActive (false);
		}
	}

	public void ResetVehicle()
	{
		car.GetComponent<VehicleStandardInput> ().RCar ();
	}

	public void Update()
	{
		// For example, if nitrous drops from 5 to 0, the first frame at 0 still has stopBoostOnce
		// true, so StopAudio runs; the flag is then cleared and later frames skip it.
		if (VehicleNitro.nitrous > 0) {
			nitro.interactable=true;
			stopBoostOnce=true;
		}else{
			if(stopBoostOnce){
				StopAudio();
				stopBoostOnce=false;
			}
			nitro.interactable=false;
		}
	}

	public void Pause()
	{
		inhouse.SetActive (true);
		Time.timeScale=0;
		for (int i=0; i<disableOne.Length; i++) {
			disableOne[i].gameObject.SetActive(false);
		}
		pauseDailog.gameObject.SetActive (true);
		AudioListener.pause=true;
		mapCamera.SetActive (false);
		if (addFlag) {
			addFlag=false;
		} else
			addFlag=true;
	}

	public void PlayAudio()
	{
		if (VehicleNitro.nitrous > 0) {
			PlayerPrefs.SetInt("boost",1);
			// Child 1 of canva is the boost overlay. StopAudio hides the same child.
			canva.GetChild(1).gameObject.SetActive(true);
			flameL.Play(true);
			flameR.Play(true);
			boostStart.Play ();
			boostLoop.Play ();
		}
	}

	public void StopAudio()
	{
		// Without this check, boostEnd could play with no boost running.
		if (stopBoostOnce) {
			canva.GetChild(1).gameObject.SetActive(false);
			flameL.Stop(true);
			flameR.Stop(true);
			PlayerPrefs.SetInt("boost",0);
			boostLoop.Stop ();
			boostEnd.Play ();
		}
	}

	public void SwitchControll()
	{
		if (PlayerPrefs.GetString ("control") == "handle") {
			steer.SetActive(true);
		}
		else
			steer.SetActive(false);
	}

	public void Replay()
	{
		inhouse.SetActive(false);
		Time.timeScale = 1;
		for (int i=0; i<disableOne.Length; i++) {
			disableOne[i].gameObject.SetActive(false);
		}
		// Seconds since the app started, truncated to an int.
		PlayerPrefs.SetInt("totalTime",(int)(Time.time));
		loading.gameObject.SetActive(true);
		GameController.restartFlag = true;
		StartCoroutine(waitt());
	}

	public void Resume()
	{
		inhouse.SetActive(false);
		Time.timeScale=1;
		for (int i=0; i<disableOne.Length; i++) {
			// When "control" is not "handle", index 3 stays hidden, matching Start and
			// SwitchControll.
			if(PlayerPrefs.GetString("control")!="handle" && i==3) 
				continue;
			disableOne[i].gameObject.SetActive(true);
		}
		pauseDailog.gameObject.SetActive(false);
		mapCamera.SetActive (true);
		// When "audio" is 1, the listener stays paused.
		if(PlayerPrefs.GetInt("audio")!=1){
			AudioListener.pause=false;
		}
	}

	public void RateUsYes()
	{
		rateUs.gameObject.SetActive (false);
	}

	public void RateUsNo()
	{
		rateUs.gameObject.SetActive (false);
	}

	public void Menu()
	{
		inhouse.SetActive (false);
		Time.timeScale=1;
		PlayerPrefs.SetInt("totalTime",(int)(Time.time));

		loading.gameObject.SetActive(true);
		GameController.restartFlag = false;
		StartCoroutine ("wait");
	}

	public void Next()
	{
		inhouse.SetActive(false);
		Time.timeScale = 1;
		for (int i=0; i<disableOne.Length; i++) {
			disableOne[i].gameObject.SetActive(false);
		}
		PlayerPrefs.SetInt("totalTime",(int)(Time.time));
		loading.gameObject.SetActive(true);
		GameController.restartFlag = false;
		StartCoroutine(waitt());
	}

	IEnumerator wait()
	{
		// WaitForSeconds uses scaled time, so callers set Time.timeScale to 1 first; at 0 this
		// would never resume.
		yield return new WaitForSeconds(2);
		AudioListener.pause=false;
		Application.LoadLevel("Main");
	}

	IEnumerator waitt()
	{
		yield return new WaitForSeconds(2);
		AudioListener.pause=false;
		// The interstitial is shown just before the current scene is reloaded.
		AdmobAd.Instance().ShowInterstitialAd();
		Application.LoadLevel(Application.loadedLevelName);	
		AdsHandler.Instance.LoadAd ();
	}

	IEnumerator waittt()
	{
		AudioListener.pause=false;
		yield return new WaitForSeconds(2);
		AdmobAd.Instance().ShowInterstitialAd();
		Application.LoadLevel("LevelSelection");
		AdsHandler.Instance.LoadAd ();
	}		
}

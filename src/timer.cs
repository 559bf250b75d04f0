using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Counts the race time in scaled seconds and shows it in the Text on its own object. When the
/// player's car has completed the laps, it ends the race with GameController.GameOver, once.
/// </summary>
public class timer : MonoBehaviour {

	public int laps = 2;
	private float raceTime;
	private Waypoints player;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Waypoints> ();
	}

	void Update () {
		raceTime += Time.deltaTime;
		int min = (int)raceTime / 60;
		int sec = (int)raceTime % 60;
		GetComponent<Text> ().text = min.ToString () + ":" + sec.ToString ("00");
		if (player.lapcoverd >= laps) {
			enabled = false;
			FindObjectOfType<GameController> ().GameOver (min, sec);
		}
	}
}

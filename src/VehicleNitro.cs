using UnityEngine;
using System.Collections;

/// <summary>
/// The car's nitro tank, full when the car's scene starts. While PlayerPrefs "boost" is 1 the
/// tank drains with time and the car is pushed up to maxVelocity along its forward direction.
/// </summary>
public class VehicleNitro : MonoBehaviour {

	public static float nitrous;
	public float maxVelocity = 30;
	/// <summary>Seconds of boost in a full tank.</summary>
	const float tank = 5f;

	void Start () {
		nitrous = tank;
	}

	void Update () {
		if (PlayerPrefs.GetInt ("boost") == 1 && nitrous > 0) {
			nitrous -= Time.deltaTime;
			if (nitrous < 0) {
				nitrous = 0;
			}
			GetComponent<Rigidbody> ().velocity = transform.forward * maxVelocity;
		}
	}
}

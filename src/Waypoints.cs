using UnityEngine;
using System.Collections;

/// <summary>
/// Drives a car round a track: target's children are the waypoints, in order, a closed loop.
/// A car with speed 0 is not moved, but its progress is tracked all the same while it is driven.
/// </summary>
public class Waypoints : MonoBehaviour {

	public float speed;
	public float stopW8;
	public Transform target;
	public int lapcoverd;
	public int waypoint;
	/// <summary>A car this close to its next waypoint has reached it.</summary>
	const float reach = 1f;
	private float waited;

	void Update () {
		if (waited < stopW8) {
			waited += Time.deltaTime;
			return;
		}
		transform.position = Vector3.MoveTowards (transform.position, target.GetChild (waypoint).position, speed * Time.deltaTime);
		if (DistanceFromNextWayPoint () < reach) {
			waypoint = (waypoint + 1) % target.childCount;
			// Back round to waypoint 0 after the last one: a lap.
			if (waypoint == 0) {
				lapcoverd++;
			}
		}
	}

	public float DistanceFromNextWayPoint () {
		return Vector3.Distance (transform.position, target.GetChild (waypoint).position);
	}

	/// <summary>
	/// How far the car has come along the route: its laps, the route up to its next waypoint, less
	/// what is left to it. It orders cars as GameController.chkLap does.
	/// </summary>
	public float distanceTravelCar () {
		float loop = 0, upToNext = 0;
		for (int i = 0; i < target.childCount; i++) {
			if (i == waypoint) {
				upToNext = loop;
			}
			loop += Vector3.Distance (target.GetChild (i).position, target.GetChild ((i + 1) % target.childCount).position);
		}
		return lapcoverd * loop + upToNext - DistanceFromNextWayPoint ();
	}
}

/*
 * Checks the race's core parts on their own: chkLap ranking cars by progress, a Waypoints car
 * driving a small square track, and VehicleNitro draining its static charge. The constructor
 * builds the track from four child points, and Car attaches a Waypoints to that track with a given
 * lap, waypoint and position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the race rests on: ranking, driving round a track, nitro.</summary>
public class RaceRules : Play {
	// A square track of 10 a side, driven P0 (10,0,0), P1 (10,0,10), P2 (0,0,10), P3 (0,0,0).
	readonly Transform track = new GameObject ("Track").transform;

	public RaceRules () {
		foreach (Vector3 p in new[] { new Vector3 (10, 0, 0), new Vector3 (10, 0, 10), new Vector3 (0, 0, 10), new Vector3 (0, 0, 0) }) {
			GameObject point = new GameObject ("P");
			point.transform.SetParent (track);
			point.transform.position = p;
		}
	}

	Waypoints Car (string name, int lap, int waypoint, Vector3 at) {
		Waypoints car = new GameObject (name).AddComponent<Waypoints> ();
		car.target = track;
		car.lapcoverd = lap;
		car.waypoint = waypoint;
		car.transform.position = at;
		return car;
	}

	[Fact]
	public void ChkLapRanksLapsThenWaypointThenDistanceAsDistanceTravelledDoes () {
		Waypoints a = Car ("A", 1, 0, new Vector3 (5, 0, 0));
		Waypoints b = Car ("B", 0, 3, new Vector3 (0, 0, 4));
		Waypoints c = Car ("C", 0, 2, new Vector3 (3, 0, 10));
		Waypoints d = Car ("D", 0, 2, new Vector3 (8, 0, 10));
		GameController race = new GameObject ("GameController").AddComponent<GameController> ();

		// The expected distances equal lap×40 + waypoint×10 − distance to the next point: A
		// 40−5=35, B 30−4=26, C 20−3=17, D 20−8=12.
		List<Transform> ranked = race.chkLap (new List<Transform> { d.transform, c.transform, b.transform, a.transform });

		Assert.Equal (new[] { "A", "B", "C", "D" }, ranked.Select (t => t.name));
		Assert.Equal (new[] { 35f, 26f, 17f, 12f }, ranked.Select (t => t.GetComponent<Waypoints> ().distanceTravelCar ()));
	}

	[Fact]
	public void AWaypointsCarWaitsStopW8ThenDrivesAndCountsLaps () {
		Waypoints car = Car ("Car", 0, 0, new Vector3 (0, 0, 0));
		car.speed = 10;
		car.stopW8 = 1;
		Waypoints driven = Car ("Driven", 0, 0, new Vector3 (0, 0, 0));

		// The first second is the stopW8 wait; in the second, at speed 10, the car covers the 10
		// to P0 and aims at waypoint 1; three more seconds pass P1, P2 and P3, wrapping to
		// waypoint 0 and lap 1.
		Do ("wait 1");
		Assert.Equal (0f, car.transform.position.x);
		Do ("wait 1");
		Assert.Equal (1, car.waypoint);
		Do ("wait 3");
		Assert.Equal ((1, 0), (car.lapcoverd, car.waypoint));

		// Speed 0: not moved, but its progress follows the car when something else drives it.
		Assert.Equal ((0, 0f), (driven.waypoint, driven.transform.position.magnitude));
		driven.transform.position = new Vector3 (9.5f, 0, 0);
		Do ("wait 0.1");
		Assert.Equal (1, driven.waypoint);
	}

	[Fact]
	public void NitroDrainsOnlyWhileBoostingAndStopsAtZero () {
		GameObject car = new GameObject ("Car");
		car.transform.rotation = Quaternion.Euler (0, 90, 0);
		Rigidbody body = car.AddComponent<Rigidbody> ();
		car.AddComponent<VehicleNitro> ();
		Do ("wait 1");
		// Turned 90° about y, the car faces +x; the charge holds at 5 without boost, drops one per
		// second with boost at 1, and rests at 0 rather than going below.
		Assert.Equal (5f, VehicleNitro.nitrous);

		PlayerPrefs.SetInt ("boost", 1);
		Do ("wait 1");
		Assert.Equal (4f, VehicleNitro.nitrous);
		Assert.Equal (30f, body.velocity.x, 3);
		Do ("wait 5");
		Assert.Equal (0f, VehicleNitro.nitrous);
	}
}

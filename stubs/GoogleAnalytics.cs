// Stand-in for the analytics service (GoogleAnalytics): it prints the screen it is told of.
using UnityEngine;

public class GoogleAnalytics {
	public static GoogleAnalytics instance = new GoogleAnalytics ();

	public void LogScreen (string name) {
		Engine.Print ("analytics: screen " + name);
	}
}

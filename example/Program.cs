/*
 * Drives the game from text lines: Start installs Scenes.Lay as the layout callback, loads scene
 * Main and runs one frame. Main then hands each console line to Command until input ends or
 * Application.Quit sets Engine.quit. Command turns a line into frames of 1/32 s, a one-frame key
 * press, a speed for the first active Player-tagged car, a tree of the active objects, the saved
 * prefs, or a Script.Method call made as a button click.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part, which Unity plays in the game: it lays out the scenes, runs the frames and
/// turns typed lines into the clicks and keys a player gives.
/// </summary>
public static class Program {

	/// <summary>Seconds of one frame.</summary>
	public const float step = 1f / 32;

	public static void Main () {
		Start ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Command (line);
		}
	}

	/// <summary>Loads scene "Main" and runs its first frame.</summary>
	public static void Start () {
		// Set before LoadLevel, which calls it to build the scene; without it Main would load with
		// no objects.
		Engine.layout = Scenes.Lay;
		Application.LoadLevel ("Main");
		Engine.Frame (step);
	}

	public static void Command (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float number = 0;
		// Only two words whose second is a non-negative invariant-culture number count, so "wait
		// -1" or "wait 1,5" fall through to Click and are reported as not followed.
		bool numeric = words.Length == 2 && float.TryParse (words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number >= 0;
		if (words.Length == 0) {
			return;
		} else if (words[0] == "wait" && numeric) {
			// Rounds up to whole frames: wait 0.1 runs at t = 0, 0.03125, 0.0625 and 0.09375, four
			// frames.
			for (float t = 0; t < number; t += step) {
				Engine.Frame (step);
			}
		} else if (words[0] == "drive" && numeric && GameObject.FindGameObjectWithTag ("Player") != null) {
			GameObject.FindGameObjectWithTag ("Player").GetComponent<Waypoints> ().speed = number;
		} else if (words[0] == "key" && words.Length == 2 && Enum.TryParse (words[1], out KeyCode key) && key != KeyCode.None) {
			// Held for this one frame only; Frame copies it into Input.before, so a second key
			// line with no frame between gets no GetKeyDown.
			Input.held = key;
			Engine.Frame (step);
			Input.held = KeyCode.None;
		} else if (line.Trim () == "show") {
			foreach (GameObject o in Engine.objects) {
				if (o.transform.parent == null) {
					Show (o.transform, "");
				}
			}
		} else if (line.Trim () == "prefs") {
			foreach (KeyValuePair<string, object> pref in PlayerPrefs.all) {
				Console.WriteLine (pref.Key + " = " + pref.Value);
			}
		} else if (!Click (line.Trim ())) {
			Console.WriteLine ("can't follow: " + line.Trim ());
		}
	}

	/// <summary>Calls Script.Method on the scene's active script of that class, as a Button's onClick does.</summary>
	static bool Click (string line) {
		string[] names = line.Split ('.');
		if (names.Length != 2) {
			return false;
		}
		foreach (GameObject o in Engine.objects) {
			if (!o.activeInHierarchy) {
				continue;
			}
			foreach (MonoBehaviour script in o.GetComponents<MonoBehaviour> ()) {
				MethodInfo method = script.GetType ().GetMethod (names[1], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
				// The first match among active objects wins, and the name is the bare class name,
				// without namespace.
				if (script.GetType ().Name == names[0] && method != null) {
					// A call that throws is printed by Guard and still counts as followed.
					Engine.Guard (line, () => method.Invoke (script, null));
					return true;
				}
			}
		}
		return false;
	}

	static void Show (Transform t, string indent) {
		// An inactive object hides its whole subtree.
		if (!t.gameObject.activeSelf) {
			return;
		}
		string line = indent + t.name;
		Text text = t.GetComponent<Text> ();
		Button button = t.GetComponent<Button> ();
		AudioSource audio = t.GetComponent<AudioSource> ();
		ParticleSystem particles = t.GetComponent<ParticleSystem> ();
		if (text != null) {
			line += " \"" + text.text + "\"";
		}
		if (button != null) {
			line += button.interactable ? " [button]" : " [button, greyed]";
		}
		if ((audio != null && audio.isPlaying) || (particles != null && particles.isPlaying)) {
			line += " (playing)";
		}
		Console.WriteLine (line);
		for (int i = 0; i < t.childCount; i++) {
			Show (t.GetChild (i), indent + "  ");
		}
	}
}

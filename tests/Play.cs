using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts the game as the example does, and drives it with the same typed commands.</summary>
public abstract class Play {
	readonly StringWriter output = new StringWriter ();

	protected Play () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		AudioListener.pause = false;
		AudioListener.volume = 1;
		GameController.restartFlag = false;
		Engine.quit = false;
		Console.SetOut (output);
		Program.Start ();
	}

	protected string Printed { get { return output.ToString (); } }

	protected static void Do (params string[] lines) {
		foreach (string line in lines) {
			Program.Command (line);
		}
	}

	/// <summary>An object of the scene, shown or not.</summary>
	protected static GameObject Obj (string name) {
		return Engine.objects.First (o => o.name == name);
	}

	protected static string Text (string name) {
		return Obj (name).GetComponent<UnityEngine.UI.Text> ().text;
	}

	protected static bool Shown (string name) {
		return Obj (name).activeInHierarchy;
	}

	protected static bool Greyed (string name) {
		return !Obj (name).GetComponent<UnityEngine.UI.Button> ().interactable;
	}
}

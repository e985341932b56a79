using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs the frames and reads the player's commands, one a line, from
/// standard input; the screen is printed after each. --screen WIDTHxHEIGHT sets the screen size.
/// </summary>
class Program {
	static void Main (string[] args) {
		int i = Array.IndexOf (args, "--screen");
		if (i >= 0) {
			string[] size = args [i + 1].Split ('x');
			Screen.width = int.Parse (size [0]);
			Screen.height = int.Parse (size [1]);
		}
		Scene.Build ();
		Scene.Wait (0.1f);
		Console.Write (Scene.Print ());
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			bool done = true;
			Console.WriteLine ("> " + line);
			if (w.Length == 2 && w [0] == "tap")
				done = Scene.Tap (w [1]);
			else if (w.Length == 3 && w [0] == "cell")
				Scene.TapCell (int.Parse (w [1]), int.Parse (w [2]));
			else if (w.Length == 5 && w [0] == "drag")
				Scene.Drag (new Vector3 (float.Parse (w [1]), float.Parse (w [2])), new Vector3 (float.Parse (w [3]), float.Parse (w [4])));
			else if (w.Length == 2 && w [0] == "wait")
				Scene.Wait (float.Parse (w [1]));
			else
				done = false;
			Console.Write (done ? Scene.Print () : "commands: tap NAME (of a shown button) | cell ROW COLUMN | drag X1 Y1 X2 Y2 | wait SECONDS | quit\n");
		}
	}
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty saved data, the stand-ins' own list of games, and a phone on
/// which the first listed game is installed.
/// </summary>
public class GameTest {
	public GameTest () {
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists (Path.Combine (dir, "stubs", "www")))
			dir = Path.GetDirectoryName (dir);
		Environment.SetEnvironmentVariable ("WWW_FOLDER", Path.Combine (dir, "stubs", "www"));
		Environment.SetEnvironmentVariable ("PHONE_PACKAGES", "com.example.farmfriends");
		PlayerPrefs.DeleteAll ();
		Screen.width = 1920;
		Screen.height = 1080;
		Advertisement._result = ShowResult.Finished;
	}

	protected static PlayGame Game { get { return PlayGame.current; } }
	protected static int Hearts { get { return PlayGame._currentHeart.Get (); } }

	protected static void Start () {
		Scene.Build ();
		Scene.Wait (0.1f);
	}

	/// <summary>What the stand-ins were asked to do since the last call.</summary>
	protected static string Said () {
		string said = string.Join ("\n", Engine._said);
		Engine._said.Clear ();
		return said;
	}

	protected static string[] Messages () {
		return Engine.Find<TextAppear> ().Select (t => t.GetComponent<tk2dTextMesh> ()._shown).ToArray ();
	}

	protected static int State (Point p) {
		return p.Block.GetComponent<Animator> ().GetInteger ("state");
	}

	/// <summary>A pair that the game's own rule joins.</summary>
	protected static Point[] Pair (bool joined = true) {
		foreach (Point a in Game._Blocks)
			foreach (Point b in Game._Blocks)
				if (a != b && a._ID == b._ID && Game.CheckLine (a, b) == joined)
					return new[] { a, b };
		return null;
	}

	/// <summary>A saved game of one level whose board is rows of IDs, '.' for an empty cell.</summary>
	protected static void Saved (string board, int hearts) {
		PlayerPrefs.SetString ("dbMap1", string.Concat (board.Replace ("/", "").Select (c => "-" + (c == '.' ? 0 : c - '0'))));
		PlayerPrefs.SetInt ("cc1", 1);
		PlayerPrefs.SetInt ("dbLevel", 1);
		PlayerPrefs.SetInt ("dbHeart", hearts);
		PlayerPrefs.SetInt ("dbHeartEx", hearts + GuardedInt.Offset);
	}
}

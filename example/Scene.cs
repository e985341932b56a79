/*
 * Builds a fresh scene of named objects with blank art, then drives the engine's player loop by
 * hand. Each simulated frame advances time by _FrameTime, and taps and drags are made by setting
 * the Input fields for exactly one frame. Build must run first, because Wait, Tap and Print all go
 * through Camera.main and PlayGame.current, which exist only after it. Print reads the game's
 * static and component state back as text and empties Engine._said, so each recorded event shows
 * once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine's part: builds the game's scene with blank art, feeds the player's taps through the
/// frames and prints the screen as text. The start and the tests share it.
/// </summary>
public static class Scene {
	/// <summary>
	/// Seconds per simulated frame: Wait (0.1f) runs five frames of 0.02, and a Tap takes two
	/// frames, so PlayGame._currentTime moves on by 0.04 a tap while the game is in play.
	/// </summary>
	public static float _FrameTime = 0.02f;

	static GameObject Make (string name, float x, float y, Transform parent = null) {
		GameObject g = new GameObject (name);
		g.transform.parent = parent;
		// Set after the parent, because the parent setter keeps the world position; assigning
		// localPosition last makes x and y relative to the parent, as the slot and pop-up children
		// need.
		g.transform.localPosition = new Vector3 (x, y, 0);
		return g;
	}
	/// <summary>
	/// The 1 by 1 box collider is what lets Tap (name) find the button and Physics2D.OverlapPoint
	/// hit it; objects made with Make alone cannot be tapped.
	/// </summary>
	static GameObject Button (string name, float x, float y, Transform parent = null) {
		GameObject g = Make (name, x, y, parent);
		g.AddComponent<SpriteRenderer> ();
		g.AddComponent<BoxCollider2D> ();
		return g;
	}
	static GameObject Text (string name, float x, float y, Transform parent = null) {
		GameObject g = Make (name, x, y, parent);
		g.AddComponent<MeshRenderer> ();
		g.AddComponent<tk2dTextMesh> ();
		return g;
	}
	/// <summary>
	/// A sprite with a name and no texture; Print shows these names for the background and the
	/// sound icon.
	/// </summary>
	static Sprite Art (string name) {
		return new Sprite { name = name };
	}

	/// <summary>
	/// A fresh scene, in the order that lets each Start find what it uses.
	/// </summary>
	public static void Build () {
		Engine.Reset ();
		GuardedInt.Hack = false;
		// Made first, so Camera.main, the first active Camera, is this one for every conversion
		// between world and screen points.
		Make ("Main Camera", 0, 0).AddComponent<Camera> ().gameObject.AddComponent<Cam> ();

		// Assets are never active in the hierarchy, so their components get no Awake or Start
		// here; only clones made by Instantiate, which drops the asset flag, come alive.
		GameObject text = Engine.Asset ("TextAppear");
		text.AddComponent<MeshRenderer> ();
		text.AddComponent<tk2dTextMesh> ();
		text.AddComponent<TextAppear> ();
		// The text prefab goes first because StartNewLevel takes Pool.Length - 1 as the number of
		// block kinds, here six. The 48 cells of a 6 by 8 board then get each ID from 1 to 6 eight
		// times.
		List<GameObject> prefabs = new List<GameObject> { text };
		foreach (string animal in new[] { "Cat", "Dog", "Fox", "Owl", "Pig", "Cow" }) {
			GameObject block = Engine.Asset (animal);
			block.AddComponent<SpriteRenderer> ().sprite = Art (animal);
			block.AddComponent<Animator> ();
			block.AddComponent<BoxCollider2D> ();
			block.AddComponent<Block> ();
			prefabs.Add (block);
		}
		// Any Awake of the new component runs inside AddComponent, before Pool is set; Start waits
		// for the first Frame, by which time Pool is in place.
		Make ("PoolPlayer", 0, 0).AddComponent<PoolPlayer> ().Pool = prefabs.ToArray ();
		Make ("SaveGame", 0, 0).AddComponent<SaveGame> ();
		// Eight clips named sfx0 to sfx7; playing one adds "sound: sfxN" to Engine._said, which
		// Print lists.
		Make ("Sound", 0, 0).AddComponent<Sound> ()._Clips = Enumerable.Range (0, 8).Select (i => new AudioClip { name = "sfx" + i }).ToArray ();
		Make ("EffectObject", 0, 0).AddComponent<EffectObject> ();
		GameObject ads = Make ("Ads", 0, 0);
		ads.AddComponent<AdsAll> ();
		ads.AddComponent<UnityAds> ();

		GameObject background = Make ("Background", 0, 0);
		background.AddComponent<SpriteRenderer> ();
		GameObject pause = Text ("PauseGame", -3, 0);
		// Hidden from the start; ShowPauseGame turns it on, and Print then reports PAUSED.
		pause.SetActive (false);
		GameObject popUp = Make ("PopUpNewGame", 2.8f, 0);
		Button ("Yes", 0, 1, popUp.transform);
		Button ("No", 0, -1, popUp.transform);
		// Deactivated after Yes and No are made, so both are out of the hierarchy and Tap ("Yes")
		// finds nothing until the pop-up is shown.
		popUp.SetActive (false);
		// PlayGame's Awake runs here, setting current and the 8 by 10 matrix; the fields below are
		// read in its Start. Cell (1, 1) lies at (-3 + 1 - 4.5, -0.5 + 3.5 - 1) = (-6.5, 2.0).
		PlayGame game = Make ("PlayGame", -3, -0.5f).AddComponent<PlayGame> ();
		game._HeartText = Text ("HeartText", -7, -4.3f);
		game._LevelText = Text ("LevelText", -3, -4.3f);
		game._BG = background;
		game._SpriteBG = new[] { Art ("style 1"), Art ("style 2"), Art ("style 3") };
		game._PauseGame = pause;
		game._BGPopUpNewGame = popUp;

		GameObject buttons = Make ("Buttons", 0, 0);
		string[] names = { "Help", "Load", "Pause", "IconNew", "Leaderboard", "IconSound", "Rating" };
		// Seven buttons in a row at y 4.2, from x -7 in steps of 1.5, so Rating sits at x 2.
		for (int i = 0; i < names.Length; i++)
			Button (names [i], -7 + 1.5f * i, 4.2f, buttons.transform);
		// Added after the buttons so that Transform.Find, which looks only at direct children, can
		// reach IconSound.
		IconTouch touch = buttons.AddComponent<IconTouch> ();
		touch.IconSound = buttons.transform.Find ("IconSound").gameObject;
		touch.SpriteSound = new[] { Art ("sound on"), Art ("sound off") };
		// The sound icon starts on the first sprite, "sound on", which Print reports by name.
		touch.IconSound.GetComponent<SpriteRenderer> ().sprite = touch.SpriteSound [0];
		Make ("TimeBonus", 2, -4.3f).AddComponent<TimeBonus> ();
		Make ("FPSDisplay", 0, 0).AddComponent<FPSDisplay> ();
		Make ("DrawLine", 0, 0).AddComponent<DrawLine> ().material = new Material ();

		// The cross-promotion panel: child 0 the list of slots, each slot a body with the heart
		// button (and its text) as child 0 and the name text as child 2.
		GameObject panel = Make ("MyAds", 6, 0);
		GameObject list = Make ("ListGame", 0, 2, panel.transform);
		for (int i = 0; i < 3; i++) {
			// Slots go down 1.5 apart. The collider, widened to 2 by 1, spans x -1 to 1 around the
			// slot and stays clear of the heart button centred 1.8 to the right.
			GameObject slot = Button ("Game" + i, 0, -1.5f * i, list.transform);
			slot.GetComponent<BoxCollider2D> ().size = new Vector2 (2, 1);
			Text ("HeartText", 0, 0, Button ("Heart" + i, 1.8f, 0, slot.transform).transform);
			// Child 1 of each slot has no components and keeps the name text at child 2, where
			// Print reads it.
			Make ("Check", 1.8f, 0, slot.transform);
			Text ("name", 0, 0, slot.transform);
		}
		Text ("Tile", 0, 4, panel.transform);
		GameObject video = Button ("AdsVideo", 0, -4.2f, panel.transform);
		Button ("IconCloseMyAds", 2.3f, 4, panel.transform);
		// Added once its children exist; _ListGame and GameObjectVideoAds are set after its Awake
		// and before its Start.
		MyAds myAds = panel.AddComponent<MyAds> ();
		myAds._ListGame = list;
		myAds.GameObjectVideoAds = video;
	}

	/// <summary>
	/// The 0.001 margin keeps float drift in t from adding an extra frame; zero or negative seconds
	/// run no frame.
	/// </summary>
	public static void Wait (float seconds) {
		for (float t = 0; t < seconds - 0.001f; t += _FrameTime)
			Engine.Frame (_FrameTime);
	}

	static void Mouse (Vector3 world, bool down, bool held, bool up) {
		// The world point goes through the camera to screen pixels, so the game's
		// ScreenToWorldPoint gets it back.
		Input.mousePosition = Camera.main.WorldToScreenPoint (world);
		Input._down = down;
		Input._held = held;
		Input._up = up;
		Engine.Frame (_FrameTime);
		// Cleared after the one frame, so later frames, as in Wait, see no press, hold or release.
		Input._down = Input._held = Input._up = false;
	}

	/// <summary>A press in one frame and the release in the next.</summary>
	public static void Tap (Vector3 world) {
		// PlayGame picks blocks on the release frame; the press frame is what ends a pause.
		Mouse (world, true, true, false);
		Mouse (world, false, false, true);
	}

	/// <summary>
	/// Three frames: a press at from, a hold at the midpoint, a release at to.
	/// </summary>
	public static void Drag (Vector3 from, Vector3 to) {
		Mouse (from, true, true, false);
		Mouse (new Vector3 ((from.x + to.x) / 2, (from.y + to.y) / 2), false, true, false);
		Mouse (to, false, false, true);
	}

	/// <summary>Taps the active object of that name that takes taps; false when there is none.</summary>
	public static bool Tap (string name) {
		// Engine.Find keeps only active objects, in creation order. A hidden button, or one under
		// a hidden parent, is skipped, and of two with one name the first made wins.
		BoxCollider2D c = Engine.Find<BoxCollider2D> ().FirstOrDefault (k => k.name == name);
		if (c)
			Tap (c.transform.position);
		// Uses the implicit bool of Object: false for null or a destroyed collider.
		return c;
	}

	public static void TapCell (int row, int column) {
		// Rows and columns count from 1, as in _Matrix; the numbers are not bounded, and row 0 or
		// column 0 lands on the empty ring.
		Tap (PlayGame.current.CellPosition (row, column));
	}

	public static string Shown (GameObject g) {
		return g.GetComponent<tk2dTextMesh> ()._shown;
	}

	/// <summary>The screen as text; what the stand-ins were asked to do is told once.</summary>
	public static string Print () {
		PlayGame game = PlayGame.current;
		StringBuilder s = new StringBuilder ();
		Rect view = Camera.main.rect;
		s.AppendFormat ("HEARTS {0}   {1}   score {2}  high score {3}  time {4:0}s  bonus {5:0.0}s\n", Shown (game._HeartText), Shown (game._LevelText),
			PlayGame._currentScore.Get (), PlayGame._HighScore.Get (), PlayGame._currentTime, TimeBonus._currentTime);
		s.AppendFormat ("background {0}; sound icon: {1}; state {2}; view x {3} y {4} width {5} height {6}\n", game._BG.GetComponent<SpriteRenderer> ().sprite.name,
			GameObject.FindObjectOfType<IconTouch> ().IconSound.GetComponent<SpriteRenderer> ().sprite.name, game._stateGamePlay, view.x, view.y, view.width, view.height);
		s.Append ("    ");
		for (int j = 1; j <= PlayGame._Cot; j++)
			s.AppendFormat ("{0,3}", j);
		for (int i = 1; i <= PlayGame._Hang; i++) {
			s.AppendFormat ("\n{0,3} ", i);
			for (int j = 1; j <= PlayGame._Cot; j++) {
				Point p = game._Blocks.FirstOrDefault (b => b.x == i && b.y == j);
				// State 1 is the selection and 2 the hint, as TouchBlock and CheckSameID set them;
				// an Animator with no state set counts as 0.
				int state = p == null ? 0 : p.Block.GetComponent<Animator> ().GetInteger ("state");
				// Each cell takes three characters for a one-digit ID: " . " empty, "[3]"
				// selected, "<3>" hinted, " 3 " otherwise.
				s.Append (p == null ? " . " : (state == 1 ? "[" : state == 2 ? "<" : " ") + p._ID + (state == 1 ? "]" : state == 2 ? ">" : " "));
			}
		}
		s.Append ("\n    [n] selected  <n> hint\n");
		if (game._PauseGame.activeInHierarchy)
			s.Append ("PAUSED: press anywhere to go on\n");
		if (game._BGPopUpNewGame.activeInHierarchy)
			s.Append ("POP-UP New game? [Yes] [No]\n");
		// Lists every active TextAppear with both colours, adding " (blinked off)" while its
		// MeshRenderer is disabled.
		foreach (TextAppear t in Engine.Find<TextAppear> ())
			s.AppendFormat ("message \"{0}\" {1}/{2} at {3}{4}\n", t.GetComponent<tk2dTextMesh> ()._shown, t.GetComponent<tk2dTextMesh> ().color,
				t.GetComponent<tk2dTextMesh> ().color2, t.transform.position, t.GetComponent<MeshRenderer> ().enabled ? "" : " (blinked off)");
		MyAds ads = MyAds.GetInstance ();
		if (ads && ads.gameObject.activeInHierarchy) {
			s.Append ("MORE GAMES panel [IconCloseMyAds]\n");
			for (int i = 0; i < ads._ListGame.transform.childCount; i++) {
				Transform slot = ads._ListGame.transform.GetChild (i);
				Sprite icon = slot.GetComponent<SpriteRenderer> ().sprite;
				// Hidden slots are skipped; a slot's heart text is child 0 of its child 0, and its
				// name is child 2.
				if (slot.gameObject.activeInHierarchy)
					s.AppendFormat ("  [{0}] {1}  [Heart{2}] {3}  icon {4}\n", slot.name, Shown (slot.GetChild (2).gameObject), i,
						Shown (slot.GetChild (0).GetChild (0).gameObject), icon && icon.texture._data.Length > 0 ? "loaded" : "not loaded");
			}
			if (ads.GameObjectVideoAds.activeInHierarchy)
				s.Append ("  [AdsVideo] watch a video for a heart\n");
		}
		// Only labels drawn by OnGUI in the last frame appear, since each Frame clears the list
		// first.
		foreach (string label in GUI._labels)
			s.Append ("label: " + label + "\n");
		List<LineRenderer> lines = Engine.Find<LineRenderer> ().ToList ();
		if (lines.Count > 0)
			s.AppendFormat ("lines drawn: {0}, the last from {1} to {2}\n", lines.Count, lines [lines.Count - 1]._positions [0], lines [lines.Count - 1]._positions [1]);
		foreach (string said in Engine._said)
			s.Append ("* " + said + "\n");
		// Emptied so each recorded event is printed once, by the next Print after it happened.
		Engine._said.Clear ();
		return s.ToString ();
	}
}

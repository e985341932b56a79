/*
 * Checks the join rule on hand-built boards, the paired GuardedInt and the save check it backs,
 * the floating and pop-up texts, the zoom effect, the object pool and the queue that runs actions
 * on the main thread. Most tests build the scene with Start and then call one component directly.
 * The queue test uses Engine.Reset instead.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, and the jobs that need only a part of the scene.
/// </summary>
public class RuleTests : GameTest {
	/// <summary>
	/// '#' is a block of another ID, 'a' is one of the two ends and '.' is empty. The fourth case
	/// only joins by leaving the grid, so the matrix must have an empty frame around the playing
	/// area.
	/// </summary>
	[Theory]
	[InlineData ("########/#a..a###/########/########/########/########", true)]
	[InlineData ("########/#a..####/###.####/###a####/########/########", true)]
	[InlineData ("########/#a.#####/##.#####/##..a###/########/########", true)]
	[InlineData ("a##a####/########/########/########/########/########", true)]
	[InlineData ("########/#a#a####/########/########/########/########", false)]
	[InlineData ("########/#a######/#.######/#...####/###.a###/########", false)]
	public void JoinRuleAllowsAtMostThreeStraightSegmentsThroughEmptyCells (string board, bool joined) {
		// Start is needed for a matrix of the right size; its cells are then overwritten.
		Start ();
		Point[] ends = new Point[2];
		int n = 0;
		string[] rows = board.Split ('/');
		// The board fills rows 1.._Hang and columns 1.._Cot, leaving the frame at index 0 and past
		// the end untouched.
		for (int i = 1; i <= PlayGame._Hang; i++)
			for (int j = 1; j <= PlayGame._Cot; j++) {
				char c = rows [i - 1] [j - 1];
				Game._Matrix [i] [j] = c == '.' ? 0 : c == 'a' ? 1 : 2;
				if (c == 'a')
					ends [n++] = new Point (i, j);
			}
		// In the last case the path needs four segments: down, right, down and right again, so it
		// is refused.
		Assert.Equal (joined, Game.CheckLine (ends [0], ends [1]));
	}

	[Fact]
	public void GuardedIntKeepsItsPairThroughArithmeticAndFlagsAMismatch () {
		// Hack is static, so it is cleared before any of this test's checks.
		GuardedInt.Hack = false;
		GuardedInt a = new GuardedInt (4);
		a.Mul (3);
		a.Add (2);
		a.Sub (4);
		a.Div (2);
		// 4 × 3 = 12, then +2 = 14, then -4 = 10, then ÷2 = 5; 5 + 3 = 8 and 5 × 2 = 10.
		Assert.Equal (new[] { 5, 8, 10 }, new[] { a.Get (), a + 3, a * new GuardedInt (2) });
		Assert.False (GuardedInt.Hack);
		// Changing Offset breaks the pair, so Get returns -1 and sets Hack.
		GuardedInt.Offset = 11;
		try {
			Assert.Equal (-1, a.Get ());
		} finally {
			// Offset is restored to 10 even if the check fails, because other tests and the Saved
			// helper depend on it.
			GuardedInt.Offset = 10;
		}
		Assert.True (GuardedInt.Hack);
		// The value stays at -1 after Offset is restored.
		Assert.Equal (-1, a.Get ());
	}

	[Fact]
	public void LoaddataRefusesASavedValueThatDoesNotMatchItsCompanion () {
		GuardedInt.Hack = false;
		SaveGame save = new GameObject ("SaveGame").AddComponent<SaveGame> ();
		PlayerPrefs.SetInt ("cc1", 1);
		PlayerPrefs.SetInt ("dbScore", 50);
		PlayerPrefs.SetInt ("dbScoreEx", 60);
		// LoadCount runs before Loaddata and reads the cc1 value set just above.
		save.LoadCount ();
		// 60 is 50 plus an Offset of 10, so the pair matches.
		Assert.Equal (50, save.Loaddata ("dbScore").Get ());
		// 99 does not match, so Loaddata gives -1 and sets Hack.
		PlayerPrefs.SetInt ("dbScoreEx", 99);
		Assert.Equal (-1, save.Loaddata ("dbScore").Get ());
		Assert.True (GuardedInt.Hack);
	}

	[Fact]
	public void FloatingMessagesTakeTheirColoursAndMoves () {
		Start ();
		TextAppear._ShowMeesergerText ("up", new Vector3 (0, 0, 1), TextAppear._COLOR_RED_YE, TextAppear._MOVE_UP, 1f);
		TextAppear text = Engine.Find<TextAppear> ().Single ();
		tk2dTextMesh mesh = text.GetComponent<tk2dTextMesh> ();
		Assert.Equal (new[] { Color.red, Color.yellow }, new[] { mesh.color, mesh.color2 });
		Assert.Equal (1f, text.transform.position.y);
		Scene.Wait (0.6f);
		// Moving up, the text rises from y = 1 to between 1.35 and 1.55 after 0.6 s and is gone
		// after 1.1 s.
		Assert.InRange (text.transform.position.y, 1.35f, 1.55f);
		Scene.Wait (0.5f);
		Assert.False (text.gameObject.activeSelf);
		// The blinking message is checked on the same object as the first one, so finished message
		// objects are reused.
		TextAppear._ShowMeesergerText ("blink", new Vector3 (0, 0, 1), TextAppear._COLORRED, TextAppear._MOVE_BLIND, 3f);
		Scene.Wait (1.1f);
		// The renderer is off at 1.1 s and back on at 1.4 s.
		Assert.False (text.GetComponent<MeshRenderer> ().enabled);
		Scene.Wait (0.3f);
		Assert.True (text.GetComponent<MeshRenderer> ().enabled);
	}

	[Fact]
	public void PopUpTextTakesItsColoursAndGoesAfterASecond () {
		Start ();
		GameObject g = new GameObject ("TextNew");
		g.AddComponent<tk2dTextMesh> ();
		TextNew text = g.AddComponent<TextNew> ();
		// Colour index 2 gives red over yellow, the same pair as _COLOR_RED_YE.
		text.SetUpColor (new Vector3 (0, 0, 1), "+10", 2);
		Assert.Equal (new[] { Color.red, Color.yellow }, new[] { g.GetComponent<tk2dTextMesh> ().color, g.GetComponent<tk2dTextMesh> ().color2 });
		text.SetActiveMove ();
		Scene.Wait (0.6f);
		Assert.InRange (g.transform.position.y, 0.9f, 1.1f);
		Scene.Wait (0.5f);
		Assert.False (g.activeSelf);
	}

	[Fact]
	public void ZoomGrowsToTwiceTheScaleThenSettlesBack () {
		Start ();
		Transform heart = Game._HeartText.transform;
		// Over 60 frames the scale peaks between 2 and 2.1 and then settles back to 1.
		EffectObject.Instance.EffectZoom (heart.gameObject);
		float most = 0;
		for (int i = 0; i < 60; i++) {
			Scene.Wait (Scene._FrameTime);
			most = Math.Max (most, heart.localScale.x);
		}
		Assert.InRange (most, 2f, 2.1f);
		Assert.Equal (1f, heart.localScale.x);
		// A second zoom started partway through the first still ends at a scale of 1.
		EffectObject.Instance.EffectZoom (heart.gameObject);
		Scene.Wait (25 * Scene._FrameTime);
		EffectObject.Instance.EffectZoom (heart.gameObject);
		Scene.Wait (80 * Scene._FrameTime);
		Assert.Equal (1f, heart.localScale.x);
	}

	[Fact]
	public void PoolGrowsWhenAllAreInUse () {
		Start ();
		int count = PoolPlayer.current._poolPlayer [0].Count;
		// Taking one more object than the pool holds, with each one kept active, makes the pool
		// add a new object.
		for (int i = 0; i <= count; i++)
			PoolPlayer.current.GetPoolObject (0).SetActive (true);
		Assert.Equal (count + 1, PoolPlayer.current._poolPlayer [0].Distinct ().Count ());
	}

	[Fact]
	public void QueuedActionsRunOnTheNextUpdate () {
		// Only the engine is reset here; no scene is built.
		Engine.Reset ();
		int runs = 0;
		AudienceNetwork.AdHandler handler = new GameObject ("AdHandler").AddComponent<AudienceNetwork.AdHandler> ();
		// The action is queued and runs only on the next frame.
		handler.executeOnMainThread (() => runs++);
		Assert.Equal (0, runs);
		Engine.Frame (Scene._FrameTime);
		Assert.Equal (1, runs);
		Thread[] ads = new Thread[2];
		for (int k = 0; k < ads.Length; k++) {
			ads [k] = new Thread (() => {
				for (int i = 0; i < 1000000; i++)
					handler.executeOnMainThread (() => runs++);
			});
			ads [k].Start ();
		}
		while (ads.Any (t => t.IsAlive))
			Engine.Frame (Scene._FrameTime);
		// One more frame drains whatever was queued after the last thread ended.
		Engine.Frame (Scene._FrameTime);
		// 1 + 2 × 1,000,000 = 2,000,001, so any action lost while the two threads add at the same
		// time would fail this check.
		Assert.Equal (2000001, runs);
	}
}

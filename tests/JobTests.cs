/*
 * Drives the game through the scene that Start builds, tapping named objects or board cells and
 * waiting with Scene.Wait, then checks hearts, score, level, board, saved prefs and what Said
 * reports the engine was asked to do. Every test leans on GameTest's constructor for cleared
 * prefs, a 1920×1080 screen, a finished ad result and one installed game. Game state is static,
 * reached through PlayGame.current and its static fields, so the tests rely on the assembly-wide
 * switch that stops them running in parallel.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// One test per job, each through the start's scene and taps.
/// </summary>
public class JobTests : GameTest {
	/// <summary>
	/// The first tap selects a cell and the second tries to join it to the first, so the order of
	/// the two taps matters.
	/// </summary>
	static void TapPair (Point[] pair) {
		Scene.TapCell (pair [0].x, pair [0].y);
		Scene.TapCell (pair [1].x, pair [1].y);
	}

	[Fact]
	public void FirstStartIsANewGameAndALaterStartRestoresTheSave () {
		Start ();
		// A fresh start deals 10 hearts, level 1 and 48 blocks.
		Assert.Equal (new[] { 10, 1, 48 }, new[] { Hearts, PlayGame._Level, Game._Blocks.Count });
		// Every ID occurs an even number of times, so the whole board can be cleared in pairs.
		Assert.All (Game._Blocks.GroupBy (p => p._ID), g => Assert.Equal (0, g.Count () % 2));
		TapPair (Pair ());
		Scene.Wait (1f);
		Scene.Tap ("Load");
		// The board is copied row by row so that the restart at the next step cannot change the
		// copy being compared.
		int[][] board = Game._Matrix.Select (r => r.ToArray ()).ToArray ();
		Start ();
		Assert.Equal (board, Game._Matrix);
		Assert.Equal (46, Game._Blocks.Count);
		// Score 10 comes from one pair, and hearts are 9 because Load cost one.
		Assert.Equal (new[] { 10, 9, 10, 1, 1 }, new[] { PlayGame._currentScore.Get (), Hearts, PlayGame._HighScore.Get (), PlayGame._Level, (int)PlayGame._currentTime });
		Assert.Equal ("9", Scene.Shown (Game._HeartText));
	}

	[Fact]
	public void AJoinedPairOfOneIdGoesAndScoresMoreWhileTheDialTurns () {
		Start ();
		Point[] pair = Pair ();
		Point other = Game._Blocks.First (p => p._ID != pair [0]._ID);
		Scene.TapCell (other.x, other.y);
		TapPair (pair);
		Assert.Equal (0, State (other));
		Assert.Equal (0, Game._Matrix [pair [0].x] [pair [0].y] + Game._Matrix [pair [1].x] [pair [1].y]);
		Assert.False (pair [1].Block.activeSelf);
		Assert.Equal (new[] { 10, 46 }, new[] { PlayGame._currentScore.Get (), PlayGame._CountAllAnimal });
		// The time bonus dial is set into a window that ends at _timeBonusAfterHit.
		Assert.InRange (TimeBonus._currentTime, 4.9f, TimeBonus._timeBonusAfterHit);
		TapPair (Pair ());
		// The second pair scores 20, taking the total from 10 to 30.
		Assert.Equal (30, PlayGame._currentScore.Get ());
	}

	[Fact]
	public void ASameIdPairThatNoPathJoinsOnlyMovesTheSelection () {
		Start ();
		Point[] pair = Pair (false);
		TapPair (pair);
		// The refused pair leaves the first cell unselected (0) and the second selected (1), and
		// the block count stays at 48.
		Assert.Equal (new[] { 0, 1 }, new[] { State (pair [0]), State (pair [1]) });
		Assert.Equal (48, PlayGame._CountAllAnimal);
	}

	[Fact]
	public void ClearingTheBoardStartsTheNextLevelInItsStyle () {
		// Two blocks of ID 1 sit at the ends of the top row with only empty cells between them, so
		// they join in one straight line and the board is cleared.
		Saved ("1......1/......../......../......../......../........", 5);
		Start ();
		// Cells are 1-based, so (1, 1) and (1, 8) are the two ends of the first row.
		Scene.TapCell (1, 1);
		Scene.TapCell (1, 8);
		Assert.Equal ("LEVEL:2", Scene.Shown (Game._LevelText));
		Assert.Equal ("style 2", Game._BG.GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal (48, Game._Blocks.Count);
	}

	[Fact]
	public void HelpShowsAJoinedPairForAHeartOnceASecond () {
		Start ();
		Scene.Tap ("Help");
		// Help marks its hint with animator state 2 on exactly two blocks.
		Point[] hint = Game._Blocks.Where (p => State (p) == 2).ToArray ();
		Assert.Equal (hint [0]._ID, hint [1]._ID);
		Assert.True (Game.CheckLine (hint [0], hint [1]));
		Assert.Equal (new[] { 2, 9, 9 }, new[] { hint.Length, Hearts, PlayerPrefs.GetInt ("dbHeart") });
		Assert.Equal ("9", Scene.Shown (Game._HeartText));
		Assert.NotEqual (1f, Game._HeartText.transform.localScale.x);
		Assert.Equal ("sound: sfx7", Said ());
		// A second tap within the same second costs nothing.
		Scene.Tap ("Help");
		Assert.Equal (9, Hearts);
		Scene.Wait (1f);
		// With no hearts left, Help takes nothing and plays no sound.
		PlayGame._currentHeart.Set (0);
		Scene.Tap ("Help");
		Assert.Equal (0, Hearts);
		Assert.Equal ("", Said ());
	}

	[Fact]
	public void LoadSavesTheGameForAHeartOnceASecond () {
		Start ();
		Scene.Tap ("Load");
		Assert.Contains ("Saved game", Messages ());
		// The saved map has one '-' for each cell, which makes 48 for the 6×8 board.
		Assert.Equal (new[] { 9, 1, 48 }, new[] { Hearts, PlayerPrefs.GetInt ("cc1"), PlayerPrefs.GetString ("dbMap1").Split ('-').Length - 1 });
		Scene.Tap ("Load");
		Assert.Equal (9, Hearts);
		Scene.Wait (1f);
		Scene.Tap ("Load");
		Assert.Equal (8, Hearts);
	}

	[Fact]
	public void PauseHoldsTheGameUntilAPress () {
		Start ();
		Scene.Tap ("Pause");
		float time = PlayGame._currentTime;
		Scene.Wait (1f);
		Assert.Equal (time, PlayGame._currentTime);
		Assert.True (Game._PauseGame.activeSelf);
		// Any press resumes play; (0, -4.5) is just a point in world space.
		Scene.Tap (new Vector3 (0, -4.5f));
		Assert.Equal (PlayGame._STATE_GAME_PLAY.StartPlay, Game._stateGamePlay);
		Assert.False (Game._PauseGame.activeSelf);
	}

	[Fact]
	public void NewGamePopUpNoGoesBackAndYesStartsAfresh () {
		Start ();
		TapPair (Pair ());
		// Heart0 and Load run first so that the check after Yes can show dbFarmFriends and cc1
		// cleared back to 0.
		Scene.Tap ("Heart0");
		Scene.Tap ("Load");
		// Clears the engine log so that only the popup's ad is compared below.
		Said ();
		Scene.Tap ("IconNew");
		Assert.True (Game._BGPopUpNewGame.activeSelf);
		Scene.Tap ("No");
		Assert.Equal (PlayGame._STATE_GAME_PLAY.StartPlay, Game._stateGamePlay);
		Assert.False (Game._BGPopUpNewGame.activeSelf);
		Assert.Equal ("ad shown: interstitial", Said ());
		Scene.Tap ("IconNew");
		Scene.Tap ("Yes");
		Assert.Equal (new[] { 10, 0, 48, 0, 0 }, new[] { Hearts, PlayGame._currentScore.Get (), Game._Blocks.Count, PlayerPrefs.GetInt ("cc1"), PlayerPrefs.GetInt ("dbFarmFriends") });
		Assert.Equal ("ad shown: interstitial", Said ());
	}

	[Fact]
	public void LeaderboardButtonShowsTheLeaderboard () {
		Start ();
		Scene.Tap ("Leaderboard");
		Assert.Equal ("leaderboard shown", Said ());
	}

	[Fact]
	public void SoundIconTurnsEffectsOffAndOn () {
		Start ();
		SpriteRenderer icon = GameObject.FindObjectOfType<IconTouch> ().IconSound.GetComponent<SpriteRenderer> ();
		Scene.Tap ("IconSound");
		Assert.Equal ("sound off", icon.sprite.name);
		Scene.Tap ("Help");
		// With sound off, Help still runs but asks for no sound.
		Assert.Equal ("", Said ());
		Scene.Tap ("IconSound");
		Assert.True (Sound.SoundSfx);
		Assert.Equal ("sound on", icon.sprite.name);
	}

	[Fact]
	public void RatingOpensTheStorePage () {
		Start ();
		Scene.Tap ("Rating");
		Assert.Equal ("URL opened: https://play.google.com/store/apps/details?id=com.example.matchgame", Said ());
	}

	[Fact]
	public void CrossPromotionListSkipsAMalformedRecordAndHidesUnusedSlots () {
		Start ();
		Transform list = MyAds.GetInstance ()._ListGame.transform;
		// Only the first two of the three slots are filled; the third stays hidden.
		Assert.Equal (new[] { true, true, false }, Enumerable.Range (0, 3).Select (i => list.GetChild (i).gameObject.activeSelf));
		Assert.Equal (new[] { "Farm Friends", "+ 3 Heart", "Sea Match", "+ 2 Heart" }, Enumerable.Range (0, 2).SelectMany (i =>
			new[] { Scene.Shown (list.GetChild (i).GetChild (2).gameObject), Scene.Shown (list.GetChild (i).GetChild (0).GetChild (0).gameObject) }));
		// A non-empty texture shows that the second game's icon was loaded.
		Assert.NotEmpty (list.GetChild (1).GetComponent<SpriteRenderer> ().sprite.texture._data);
	}

	[Fact]
	public void WithNoListTheSlotsHideAndTheListIsAskedForEveryTwoSeconds () {
		string folder = Environment.GetEnvironmentVariable ("WWW_FOLDER");
		// Points the list at a folder that does not exist, so the request fails.
		Environment.SetEnvironmentVariable ("WWW_FOLDER", "/nonexistent");
		Start ();
		Transform list = MyAds.GetInstance ()._ListGame.transform;
		Assert.False (list.GetChild (0).gameObject.activeSelf);
		Scene.Wait (2f);
		Assert.Contains ("Connect Internet to get free Hearts", Messages ());
		Environment.SetEnvironmentVariable ("WWW_FOLDER", folder);
		// After the folder is restored, the next request 2 s later fills the first slot.
		Scene.Wait (2.1f);
		Assert.True (list.GetChild (0).gameObject.activeSelf);
	}

	[Fact]
	public void HeartButtonLaunchesAnInstalledGameAndGivesItsBonusOnce () {
		Start ();
		Scene.Tap ("Heart0");
		// The installed game gives 3 hearts (10 to 13) and records its bonus under dbFarmFriends.
		Assert.Equal (new[] { 13, 1 }, new[] { Hearts, PlayerPrefs.GetInt ("dbFarmFriends") });
		Assert.Equal ("startActivity: launch com.example.farmfriends", Said ());
		Scene.Tap ("Heart0");
		Assert.Equal (13, Hearts);
		Assert.Contains ("Thank you, but you got it before!", Messages ());
		// Heart1's game is not in PHONE_PACKAGES, so only a message appears.
		Scene.Tap ("Heart1");
		Assert.Contains ("You must installed this game!", Messages ());
		Said ();
		Scene.Tap ("Game1");
		Assert.Equal ("URL opened: https://store.example/sea-match", Said ());
	}

	[Fact]
	public void AFinishedVideoGivesAHeartAndASkippedOneNone () {
		Start ();
		// Waits 1.5 s before the first tap on the video button.
		Scene.Wait (1.5f);
		Scene.Tap ("AdsVideo");
		Assert.Equal (11, Hearts);
		Assert.Equal ("ad shown: rewardedVideo", Said ());
		Advertisement._result = ShowResult.Skipped;
		Scene.Wait (0.1f);
		// The tap still lands on the button, but a skipped video adds no heart.
		Assert.True (Scene.Tap ("AdsVideo"));
		Assert.Equal (11, Hearts);
	}

	[Fact]
	public void PanelClosesAndShowsAgainAtTheCamera () {
		Start ();
		MyAds ads = MyAds.GetInstance ();
		Scene.Tap ("IconCloseMyAds");
		Assert.False (ads.gameObject.activeSelf);
		ads.Show ();
		Assert.Equal (new Vector3 (0, 0, 1), ads.transform.position);
		Assert.True (ads.gameObject.activeSelf);
		ads.Hide ();
		Assert.False (ads.gameObject.activeSelf);
	}

	[Fact]
	public void DraggingDrawsALine () {
		Start ();
		Scene.Drag (new Vector3 (-2, 3), new Vector3 (4, -1));
		Assert.Equal ("(-2.0, 3.0, 0.0) (4.0, -1.0, 0.0)", string.Join (" ", Engine.Find<LineRenderer> ().Single ()._positions));
	}

	[Theory]
	[InlineData (1024, 768, 0.125f, 0.75f)]
	[InlineData (1920, 1200, 0f, 1f)]
	public void ScreensNarrowerThanOnePointFourAreLetterboxed (int width, int height, float y, float h) {
		// 1024/768 is about 1.33, which is below 1.4, so the view is letterboxed: a height of 0.75
		// leaves (1 - 0.75) / 2 = 0.125 above and below; 1920/1200 is 1.6, so it fills the screen.
		Screen.width = width;
		Screen.height = height;
		Start ();
		Assert.Equal (new[] { y, h }, new[] { Camera.main.rect.y, Camera.main.rect.height });
	}

	[Fact]
	public void FrameTimeIsShown () {
		Start ();
		Scene.Wait (2f);
		// A frame time of 20 ms gives 1000 / 20 = 50 fps.
		Assert.Equal ("20.0 ms (50 fps)", GUI._labels.Single ());
	}
}

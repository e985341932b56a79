/*
 * Opens the leaderboard screen by handing the call to Social.ShowLeaderboardUI.
 */
using UnityEngine;

public class GooglePlay {
	public static void ShowLeaderboar () {
		Social.ShowLeaderboardUI ();
	}
}

using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The one entry to the ad services; each call hands on to UnityAds.
/// </summary>
public class AdsAll : MonoBehaviour {
	public static AdsAll Instance;
	public string _GameId = "1000000";

	void Awake () {
		Instance = this;
	}
	public void ShowInterstitial () {
		UnityAds.Instance.ShowInterstitial ();
	}
	public bool CheckVideoAvailable () {
		return UnityAds.Instance.CheckVideoAvailable ();
	}
	public void ShowVideo () {
		UnityAds.Instance.ShowVideo ();
	}
	public void RequestVideo () {
		if (!Advertisement.isInitialized)
			Advertisement.Initialize (_GameId);
	}
	/// <summary>
	/// A finished video gives one heart.
	/// </summary>
	public void ReWardVideo () {
		PlayGame.current.BonusHeart (1);
	}
}

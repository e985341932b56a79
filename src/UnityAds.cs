/*
 * Thin wrapper over Unity Ads that reports whether a default or rewarded placement is ready and
 * shows one only when it is. When a rewarded view finishes, it calls AdsAll.Instance.ReWardVideo.
 * Instance holds the component that ran Awake most recently.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour
{
  private const string RewardedZoneId = "rewardedVideo";
  public static UnityAds Instance;

  void Awake()
  {
    Instance = this;
  }

  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }
  public bool CheckInsterstitialAvailable()
  {
    if (Advertisement.IsReady())
      return true;
    return false;
  }
  public bool CheckVideoAvailable()
  {
    if (Advertisement.IsReady(RewardedZoneId))
      return true;
    return false;
  }
  public void ShowInterstitial()
  {
    if (Advertisement.IsReady())
    {
      Advertisement.Show();
    }
  }
  public void ShowVideo()
  {
    if (Advertisement.IsReady(RewardedZoneId))
    {
      var options = new ShowOptions
      {
          resultCallback = HandleShowResult
      };
      UnityEngine.Advertisements.Advertisement.Show(RewardedZoneId, options);
    }
  }
  
  /// <summary>
  /// Skipped and failed views are only logged, so only a Finished result leads to the reward.
  /// </summary>
  void HandleShowResult(ShowResult result)
  {
      switch (result)
      {
          case ShowResult.Finished:
		  	AdsAll.Instance.ReWardVideo();
              break;
          case ShowResult.Skipped:
              Debug.Log("The ad was skipped before reaching the end.");
              break;
          case ShowResult.Failed:
              Debug.LogError("The ad failed to be shown.");
              break;
      }
  }
}

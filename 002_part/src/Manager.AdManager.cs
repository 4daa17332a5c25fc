/*
 * Holds a Unity Ads ID string and nests an example component that shows a rewarded video ad once
 * its zone reports ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class AdManager : MonoBehaviour
{
  public string UnityAdsID = string.Empty;



  // UnityAds example.
  public class UnityAdsExample : MonoBehaviour
  {
    public void ShowRewardedAd()
    {
      // Check if UnityAds ready before calling Show method.
      if (Advertisement.IsReady("rewardedVideoZone"))
      {
        // The result callback receives the outcome after the ad closes.
        var options = new ShowOptions {resultCallback = HandleShowResult};
        Advertisement.Show("rewardedVideoZone", options);
      }
    }

    void HandleShowResult (ShowResult result)
    {
      switch (result)
      {
      case ShowResult.Finished:
        break;
      case ShowResult.Skipped:
        break;
      case ShowResult.Failed:
        break;
      }
    }
  }
}

// Stand-in for the ad services (Chartboost, Unity Ads, interstitials), which are not rebuilt:
// each call logs what would be shown, and a rewarded video counts as watched to the end, a frame
// after it starts, as the service reports it once the video closes.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static bool reviveVideoWatched;

    public void ShowChartboost() { Debug.Log("Ad: Chartboost"); }
    public void ShowInterstial() { Debug.Log("Ad: interstitial"); }
    public void ShowUnityAds() { Debug.Log("Ad: Unity Ads"); }
    public void getMoreGames() { Debug.Log("Ad: more games"); }

    public void ShowUnityRewardedAd()
    {
        Debug.Log("Ad: rewarded video");
        StartCoroutine(Watch());
    }

    System.Collections.IEnumerator Watch()
    {
        yield return null;
        reviveVideoWatched = true;
    }
}

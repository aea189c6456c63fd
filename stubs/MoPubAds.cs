// Stand-in for the ad SDK that MainMenuScript calls: no ad network, each call prints one line of
// what it was asked. It pays for and removes no ads: only GameConstants.DisableAds writes "removeads".
using UnityEngine;

public enum MoPubAdPosition { TopLeft }

public static class MoPubAds
{
	public const string _bannerAdUnitId = "banner";
	public const string _interstitialOnStartId = "interstitial-on-start";
	public const string _interstitialOnGpEndId = "interstitial-on-gameplay-end";
	public const string _RemoveAdPrefs = "removeads";

	public static void initBanner(string adUnitId, MoPubAdPosition position) => Debug.Log("Ads: banner " + adUnitId + " set up at " + position);
	public static void showBanner(string adUnitId) => Debug.Log("Ads: banner " + adUnitId + " shown");
	public static void loadAd(string adUnitId) => Debug.Log("Ads: ad " + adUnitId + " loaded");
	public static void showAd(string adUnitId) => Debug.Log("Ads: ad " + adUnitId + " shown");
}

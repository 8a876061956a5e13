// Stand-ins for the ad plug-ins (AppLovin, Amazon mobile ads, AdMob, Chartboost): each prints the ad it would show.
using UnityEngine;

public static class AppLovin
{
	public static void ShowInterstitial() { Engine.Say("ad: AppLovin interstitial"); }
}

public enum AmazonBannerSize { Banner }

public enum AmazonBannerPlacement { top, bottom }

public static class EasyAmazonAdsManager
{
	public static bool isFixedSize;

	public static void Init(string appKey, AmazonBannerSize size, AmazonBannerPlacement placement, bool testing, bool logging)
	{
		Engine.Say("ad: Amazon ads started with " + appKey);
	}

	public static void ShowBanner() { Engine.Say("ad: Amazon banner shown"); }
	public static void HideBanner() { Engine.Say("ad: Amazon banner hidden"); }
}

public static class AdMobAndroid
{
	public static void destroyBanner() { Engine.Say("ad: AdMob banner destroyed"); }
}

// The component of the object named "ChartboostPersistentObject"; it lives across levels.
public class ChartboostPersistentObject : MonoBehaviour
{
	void Awake() { DontDestroyOnLoad(gameObject); }
	void ShowChartboostAd() { Engine.Say("ad: Chartboost interstitial"); }
	void ShowChartboostAd_invoked() { Engine.Say("ad: Chartboost exit ad"); }
}

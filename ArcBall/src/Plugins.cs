using UnityEngine;
using GoogleMobileAds.Api;
using Billing;

/// <summary>
/// Banner and interstitial ads, shown until the no-ads purchase is kept.
/// </summary>
public static class Plugins {
	static BannerView banner;
	static InterstitialAd interstitial;

	public static void Init() {
		if(_g.adsInited || !ShouldShowAds())
			return;
		banner = new BannerView(_g.adAndroidBanner, AdSize.SmartBanner, AdPosition.Bottom);
		banner.LoadAd(new AdRequest.Builder().Build());
		interstitial = new InterstitialAd(_g.adAndroidInterstitial);
		interstitial.LoadAd(new AdRequest.Builder().Build());
		_g.adsInited = true;
	}

	public static void TryShowBanner() {
		if(banner != null && ShouldShowAds())
			banner.Show();
	}

	public static void TryShowInterstitial() {
		if(interstitial != null && ShouldShowAds() && interstitial.IsLoaded())
			interstitial.Show();
	}

	public static bool ShouldShowAds() {
		return PlayerPrefs.GetInt(_g.iap_no_ads, 0) == 0;
	}

	/// <summary>
	/// Asks the store for the no-ads product; completion gets whether it was paid.
	/// </summary>
	public static void BuyNoAds(System.Action<bool> completion) {
		BillingService.Purchase(_g.iap_no_ads, completion);
	}

	public static void BoughtNoAds() {
		PlayerPrefs.SetInt(_g.iap_no_ads, 1);
		PlayerPrefs.Save();
		if(banner != null)
			banner.Hide();
	}
}

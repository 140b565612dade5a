// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api). No ad is fetched or shown:
// each ad keeps whether it is loaded and shown, and prints it.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		readonly string adUnitId;
		public bool loaded, shown;

		public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; Console.WriteLine("Ads: banner " + adUnitId + " loaded"); }
		public void Show() { shown = true; Console.WriteLine("Ads: banner " + adUnitId + " shown"); }
		public void Hide() { shown = false; Console.WriteLine("Ads: banner " + adUnitId + " hidden"); }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		public bool loaded, shown;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; Console.WriteLine("Ads: interstitial " + adUnitId + " loaded"); }
		public bool IsLoaded() { return loaded; }
		public void Show() { shown = true; Console.WriteLine("Ads: interstitial " + adUnitId + " shown"); }
	}
}

// Stand-in for the Google Mobile Ads (AdMob) SDK: no network; showing or hiding the banner prints one line.
using System;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// This enum has only Bottom; the SDK's AdPosition also has Top and the corners.
	/// </summary>
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
			Console.WriteLine("[ad] banner shown");
		}

		public void Hide()
		{
			Console.WriteLine("[ad] banner hidden");
		}
	}
}

// Stand-in for the Chartboost SDK: no network; showing a view prints one line, and no view stays up.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		public static void cacheMoreApps(CBLocation location)
		{
		}

		public static void showMoreApps(CBLocation location)
		{
			Console.WriteLine("[ad] more apps shown");
		}

		public static void cacheInterstitial(CBLocation location)
		{
		}

		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("[ad] interstitial shown");
		}

		public static bool isAnyViewVisible()
		{
			return false;
		}
	}
}

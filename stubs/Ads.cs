// Stand-ins for the ad services' plugins (AdMob, the ad network loader, StartApp): nothing is fetched
// or shown; a line is printed where an ad would show.
using System;

public static class AdMob
{
	public static void StartAdMob() { }
	public static void showInterstitial() { Console.WriteLine("AdMob interstitial shown"); }
}

public static class AdNetwork
{
	public static void loadAdNetwork() { }
}

namespace StartApp
{
	public static class StartAppWrapper
	{
		static bool loaded, splashShown;
		public static void init() { }
		public static void loadAd() { loaded = true; }

		public static void showAd()
		{
			Console.WriteLine("StartApp ad shown");
			loaded = false;
		}

		public static void showSplash()
		{
			if (!splashShown)
				Console.WriteLine("StartApp splash shown");
			splashShown = true;
		}

		// Shows the exit ad that loadAd loaded, if nothing has shown since, and says whether it did.
		public static bool onBackPressed(string gameObjectName)
		{
			if (!loaded)
				return false;
			Console.WriteLine("StartApp exit ad shown");
			loaded = false;
			return true;
		}
	}
}

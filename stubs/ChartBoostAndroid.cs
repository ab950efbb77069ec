// Stand-in for the Chartboost ad plugin (Android bridge): it shows no ad and fetches nothing,
// it only writes to the console what it was asked for.
using System;

public static class ChartBoostAndroid {
    public static void init(string appId, string appSignature) => Console.WriteLine("Chartboost: init, app id " + appId);
    public static void onStart() => Console.WriteLine("Chartboost: onStart");
    public static void showInterstitial(string location) => Console.WriteLine("Chartboost: show interstitial at " + location);
    public static void cacheInterstitial(string location) => Console.WriteLine("Chartboost: cache interstitial at " + location);
}

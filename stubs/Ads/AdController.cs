// Stand-in for the ad network's controller (AdController): shows no ads, prints one line "Ad: <method>" per request.
using System;

public class AdController
{
	public void ShowAd() { Console.WriteLine("Ad: ShowAd"); }

	public void HideAd() { Console.WriteLine("Ad: HideAd"); }

	public void RequestInterstitial() { Console.WriteLine("Ad: RequestInterstitial"); }

	public void ShowInterstitial() { Console.WriteLine("Ad: ShowInterstitial"); }
}

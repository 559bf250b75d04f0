// Stand-ins for the ad services (AdmobAd, AdsHandler): they only print what they are asked to do.
using UnityEngine;

public class AdmobAd {
	static AdmobAd instance = new AdmobAd ();
	bool interstitialLoaded;

	public static AdmobAd Instance () {
		return instance;
	}

	public void LoadInterstitialAd (bool show) {
		interstitialLoaded = true;
		Engine.Print ("ad: interstitial loaded");
	}

	/// <summary>Shows the interstitial only once one was loaded.</summary>
	public void ShowInterstitialAd () {
		Engine.Print (interstitialLoaded ? "ad: interstitial shown" : "ad: no interstitial loaded");
		interstitialLoaded = false;
	}
}

public class AdsHandler {
	public static AdsHandler Instance = new AdsHandler ();

	public void LoadAd () {
		Engine.Print ("ad: load ad");
	}
}

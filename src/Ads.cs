using Heyzap;
using UnityEngine;

/// <summary>
/// Fetches and shows the Heyzap interstitial, rewarded and banner ads. A checked interstitial waits
/// for firstInterstitialDelay seconds after the start and interstitialInterval seconds after the last
/// one. The rewarded control keeps whether this game's second chance is used.
/// </summary>
public class Ads {
	double firstInterstitialDelay;
	double interstitialInterval;
	double lastInterstitialTime = double.NegativeInfinity;
	bool rewardedControl;

	public Ads(double firstInterstitialDelay, double interstitialInterval){
		this.firstInterstitialDelay = firstInterstitialDelay;
		this.interstitialInterval = interstitialInterval;
	}

	public void FetchAds(){
		HZInterstitialAd.Fetch ();
		HZIncentivizedAd.Fetch ();
	}

	public void ShowBanner(){
		HZBannerShowOptions options = new HZBannerShowOptions ();
		options.Position = HZBannerShowOptions.POSITION_BOTTOM;
		HZBannerAd.ShowWithOptions (options);
	}

	public void ShowIntersitial(){
		if (Time.time >= firstInterstitialDelay && Time.time - lastInterstitialTime >= interstitialInterval) {
			ShowInterstitialWithoutChecking ();
		}
	}

	public void ShowInterstitialWithoutChecking(){
		if (HZInterstitialAd.IsAvailable ()) {
			HZInterstitialAd.Show ();
			lastInterstitialTime = Time.time;
			HZInterstitialAd.Fetch ();
		}
	}

	public void ShowRewarded(){
		if (HZIncentivizedAd.IsAvailable ()) {
			HZIncentivizedAd.Show ();
		}
		HZIncentivizedAd.Fetch ();
	}

	public bool GetRewardedControl(){
		return rewardedControl;
	}

	public void SetRewardedControl(bool r){
		rewardedControl = r;
	}

	public bool CheckConnection(){
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}

using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Keeps the banner and the interstitials for every scene. Both are made in Awake, so callers can
/// ask interstitials[0].IsLoaded() at any time.
/// </summary>
public class AdsManager : MonoBehaviour {

	public static AdsManager instance;

	public string bannerid;
	public string[] interstitialids;

	public BannerView bannerView;
	public InterstitialAd[] interstitials;

	void Awake () {
		instance = this;
		DontDestroyOnLoad (this.gameObject);

		bannerView = new BannerView (bannerid, AdSize.SmartBanner, AdPosition.Bottom);
		interstitials = new InterstitialAd[interstitialids.Length];
		for (int i = 0; i < interstitialids.Length; i++) {
			interstitials [i] = new InterstitialAd (interstitialids [i]);
		}
	}

	public void showBanner () {
		bannerView.LoadAd (new AdRequest.Builder ().Build ());
		bannerView.Show ();
	}

	public void loadInterstitial (int index) {
		if (!interstitials [index].IsLoaded ()) {
			interstitials [index].LoadAd (new AdRequest.Builder ().Build ());
		}
	}

	public void showInterstitial (int index) {
		interstitials [index].Show ();
	}
}

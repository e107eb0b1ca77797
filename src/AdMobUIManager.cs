using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Shows the ads: a small banner at the bottom, and the between-games (interstitial) ad.
/// </summary>
public class AdMobUIManager : MonoBehaviour {
	public string bannerAdUnitId = "ca-app-pub-banner";
	public string interstitialAdUnitId = "ca-app-pub-interstitial";
	private BannerView bannerView;
	private InterstitialAd interstitial;

	void Start () {
		RequestInterstitial ();
	}

	public void CreateSmallbanner2 () {
		bannerView = new BannerView (bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd (new AdRequest.Builder ().Build ());
	}

	/// <summary>
	/// Shows the between-games ad once it has loaded, and requests the next one.
	/// </summary>
	public void OnGameAd () {
		if (interstitial != null && interstitial.IsLoaded ()) {
			interstitial.Show ();
			RequestInterstitial ();
		}
	}

	void RequestInterstitial () {
		interstitial = new InterstitialAd (interstitialAdUnitId);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}
}

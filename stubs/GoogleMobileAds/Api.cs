// Stand-in for the Google Mobile Ads SDK (not its code): no network; a load succeeds at once and
// showing an ad writes one line to the player log.
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdSize {
		readonly string name;
		AdSize (string name) { this.name = name; }
		public static readonly AdSize Banner = new AdSize ("Banner");
		public override string ToString () { return name; }
	}

	public enum AdPosition { Bottom }

	public class AdRequest {
		public class Builder {
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class BannerView {
		readonly string adUnitId;
		readonly AdSize size;
		readonly AdPosition position;
		public BannerView (string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; this.size = size; this.position = position; }
		// A banner shows once it has loaded.
		public void LoadAd (AdRequest request) { Debug.Log ("Ad: " + size + " banner " + adUnitId + " shows at " + position); }
	}

	public class InterstitialAd {
		readonly string adUnitId;
		bool loaded;
		public InterstitialAd (string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd (AdRequest request) { loaded = true; }
		public bool IsLoaded () { return loaded; }
		public void Show () {
			if (!loaded) return;
			loaded = false;
			Debug.Log ("Ad: interstitial " + adUnitId + " shows");
		}
	}
}

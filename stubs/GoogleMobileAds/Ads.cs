// Stand-in for the Google Mobile Ads plug-in (an ad service, not rebuilt): an ad loads at once, and a
// shown interstitial stays up until the player closes it (the host's closead).
using System;

namespace GoogleMobileAds.Api {

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize {
		public static AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class Ad {
		public event EventHandler AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler AdOpened;
		public event EventHandler AdClosing;
		public event EventHandler AdClosed;
		public event EventHandler AdLeftApplication;
		bool loaded;

		public void LoadAd(AdRequest request) {
			loaded = true;
			if (AdLoaded != null) { AdLoaded(this, EventArgs.Empty); }
		}

		public bool IsLoaded() { return loaded; }

		public void Destroy() { loaded = false; }

		protected void Open() { if (AdOpened != null) { AdOpened(this, EventArgs.Empty); } }

		protected void Close() {
			if (AdClosing != null) { AdClosing(this, EventArgs.Empty); }
			if (AdClosed != null) { AdClosed(this, EventArgs.Empty); }
		}
	}

	public class BannerView : Ad {
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
	}

	public class InterstitialAd : Ad {
		public static InterstitialAd showing;

		public InterstitialAd(string adUnitId) { }

		public void Show() {
			showing = this;
			Open();
		}

		// The player closes the interstitial that shows; nothing when none does.
		public static void CloseShowing() {
			InterstitialAd ad = showing;
			showing = null;
			if (ad != null) { ad.Close(); }
		}
	}
}

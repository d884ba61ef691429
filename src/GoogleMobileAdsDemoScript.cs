/*
 * Loads an interstitial ad through the Google Mobile Ads plugin when the object starts, and shows
 * it on request while the game is paused and muted. Start builds the interstitial, attaches a
 * handler to each of its events and begins loading. ShowInterstitial, which MenuButton calls on
 * the Main Camera when an arena launches, displays the ad only once it has loaded. The closing
 * handler restores time scale and, if the saved audioOn preference is 1, the volume. The closed
 * handler then destroys the ad object. RequestBanner follows the same event pattern for a smart
 * banner at the top of the screen.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

// Example script showing how to invoke the Google Mobile Ads Unity plugin.
public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    private BannerView bannerView;
    /// <summary>
    /// Replaced on each RequestInterstitial call. ShowInterstitial and HandleInterstitialClosed
    /// dereference it, so RequestInterstitial must run first, which Start does.
    /// </summary>
    private InterstitialAd interstitial;

    void Start()
    {
		// Loading begins at scene start so the ad has time to arrive before a menu button calls
		// ShowInterstitial.
		RequestInterstitial();
    }

    void RequestBanner()
    {
		string adUnitId = string.Empty;
        // Create a smart banner at the top of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

        // Register for ad events.
        bannerView.AdLoaded += HandleAdLoaded;
        // The banner handlers only print, so banner events change no game state.
        bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        bannerView.AdOpened += HandleAdOpened;
        bannerView.AdClosing += HandleAdClosing;
        bannerView.AdClosed += HandleAdClosed;
        bannerView.AdLeftApplication += HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    void RequestInterstitial()
    {
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        interstitial.AdLoaded += HandleInterstitialLoaded;
        // Of these handlers, only the closing and closed ones have side effects: restoring time
        // and audio, then destroying the ad.
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.AdOpened += HandleInterstitialOpened;
        interstitial.AdClosing += HandleInterstitialClosing;
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitial()
    {
		// If the ad has not finished loading, nothing is paused and only a message is printed, so
		// the caller carries on without an ad.
		if (interstitial.IsLoaded()) { 
            // Game time freezes and sound is muted before Show. Both stay that way until
            // HandleInterstitialClosing resets them.
            Time.timeScale=0;
            AudioListener.volume=0;
            interstitial.Show(); 
        }
        else { print("Interstitial is not ready yet."); }
    }
        
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
        // Undoes the pause from ShowInterstitial. Volume returns to 1 only when the saved audioOn
        // preference is 1, so a player who muted audio in the menu stays muted after the ad.
        Time.timeScale = 1;
        if (PlayerPrefs.GetInt("audioOn")==1) { AudioListener.volume=1; }
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
		print("HandleInterstitialClosed event received");
        // After this, the field still refers to the destroyed ad until RequestInterstitial
        // replaces it.
        interstitial.Destroy();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }
}

using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute {
	public MonoPInvokeCallbackAttribute(System.Type type) {}
}
public class AdManager : MonoBehaviour 
{
    public int showInterstitialAdAfter;

    private static Action pendingCallback;


    void Start()
    {
        if (PlayerPrefs.GetString("NoAds") != "true")
        {
            // ads live in static fields, so later scenes reuse them instead of requesting again.
            if (StaticGeneralController.bannerAd == null) // if not rendered, render it
                RequestBanner();

            if (StaticGeneralController.interstitialAd == null) // if not rendered, render it
                RequestInterstitial();
        }

        StartCoroutine(AdTimeout()); // count time every second
    }


    void FixedUpdate()
    {
        // if banner is created
        if (StaticGeneralController.bannerAd != null)
        {
            // if have paid satus, hide banner and change check for interstitial
            if (PlayerPrefs.GetString("NoAds") == "true")
            {
                StaticGeneralController.bannerAd.Destroy();
                StaticGeneralController.bannerAd = null;

                StaticGeneralController.interstitialAd.Destroy();
                StaticGeneralController.interstitialAd = null;
            }
            else // if not, show it in menu and hide when gameplay
            {
                if (StaticGeneralController.stopGame || StaticGeneralController.touchToStart) // if menu or game stopped
                {
                    // the visibility flag keeps Show and Hide from being called on every physics
                    // step.
                    if (!StaticGeneralController.bannerIsVisible) // if it is hidden
                        showBannerAd();
                }

                if (!StaticGeneralController.stopGame && !StaticGeneralController.touchToStart) // if in gameplay
                {
                    if (StaticGeneralController.bannerIsVisible) // if it was recently shown
                        hideBannerAd();
                }
            }
        }
    }


    // shows interstitial once enough seconds have passed since the last one
    public void showInterstitialAd(int timeout = 0)
    {
        // timeFromLastAd goes up by one each second in AdTimeout, so showInterstitialAdAfter is in
        // seconds. With 60, no interstitial comes sooner than 60 seconds after the last reset.
        if (StaticGeneralController.timeFromLastAd >= showInterstitialAdAfter)
        {
            // the interval is checked before the delay, and the counter keeps rising during the
            // wait of timeout seconds.
            StartCoroutine(Timeout(timeout, delegate 
            {
                if (StaticGeneralController.interstitialAd != null) // if rendered
                {
                    if (StaticGeneralController.interstitialAd.IsLoaded()) // if it haven't problems on updating
                        StaticGeneralController.interstitialAd.Show(); // show

                    // reset even when the ad is not loaded yet, so a missed show still waits a
                    // full interval.
                    StaticGeneralController.timeFromLastAd = 0; // set counter to zero
                }
            }));
        }
    }


    // banner ad functions
    public void showBannerAd()
    {
        StaticGeneralController.bannerIsVisible = true;
        StaticGeneralController.bannerAd.Show();
    }
    public void hideBannerAd()
    {
        StaticGeneralController.bannerIsVisible = false;
        StaticGeneralController.bannerAd.Hide();
    }


    
    // create one new ad banner
    private void RequestBanner()
    {       
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        StaticGeneralController.bannerAd = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

        AdRequest request = new AdRequest.Builder().Build();
        StaticGeneralController.bannerAd.LoadAd(request);

        // a loaded banner shows by itself, so it starts out marked visible.
        StaticGeneralController.bannerIsVisible = true;
    }


    // create one new ad interstitial
    private void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

        StaticGeneralController.interstitialAd = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Called when the ad is closed.
        StaticGeneralController.interstitialAd.OnAdClosed += HandleOnInterstitialAdClosed;

        // Load the interstitial with the request.
        StaticGeneralController.interstitialAd.LoadAd(request);
    }



    // counts seconds since the last ad
    IEnumerator AdTimeout()
    {
        yield return new WaitForSeconds(1); // sec to show ad

        StaticGeneralController.timeFromLastAd++;

        // GameTime stores total play seconds across sessions, only until the rate dialog has been
        // shown.
        if (PlayerPrefs.GetString( "RateUsDialogShowed") != "true")
        {
            PlayerPrefs.SetInt("GameTime", PlayerPrefs.GetInt("GameTime") + 1);
        }
        

        // open another timeout
        StartCoroutine(AdTimeout());
    }

    IEnumerator Timeout(int timeout, Action callback)
    {
        yield return new WaitForSeconds(timeout);
        callback();
    }

    

    public void HandleOnInterstitialAdClosed(object sender, EventArgs args)
    {
        // an interstitial shows only once, so it is destroyed and a fresh one is loaded for the next call.
        StaticGeneralController.interstitialAd.Destroy();
        RequestInterstitial();
    }   
}

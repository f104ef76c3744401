using UnityEngine;
using GoogleMobileAds.Api;

public class InterstitialAds : MonoBehaviour
{
    [System.Serializable]
    public struct AdInfo
    {
        public string appId;
        public string bannerId;
        public string interstitialId;
    }

    public AdInfo androidAd;

    //Interstitial Ad
    private InterstitialAd interstitial;

    void Awake()
    {
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(androidAd.appId);

        RequestInterstitial();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void RequestInterstitial()
    {
        #if UNITY_EDITOR
                string adUnitId = androidAd.interstitialId;
        #elif UNITY_ANDROID
                string adUnitId = androidAd.interstitialId;
        #elif UNITY_IPHONE
                string adUnitId = androidAd.interstitialId;
        #else
                string adUnitId = androidAd.interstitialId;
        #endif

        // Release the previous ad, then initialize an InterstitialAd.
        if (this.interstitial != null) this.interstitial.Destroy();
        this.interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;

        // Called when the ad is closed.
        this.interstitial.OnAdClosed += HandleOnAdClosed;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Invoke("RequestInterstitial", 30f);   // retry after a wait, not at once
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        RequestInterstitial();
    }

    public void ShowInterstitial()
    {
        try
        {
            if (this.interstitial.IsLoaded())
            {
                this.interstitial.Show();
            }
            else
            {
                RequestInterstitial();
                MonoBehaviour.print("Interstitial is not ready yet");
            }
        }
        catch (System.Exception)
        {
            MonoBehaviour.print("Can't Show Ad");
        }
    }
}

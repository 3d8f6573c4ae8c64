/*
 * Wraps Google Mobile Ads banner, interstitial and rewarded video behind a static instance. Awake
 * starts a rewarded load, and Init must run before any banner or interstitial call, since only
 * Init creates both. Each show method starts the next load itself. Rewarded video events are
 * forwarded to Gift.instance.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class AdmodADS : MonoBehaviour {
    public string fullBaner;
    public string Baner;
    private BannerView bannerView;
    private InterstitialAd interstitial;
    public static AdmodADS instance;
    public RewardBasedVideoAd rewardBasedVideo;

    
    public string banerVideo;
    void Awake() {
        instance = this;
        // This assigns rewardBasedVideo, so it has to run before the two handlers below are
        // attached to it.
        this.RequestRewardBasedVideo();
        
        rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += RewardBasedVideo_OnAdClosed;
    }

    private void RewardBasedVideo_OnAdClosed(object sender, System.EventArgs e)
    {
        Gift.instance.OnOpen(false);
    }

    private void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward e)
    {
        // A new load starts as soon as a reward is granted, so a video can be ready for the next
        // ShowVideo.
        RequestRewardBasedVideo();
        Gift.instance.GetRandumGift();
    }

    public void RequestRewardBasedVideo()
    {

        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Load the rewarded video ad with the default AdRequest.
        rewardBasedVideo.LoadAd(this.CreateAdRequest(), banerVideo);
    }
    public void ShowVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        // Runs whether or not a video was shown, so every call starts a fresh load.
        RequestRewardBasedVideo();
    }
   
    public void Init(string bn,string fullbn)
    {
        Baner = bn;
        fullBaner = fullbn;
        this.RequestInterstitial();
        this.RequestBanner();
        // The banner is created hidden and only appears when ShowBaner is called.
        bannerView.Hide();
    }
    public void ShowBaner()
    {

       
        bannerView.Show();
    }
    public void Hidebaner()
    {
        bannerView.Hide();
    }
   public void ShowFullBaner()
    {
       
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        } else
        {

            RequestInterstitial();
        }
    }
    void RequestInterstitial()
    {
        // Each call builds a new InterstitialAd from fullBaner, replacing the previous object.
        interstitial = new InterstitialAd(fullBaner);
      

        // Load an interstitial ad
        interstitial.LoadAd(this.CreateAdRequest());
    }
    public void RequestBanner()
    {
        bannerView = new BannerView(Baner, AdSize.SmartBanner, AdPosition.Bottom);

        {
            bannerView.LoadAd(CreateAdRequest());
        }
    }
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
         
            .Build();
    }
    
}

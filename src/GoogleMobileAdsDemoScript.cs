/*
 * Manages ads as a single shared instance: at start it loads an interstitial and a rewarded video
 * and schedules local reminder notifications. Callers set _home, _game1 or _game2 before asking
 * for an ad; these flags decide whether UI_Controlller or UI_Controller_2 gets the loader,
 * continue panel and audio calls that follow. A rewarded show first checks the network, then shows
 * the video, polls until it loads, or swaps the loader to its failure state and hides it two
 * seconds later. The reward callback sets _video_finished, which the close callback reads to
 * choose between continuing the game and only restoring audio.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using Assets.SimpleAndroidNotifications;
using System.Collections;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public bool _Banner_loaded;     //True when Banner is successfully loaded..
    /// <summary>
    /// When true, a failed ShowInterstitial skips opening any continue panel; that path resets it
    /// to false, so callers set it before each call.
    /// </summary>
    public bool _only_interstitial;
    /// <summary>
    /// _game1 is tested before _game2 everywhere, so _game1 wins if both are set; with neither set,
    /// ad outcomes reach no controller.
    /// </summary>
    public bool _home, _game1, _game2;      //if _home is true then _game1 and _game2 must be false;

    private bool _video_finished;                    //true when video is watched fully

    private BannerView bannerView;
    /// <summary>
    /// Public so GifticonScript can poll IsLoaded; RequestInterstitial destroys the previous object
    /// before replacing it.
    /// </summary>
    public InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// Assigned in Start, not Awake, so it stays null until this object's first Start has run.
    /// </summary>
    public static GoogleMobileAdsDemoScript Instance { get; set; }
    
    public void Awake()
    {
        // A copy waking while an earlier instance is registered removes its own GameObject.
        if (Instance != null)
            Destroy(gameObject);
    }

    public void Start()
    {
        _Banner_loaded = false;
        _only_interstitial = false;
        _home = false;
        _game1 = false;
        _game2 = false;
        _video_finished = false;

        Instance = this;
        // One shared video object, the same one OnDestroy unsubscribes from.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

        this.RequestInterstitial();
        this.RequestRewardBasedVideo();

        // Clearing pending notifications before rescheduling restarts the reminder schedule on
        // every launch instead of stacking a new set on the old one.
        NotificationManager.CancelAll();
        StartCoroutine(LocalNotification());

    }

    // The video outlives the scene: a destroyed script takes its handlers off it, so only the live one answers.
    public void OnDestroy()
    {
        RewardBasedVideoAd.Instance.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        RewardBasedVideoAd.Instance.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
        RewardBasedVideoAd.Instance.OnAdOpening -= this.HandleRewardBasedVideoOpened;
        RewardBasedVideoAd.Instance.OnAdStarted -= this.HandleRewardBasedVideoStarted;
        RewardBasedVideoAd.Instance.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        RewardBasedVideoAd.Instance.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
    }

    private IEnumerator LocalNotification()
    {
        int Seconds = 0;

        for (int i = 1; i <= 100; i++)
        {
            print(i);

            // Delays accumulate: 259200 s is 3 days, so reminder 1 is due after 3 days, reminder 2
            // after 6 and reminder 100 after 300.
            Seconds += 259200;
            NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(Seconds),
                    Application.productName,
                    "It's been so long since you have played " + Application.productName + " Tap here to play now",
                    new Color(0, 0.6f, 1),
                    NotificationIcon.Event);

            // One notification per frame spreads the hundred calls across frames.
            yield return new WaitForEndOfFrame();
        }
    }

    // Returns an ad request.
    private AdRequest CreateAdRequest()
    {
        // An empty request with no extra targeting; each load gets a fresh one.
        return new AdRequest.Builder().Build();
    }

    private void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        // Destroying the previous banner first keeps a single banner view alive.
        if (bannerView != null)
            bannerView.Destroy();

        // Creates a smart banner at the top of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += this.HandleAdLoaded;

        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;

        // Called when an ad is clicked.
        bannerView.OnAdOpening += this.HandleAdOpened;

        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += this.HandleAdClosed;

        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        // Hidden before loading, so the ad loads without appearing; the load handlers only record
        // the outcome in _Banner_loaded.
        bannerView.Hide();

        // Load a banner ad.
        bannerView.LoadAd(this.CreateAdRequest());
    }

    //Loads the interstitial ad
    public void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        // Initialize an InterstitialAd.
        if (interstitial != null)
            interstitial.Destroy();

        // A new object is built on each call; this runs at start, after each close and after any
        // show attempt that found nothing loaded.
        this.interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;

        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;

        // Called when an ad is clicked.
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;

        // Called when the ad is closed.
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;

        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        this.interstitial.LoadAd(this.CreateAdRequest());
    }

    public void RequestNativeExpressAdView()
    {
        string adUnitId = "YOUR_NATIVE_EXPRESS_AD_UNIT_ID";
    }

    //Loads the video ad
    public void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

        // Loads into the shared video object; the unit id goes with this call, not with the
        // object.
        this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId);
    }

    public void ShowInterstitial()
    {
        print("ShowInterstitial------------------------------------->>>>>>>>>>>>>>>>>>>b");

        // If ads are turned off, this falls to the else branch even with an ad loaded, and the
        // request below replaces that ad.
        if (PlayerPrefs.GetInt("ShowAds", 1) == 1 && this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
        else
        {
            print("Interstitial is not Loaded yet--------------------------------->>>>>>>>>>");
            //Request to load the ads
            this.RequestInterstitial();

            // For a game caller with _only_interstitial off, the continue panel opens at once, so
            // play moves on without an ad.
            if (_only_interstitial) { }
            else
            {
                if (_game1)
                    FindObjectOfType<UI_Controlller>().Open_Continue_Panel_1();
                else if (_game2)
                    FindObjectOfType<UI_Controller_2>().Open_Continue_Panel_1();
            }

            // Only this path clears the flag; a successful Show leaves it as it was.
            _only_interstitial = false;
        }
    }

    public void Show_RewardBased_Video()
    {
        // Started by name so Stop_RewardBased_video can stop it.
        StartCoroutine("ShowRewardBasedVideo");
    }

    public void Stop_RewardBased_video()
    {
        // Stops the whole rewarded flow, including a running poll loop and a pending two-second
        // loader hide; the audio coroutine that the hide starts is not stopped.
        StopCoroutine("ShowRewardBasedVideo");
        StopCoroutine("ShowRewardBasedVideo_1");
        StopCoroutine("Set_false_no_connection");
    }

    public IEnumerator ShowRewardBasedVideo()
    {
        // Cleared first so a reward from an earlier video cannot make the next close count as
        // finished.
        _video_finished = false;
        
        // Internet Checking...
        WWW www = new WWW("https://www.google.com");
        // Waits for the whole request; a null error is taken to mean the network is up.
        yield return www;
        if(www.error == null)
        {
            print("Internet 6...");
            
            if (this.rewardBasedVideo.IsLoaded())        //If video is loaded then set it active false..
            {
                if (_game1)
                    FindObjectOfType<UI_Controlller>().Loader.SetActive(false);
                else if (_game2)
                    FindObjectOfType<UI_Controller_2>().Loader.SetActive(false);
                // HandleRewardBasedVideoRewarded later sets _video_finished, and
                // HandleRewardBasedVideoClosed reads it.
                this.rewardBasedVideo.Show();
            }
            else
            {
                this.RequestRewardBasedVideo();
                // Not loaded yet: a new load is requested and ShowRewardBasedVideo_1 polls until
                // it is ready or gives up.
                StartCoroutine("ShowRewardBasedVideo_1");
            }
        }
        else
        {
            if (_game1)
            {
                // Children 0 and 1 of the loader are hidden and child 2 shown;
                // Set_false_no_connection then hides the whole loader after 2 s.
                FindObjectOfType<UI_Controlller>().Loader.transform.GetChild(0).gameObject.SetActive(false);
                FindObjectOfType<UI_Controlller>().Loader.transform.GetChild(1).gameObject.SetActive(false);
                FindObjectOfType<UI_Controlller>().Loader.transform.GetChild(2).gameObject.SetActive(true);
                StartCoroutine("Set_false_no_connection", FindObjectOfType<UI_Controlller>().Loader.gameObject);
            }
            else if (_game2)
            {
                FindObjectOfType<UI_Controller_2>().Loader.transform.GetChild(0).gameObject.SetActive(false);
                FindObjectOfType<UI_Controller_2>().Loader.transform.GetChild(1).gameObject.SetActive(false);
                FindObjectOfType<UI_Controller_2>().Loader.transform.GetChild(2).gameObject.SetActive(true);
                StartCoroutine("Set_false_no_connection", FindObjectOfType<UI_Controller_2>().Loader.gameObject);
            }
        }
    }

    public IEnumerator ShowRewardBasedVideo_1()
    {
        int a = 0;
        print("Loader Is Active...................................................");
        // Each pass waits for a full network request and stops on any error, so losing the
        // connection ends the wait early.
        while(!this.rewardBasedVideo.IsLoaded())
        {
            WWW www = new WWW("https://www.google.com");
            yield return www;
            if(www.error != null)
            {
                break;
            }

            // a is checked before it is incremented, so the loop makes at most 301 passes (a = 0
            // to 300) before giving up; a 0.001 s wait usually lasts about one frame.
            yield return new WaitForSeconds(0.001f);
            if (a >= 300)
                break;

            a++;
            print("a ======================= " + a);
        }

        // Reached on load, network error or cap; only a loaded video is shown, and anything else
        // gets the same failure display as the offline path.
        if (this.rewardBasedVideo.IsLoaded())        //If video is loaded then set it active false..
        {

            if (_game1)
                FindObjectOfType<UI_Controlller>().Loader.SetActive(false);
            else if (_game2)
                FindObjectOfType<UI_Controller_2>().Loader.SetActive(false);

            this.rewardBasedVideo.Show();
        }
        else
        {
            if (_game1)
            {
                FindObjectOfType<UI_Controlller>().Loader.transform.GetChild(0).gameObject.SetActive(false);
                FindObjectOfType<UI_Controlller>().Loader.transform.GetChild(1).gameObject.SetActive(false);
                FindObjectOfType<UI_Controlller>().Loader.transform.GetChild(2).gameObject.SetActive(true);
                StartCoroutine("Set_false_no_connection", FindObjectOfType<UI_Controlller>().Loader.gameObject);
            }
            else if (_game2)
            {
                FindObjectOfType<UI_Controller_2>().Loader.transform.GetChild(0).gameObject.SetActive(false);
                FindObjectOfType<UI_Controller_2>().Loader.transform.GetChild(1).gameObject.SetActive(false);
                FindObjectOfType<UI_Controller_2>().Loader.transform.GetChild(2).gameObject.SetActive(true);
                StartCoroutine("Set_false_no_connection", FindObjectOfType<UI_Controller_2>().Loader.gameObject);
            }

            print("Video Ads not loaded...");
        }
    }

    IEnumerator Set_false_no_connection(GameObject loader)
    {
        print("Start ============================ + Start + ============================ + " + Time.time);

        yield return new WaitForSeconds(2f);

        print("End ============================ + End + ============================ + " + Time.time);

        // The controller's audio coroutine is started on this object, so it keeps running only
        // while this object is active.
        loader.SetActive(false);
        if (_game1)
            StartCoroutine(FindObjectOfType<UI_Controlller>().Set_true_AudioSource_1());
        else if (_game2)
            StartCoroutine(FindObjectOfType<UI_Controller_2>().Set_true_AudioSource_1());
    }

    public void ShowBannerAds()
    {
        // Inverse of _Banner_loaded: the controller's Banner object is shown only while no ad
        // banner has loaded.
        if (_Banner_loaded)
        {
            if (_game1)
                FindObjectOfType<UI_Controlller>().Banner.SetActive(false);
            else if (_game2)
                FindObjectOfType<UI_Controller_2>().Banner.SetActive(false);
        }
        else
        {
            if (_game1)
                FindObjectOfType<UI_Controlller>().Banner.SetActive(true);
            else if (_game2)
                FindObjectOfType<UI_Controller_2>().Banner.SetActive(true);
        }
    }


    public void HideBannerAds()
    {
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        // _Banner_loaded is the only state the banner handlers change; ShowBannerAds reads it.
        _Banner_loaded = true;
        print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        _Banner_loaded = false;
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {

        print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Requests a fresh interstitial as soon as one closes, so the next ShowInterstitial and
        // the gift icon's polling can find one loaded.
        RequestInterstitial();

        print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    #endregion

    #region NativeExpress callback handlers

    public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdLoaded event received");
    }

    public void HandleNativeExpresseAdFailedToLoad(object sender,
                                                   AdFailedToLoadEventArgs args)
    {
        print("HandleNativeExpressAdFailedToReceiveAd event received with message: "
                              + args.Message);
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdClosed event received");
    }

    public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdLeftApplication event received");
    }

    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(
        object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Relies on the reward event arriving before the close event; a video closed before its
        // reward leaves _video_finished false.
        if (_video_finished)
        {
            // A rewarded close continues the game through the active controller; otherwise only
            // that controller's audio is restored.
            if (_game1)
                FindObjectOfType<UI_Controlller>().Continue_1();
            else if (_game2)
                FindObjectOfType<UI_Controller_2>().Continue_1();
        }
        else
        {
            if (_game1)
                StartCoroutine(UI_Controlller.Instance.Set_true_AudioSource_1());
            else if (_game2)
                StartCoroutine(UI_Controller_2.Instance.Set_true_AudioSource_1());
        }
        // Reloads after every close, rewarded or not, so the next request may find a video ready.
        RequestRewardBasedVideo();
        print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(
        object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
         
        // The only state this handler sets; the reward type and amount are only logged.
        _video_finished = true;
        print("Video Finished.....................................................");

        print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion
}

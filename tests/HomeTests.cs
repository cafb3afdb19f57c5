/*
 * Drives the home scene through the test host and checks its first-launch defaults, splash timing,
 * canvas scaling, sound and music toggles, mode buttons, remove-ads and restore purchases,
 * sharing, rating, the exit screen, notifications and the gift. Most tests advance simulated time
 * with Wait, send clicks and key presses through Run, and then assert on PlayerPrefs values,
 * object activity, sprite names, audio state and the printed Output lines. Tests that need a later
 * launch set PlayerPrefs and then call Scenes.Start, so the scene reads those saved values instead
 * of the first-launch defaults.
 */
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// H1 to H13 of shared/JOBS.md: the home screen.
public class HomeTests : HostTest
{
    Home_Scene_Manager Home => Find<Home_Scene_Manager>();

    static string Sprite(GameObject g) => g.GetComponent<Image>().sprite.name;

    [Fact]
    public void FirstLaunchWritesTheDefaultsAndBringsTheScreenUp()
    {
        // Of the ten player slots only index 4 holds 1, and the next line expects Selected_Player
        // to be that same 4; the default of -1 makes a key that was never written fail the test
        // instead of reading as 0.
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 0, 0, 0, 0, 0 }, Enumerable.Range(0, 10).Select(i => PlayerPrefs.GetInt("player" + i + "_lock", -1)));
        Assert.Equal(4, PlayerPrefs.GetInt("Selected_Player"));
        Assert.All(new[] { "Sound", "Music", "ShowAds" }, key => Assert.Equal(1, PlayerPrefs.GetInt(key)));
        // With the default 1080 by 1920 screen the first two canvases match at 0.5 and the third
        // at 0; CanvasesFollowTheScreenRatio checks other ratios.
        Assert.Equal(new[] { 0.5f, 0.5f, 0f }, new[] { Home.Canvas, Home.Canvas2, Home.Canvas3 }.Select(c => c.GetComponent<CanvasScaler>().matchWidthOrHeight));

        // At 1 s the splash is still up and the bottom buttons are hidden; at 2.1 s both are
        // shown; at 3.15 s the splash has gone. The gap between 1 s and 2.1 s brackets the moment
        // the buttons appear.
        Wait(1);
        Assert.True(Home.Splash_Screen.activeSelf);
        Assert.False(Home.Bottom_button.activeSelf || Home.Fabric.activeSelf);
        Wait(1.1f);
        Assert.True(Home.Bottom_button.activeSelf && Home.Fabric.activeSelf);
        Assert.Equal("sound_on", Sprite(Home.Sound_button));
        Assert.Equal("music_on", Sprite(Home.Music_button));
        Assert.True(Home.GetComponent<AudioSource>().isPlaying);
        float cloud = Find("Cloud0").transform.localPosition.x;
        Wait(1.05f);
        Assert.False(Home.Splash_Screen.activeSelf);
        Assert.True(Find("Cloud0").transform.localPosition.x < cloud);

        Vector3 star = Home.Falling_star_1.transform.position;
        Assert.True(Home.Falling_star_1.activeSelf);
        // The falling star must begin within 100 units of one of the start_point_1 objects;
        // squared lengths are compared, so the bound is 100 * 100.
        Assert.Contains(Home.start_point_1, p => (p.transform.position - star).sqrMagnitude < 100 * 100);
        Wait(1);
        Assert.True(Home.Falling_star_1.transform.position.y < star.y && Home.Falling_star_1.transform.position.x < star.x);

        float biggest = 1;
        for (int i = 0; i < 100; i++)
        {
            Wait(0.1f);
            // Clamping to the range from biggest to 2 never lowers biggest, so it keeps the
            // largest Star0 scale seen, capped at 2. One hundred samples at 0.1 s cover 10 s of
            // pulsing.
            biggest = Mathf.Clamp(Find("Star0").transform.localScale.x, biggest, 2);
        }
        Assert.True(biggest > 1.2f);
    }

    [Fact]
    public void LaterLaunchKeepsWhatIsSaved()
    {
        PlayerPrefs.SetInt("Music", 0);
        PlayerPrefs.SetInt("Selected_Player", 7);
        Scenes.Start();
        Wait(2.1f);
        Assert.Equal(7, PlayerPrefs.GetInt("Selected_Player"));
        Assert.Equal("music_off", Sprite(Home.Music_button));
        Assert.False(Home.GetComponent<AudioSource>().isPlaying);
    }

    /// <summary>
    /// 1536 by 2048 (width/height 0.75) expects 0.4 and 0, while 1080 by 2400 (0.45) expects 0.5
    /// and 0.1, so Canvas3 only moves off 0 on the taller screen.
    /// </summary>
    [Theory]
    [InlineData(1536, 2048, 0.4f, 0f)]
    [InlineData(1080, 2400, 0.5f, 0.1f)]
    public void CanvasesFollowTheScreenRatio(int width, int height, float match, float match3)
    {
        Screen.width = width;
        Screen.height = height;
        Scenes.Start();
        Assert.Equal(match, Home.Canvas2.GetComponent<CanvasScaler>().matchWidthOrHeight);
        Assert.Equal(match3, Home.Canvas3.GetComponent<CanvasScaler>().matchWidthOrHeight);
    }

    [Fact]
    public void SoundButtonTurnsSoundOffAndOnWithAClick()
    {
        Wait(2.1f);
        Run("click Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("sound_off", Sprite(Home.Sound_button));
        // The click that turns sound off is expected to play no click sound, and the click that
        // turns it back on is expected to play one.
        Assert.False(Home.Button_click_sound.isPlaying);
        Run("click Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("sound_on", Sprite(Home.Sound_button));
        Assert.True(Home.Button_click_sound.isPlaying);
    }

    [Fact]
    public void MusicButtonStopsAndPlaysTheMusic()
    {
        Wait(2.1f);
        Run("click Music");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal("music_off", Sprite(Home.Music_button));
        Assert.False(Home.GetComponent<AudioSource>().isPlaying);
        Run("click Music");
        Assert.Equal("music_on", Sprite(Home.Music_button));
        Assert.True(Home.GetComponent<AudioSource>().isPlaying);
    }

    [Theory]
    [InlineData("Game1", "PlayScene", null)]
    [InlineData("Game2", "PlayScene2", Game_Mode.Play_Mode.first)]
    [InlineData("Game3", "PlayScene3", Game_Mode.Play_Mode.second)]
    public void ModeButtonsShowTheInterstitialAndLoadTheirScene(string button, string scene, Game_Mode.Play_Mode? mode)
    {
        // The mode is preset to the opposite of the one the button should choose, so a button that
        // did not set it would fail at the check after the click. For Game1 (mode null) this
        // presets first, and the check expects it to stay first.
        Game_Mode.play_mode = mode == Game_Mode.Play_Mode.first ? Game_Mode.Play_Mode.second : Game_Mode.Play_Mode.first;
        Game_Mode.Play_Mode before = Game_Mode.play_mode;
        Wait(2.1f);
        Run("click " + button);
        Assert.True(Home.Padado.activeSelf && Home.Loading_Screen.activeSelf);
        Assert.Equal(mode ?? before, Game_Mode.play_mode);
        // The interstitial must not be shown 0.95 s after the click and must be shown exactly once
        // by 1.05 s; the scene is expected to have changed by 1.55 s.
        Wait(0.95f);
        Assert.Equal(0, Count("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
        Wait(0.1f);
        Assert.Equal(1, Count("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
        Wait(0.5f);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void RemoveAdsOfflineSaysNoInternetAndEscHidesTheLoader()
    {
        Wait(3.1f);
        Run("click No_Ads");
        // Loader child 0 is the spinner, child 1 the "Loading." text and child 2 is hidden at
        // first and shown within 0.3 s. The loader is gone by 2.5 s after the click.
        Assert.True(Home.Loader.activeSelf && Home.Loader.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Home.Loader.transform.GetChild(2).gameObject.activeSelf);
        Wait(0.3f);
        Assert.True(Home.Loader.transform.GetChild(0).eulerAngles.z > 100);
        Assert.Equal("Loading.", Home.Loader.transform.GetChild(1).GetComponent<Text>().text);
        Assert.True(Home.Loader.transform.GetChild(2).gameObject.activeSelf);
        Assert.Contains("Internet Nathi for Purchase", Output);
        Wait(1.9f);
        Assert.False(Home.Loader.activeSelf);

        // Esc pressed while the loader is up hides it and must not open the exit screen.
        Run("click No_Ads", "esc");
        Assert.False(Home.Loader.activeSelf);
        Assert.False(Home.Exit_Screen.activeSelf);
    }

    [Fact]
    public void RemoveAdsOnlineIsDeclinedAndAdsStay()
    {
        // Without UnityPurchasing.paid the purchase is expected to fail with PaymentDeclined,
        // leaving ShowAds at 1.
        Online();
        Wait(2.1f);
        Run("click No_Ads");
        Wait(0.2f);
        Assert.Contains("Store: purchase of " + Purchaser.RemoveAdnonConsumable + " asked", Output);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + Purchaser.RemoveAdnonConsumable + "', PurchaseFailureReason: PaymentDeclined", Output);
        Assert.False(Home.Loader.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("ShowAds"));
    }

    [Fact]
    public void RemoveAdsPaidStopsTheInterstitialsAndTheGift()
    {
        UnityPurchasing.paid = true;
        Online();
        Wait(2.1f);
        Run("click No_Ads");
        Wait(0.2f);
        Assert.Equal(0, PlayerPrefs.GetInt("ShowAds"));
        Run("click Game1");
        // With ShowAds at 0 the mode button logs "Interstitial is not Loaded yet" instead of
        // showing one. After relaunching, the gift is expected to be hidden 1 s in.
        Wait(1.2f);
        Assert.Equal(0, Count("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
        Assert.Contains("Interstitial is not Loaded yet", Output);
        Scenes.Start();
        Wait(1);
        Assert.False(Find("Gift").activeSelf);
    }

    [Fact]
    public void RestoreAsksTheStoreOnlyOnlineOnAnApplePlatform()
    {
        Wait(2.1f);
        Run("click Restore");
        Assert.Contains("Internet Nathi for Restore", Output);
        Online();
        // Online but on the default Android platform, Restore must not reach the store; only after
        // switching to IPhonePlayer is the restore asked for, and it leaves ShowAds at 1.
        Run("click Restore", "wait 0.1");
        Assert.DoesNotContain("Store: restore asked", Output);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Run("click Restore", "wait 0.1");
        Assert.Contains("Store: restore asked", Output);
        Assert.Contains("RestorePurchases continuing: False", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("ShowAds"));
    }

    [Fact]
    public void ShareOpensTheShareSheetWithTheStoreLink()
    {
        Wait(2.1f);
        Run("click Share_Game", "wait 0.05");
        Assert.True(Home.Button_click_sound.isPlaying);
        Assert.Contains("Java: android.content.Intent.setAction(\"android.intent.action.SEND\")", Output);
        Assert.Contains("Java: android.content.Intent.setType(\"text/plain\")", Output);
        // Exactly one output line may contain putExtra, and it must carry the game's name; Single
        // throws if there are none or several.
        Assert.Contains("Jump Game", Output.Split('\n').Single(l => l.Contains("putExtra")));
        Assert.Contains("https://play.google.com/store/apps/details?id=com.example.jumpgame", Output);
        Assert.Contains(".startActivity(", Output);
    }

    [Fact]
    public void RatingAFaceMarksItAndLowRatingsAskForFeedback()
    {
        Wait(3.1f);
        Run("esc");
        Assert.True(Home.Exit_Screen.activeSelf && Home.Layer.activeSelf);
        Transform faces = Home.Exit_Screen.transform.GetChild(0);
        GameObject feedback = Home.Layer.transform.GetChild(0).gameObject;
        Assert.False(feedback.activeSelf);

        // Face 1 moves Main_emoji onto exit-screen child 7, raises that face's label to y -75
        // against -67 for the others, and opens the feedback layer. Face 3 puts its label back at
        // -67, opens no feedback and sends the player to the market page.
        Run("click Rate_button_Click1", "wait 0.2");
        Assert.Equal("emoji1", Sprite(Home.Main_emoji));
        Assert.Equal(faces.GetChild(7).position, Home.Main_emoji.transform.position);
        Assert.Equal(-75, faces.GetChild(7).GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
        Assert.Equal(1f, faces.GetChild(7).GetChild(0).GetComponent<Text>().color.r);
        Assert.Equal(-67, faces.GetChild(6).GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
        Assert.True(feedback.activeSelf);
        Run("click Set_False");
        Assert.False(feedback.activeSelf);

        Run("click Rate_button_Click3", "wait 0.2");
        Assert.Equal("emoji3", Sprite(Home.Main_emoji));
        Assert.Equal(-67, faces.GetChild(7).GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
        Assert.False(feedback.activeSelf);
        Assert.Contains("Application.OpenURL: market://details?id=com.example.jumpgame", Output);
    }

    [Fact]
    public void ExitScreenOpensMoreGamesClosesAndQuits()
    {
        // Esc within the first second, while the splash is up, must not open the exit screen;
        // after 3.1 s it opens it, a second esc closes both it and Layer, and Quit sets
        // Engine.QuitRequested.
        Wait(1);
        Run("esc");
        Assert.False(Home.Exit_Screen.activeSelf);
        Wait(2.1f);
        Run("esc", "click More_Games", "wait 0.2");
        Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/developer?id=Example%20Game%20Studio&hl=en", Output);
        Run("esc");
        Assert.False(Home.Exit_Screen.activeSelf || Home.Layer.activeSelf);
        Run("esc", "click Quit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LaunchSchedulesAHundredNotificationsThreeDaysApart()
    {
        Wait(2);
        string[] lines = Output.Split('\n');
        int cancel = System.Array.FindIndex(lines, l => l.Contains("NotificationScheduler.CancelAll"));
        string[] sent = lines.Where(l => l.Contains("NotificationScheduler.SetNotification")).ToArray();
        Assert.Equal(100, sent.Length);
        Assert.True(cancel >= 0 && cancel < System.Array.IndexOf(lines, sent[0]));
        // 259200000 ms is 3 days (3 * 24 * 3600 * 1000). The hundredth notification is at
        // 25920000000 ms, which is 100 times that, or 300 days. CancelAll must be printed before
        // the first SetNotification.
        Assert.Contains(", 259200000, \"Jump Game\", \"It's been so long since you have played Jump Game Tap here to play now\"", sent[0]);
        Assert.EndsWith("\"app_icon\", \"event\", -16737793)", sent[0]);
        Assert.Contains(", 25920000000, ", sent[99]);
    }

    [Fact]
    public void GiftShowsTheInterstitialAndComesBackOnceItReloads()
    {
        // The gift is idle 0.2 s in; a click starts its destroy animation. By 0.55 s it is hidden
        // and one interstitial has been shown, and by 0.75 s after the click it is back.
        Wait(0.2f);
        GameObject gift = Find("Gift");
        Assert.True(gift.activeSelf);
        Assert.Equal("gift_icon_idel_Anim", gift.GetComponent<Animator>().state);
        Run("click Gift");
        Assert.Equal("gift_icon_destroy_Anim", gift.GetComponent<Animator>().state);
        Wait(0.55f);
        Assert.False(gift.activeSelf);
        Assert.Equal(1, Count("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
        Wait(0.2f);
        Assert.True(gift.activeSelf);
    }
}

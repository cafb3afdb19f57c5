/*
 * Tests the 3D box mode, which the home button Game1 opens, through the Player_Controller,
 * Object_Controller and UI_Controlller singletons. Jumps use a ratio of 12 and are measured along
 * x or z, depending on the direction move_mode holds. The tests cover the start state, scoring,
 * box recycling, diamonds, falls, side hits and continuing both offline and online. They also
 * cover pausing, giving up, reset, the character picker and the sound and share buttons. The
 * continue panel's children are reached by fixed child indexes through PanelBox.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// P1 to P9 of shared/JOBS.md: mode 1, the 3D box-jumping game.
public class PlaySceneTests : HostTest
{
    static Player_Controller Player => Player_Controller.Instance;
    static Object_Controller Boxes => Object_Controller.Instance;
    static UI_Controlller Ui => UI_Controlller.Instance;

    /// <summary>
    /// Inside it, child 2 is the score text, child 3's first child is a second score text, and
    /// child 5's first child is the Image whose fill counts down.
    /// </summary>
    static Transform PanelBox => Ui.Continue_Panel.transform.GetChild(1).GetChild(0);

    /// <summary>
    /// The fill starts between 0.01 and 0.5, reaches 1 after six seconds and stands still while the
    /// loader shows.
    /// </summary>
    static float Fill => PanelBox.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount;

    static AudioSource Source(int i) => Ui.Sounds.GetComponents<AudioSource>()[i];

    // From the home screen into PlayScene, its loading screen gone.
    void Enter()
    {
        // PlayScene is already active 1.2 s after the click, but its loading screen takes another
        // 1.2 s to go.
        Run("wait 2.1", "click Game1", "wait 1.2");
        Assert.Equal("PlayScene", Scene);
        Assert.True(Ui.Loading_Screen.activeSelf);
        Wait(1.2f);
    }

    static float ToNextBox()
    {
        Vector3 d = Boxes.Next_obj.transform.position - Player.Player.transform.position;
        // The boxes line up along x or z depending on move_mode, so only that axis is the jump
        // distance.
        return Player_Controller.move_mode == Player_Controller.Move_Mode.right ? d.x : d.z;
    }

    void Fall()
    {
        // This uses the next box's absolute x, which holds for a first jump only: the character
        // starts at the origin and the first next box lies along x.
        Jump(Boxes.Next_obj.transform.position.x / 2, 12);
        Wait(3.5f);
        Assert.True(Ui.Continue_Panel.activeSelf);
    }

    [Fact]
    public void StartShowsTheSavedCharacterOnTheFirstBox()
    {
        PlayerPrefs.SetInt("HighScore_1", 7);
        // Selecting character 2 makes the scene instantiate Player2.
        PlayerPrefs.SetInt("Selected_Player", 2);
        Enter();
        Assert.False(Ui.Loading_Screen.activeSelf);
        Assert.Equal("0", Ui.Score_text.text);
        Assert.Equal("7", Ui.High_Score_text.text);
        Assert.Equal("Player2(Clone)", Player.Player.name);
        Assert.Equal(Vector3.zero, Player.Player.transform.position);
        // The first box stands at y -2, under the character at the origin.
        Assert.Equal(new Vector3(0, -2, 0), Boxes.Current_obj.transform.position);
        Assert.InRange(Boxes.Next_obj.transform.position.x, 5.5f, 10f);
        Assert.True(Source(2).isPlaying && Source(2).loop);
        Assert.Equal("clip6", Source(2).clip.name);
        Assert.Equal(0.7f, Source(2).volume);
        Assert.Contains(Ui.Background.GetComponent<SpriteRenderer>().color, Ui.Background_color);
        // For 1080x1920 this is 10 + 12 * 0.4444 / 3 ≈ 11.778.
        Assert.Equal(10f + 12f * (1920f / 1080f - 4f / 3f) / 3f, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void JumpOntoTheNextBoxScoresAndBringsANewBox()
    {
        Enter();
        GameObject next = Boxes.Next_obj;
        Vector3 camera = Camera.main.transform.position;
        Jump(ToNextBox(), 12);
        // Right after the release the skin button is hidden and the marker has moved past local x
        // 200.
        Assert.False(Ui.Skin_Button.activeSelf);
        Assert.True(Find("Marker").transform.localPosition.x > 200);
        Wait(1.5f);
        Assert.Equal(1, Player.Score);
        Assert.Equal("1", Ui.Score_text.text);
        Assert.Equal("1", Ui.High_Score_text.text);
        Assert.Equal(1, PlayerPrefs.GetInt("HighScore_1"));
        Assert.Equal("+1", Player.Add_Score.transform.GetChild(0).GetComponent<TextMesh>().text);
        // Landing moves the old next box to current and makes a new next box 5.5 to 10.5 away.
        Assert.Same(next, Boxes.Current_obj);
        Assert.NotSame(next, Boxes.Next_obj);
        Assert.InRange(ToNextBox(), 5.5f, 10.5f);
        Assert.NotEqual(camera, Camera.main.transform.position);
    }

    [Fact]
    public void LandingOnTheSameBoxScoresNothingAndCanJumpAgain()
    {
        Enter();
        // A 0.5 jump lands back on the same box, which prints its message, scores nothing and lets
        // the character jump again.
        Jump(0.5f, 12);
        Wait(1);
        Assert.Contains("This is Current Box", Output);
        Assert.Equal(0, Player.Score);
        Assert.True(Player._Should_Player_Jump);
    }

    [Fact]
    public void OldestBoxGoesOnceFourStand()
    {
        Enter();
        GameObject first = Boxes.Current_obj;
        for (int i = 0; i < 3; i++)
        {
            Jump(ToNextBox(), 12);
            Wait(1.5f);
        }
        Assert.True(Player.Score >= 3);
        // After three landings four boxes stand, and the first was destroyed; Unity's overloaded
        // == makes a destroyed object equal null.
        Assert.Equal(4, Object.FindObjectsOfType<Destroy_Obj>().Length);
        Assert.True(first == null);
    }

    [Fact]
    public void DiamondOnTheNextBoxGivesItsPoints()
    {
        Enter();
        while (!Boxes.Next_obj.GetComponentsInChildren<diamond_rotation>().Any()) Boxes.Add_Diamond(0);
        GameObject diamond = Boxes.Next_obj.GetComponentsInChildren<diamond_rotation>()[0].gameObject;
        string kind = diamond.tag;
        Jump(ToNextBox(), 12);
        Wait(1);
        // The last character of the tag picks the points: "1" gives 5, "2" gives 10, "3" gives 20
        // and "4" gives 15. A tag ending in "3" gives index 2 and 20 points, and the score is
        // those points alone.
        int points = new[] { 5, 10, 20, 15 }["1234".IndexOf(kind.Last())];
        Assert.Equal(points, Player.Score);
        Assert.Equal("+" + points, Player.Add_Score.transform.GetChild(0).GetComponent<TextMesh>().text);
        Assert.True(diamond == null);
        // The effect name uses the index, not the tag digit, so a tag ending in "1" expects
        // Diamond_effect0(Clone).
        Assert.True(Find("Diamond_effect" + ("1234".IndexOf(kind.Last())) + "(Clone)"));
    }

    [Fact]
    public void FallingToTheGroundOpensTheContinuePanel()
    {
        Enter();
        // By 2 s the ground hit is printed, the music has switched to clip5 and every mesh of the
        // character is hidden; the panel follows by 3 s.
        Jump(Boxes.Next_obj.transform.position.x / 2, 12);
        Wait(2);
        Assert.Contains("Game Over Ground touched", Output);
        Assert.Equal("clip5", Source(2).clip.name);
        Assert.All(Player.Player.GetComponentsInChildren<MeshRenderer>(), m => Assert.False(m.enabled));
        Wait(1);
        Assert.True(Ui.Continue_Panel.activeSelf);
        Assert.Equal("SCORE  :  00", PanelBox.GetChild(2).GetComponent<Text>().text);
        Assert.Equal("00", PanelBox.GetChild(3).GetChild(0).GetComponent<Text>().text);
        Assert.InRange(Fill, 0.01f, 0.5f);
        Wait(6);
        Assert.Equal(1f, Fill);
        Assert.Equal(0f, Ui.Continue_Panel.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition.y);
    }

    [Fact]
    public void BoxSidePushesTheCharacterOff()
    {
        Enter();
        // This lands 2.05 short of the box centre, so the character hits the box's side, is pushed
        // off and reaches the ground.
        Jump(ToNextBox() - 1.5f - 0.55f, 12);
        Wait(1);
        Assert.Contains("Left side Collision....", Output);
        Wait(2);
        Assert.Contains("Game Over Ground touched", Output);
    }

    [Fact]
    public void ContinueOfflineSaysNoConnectionAndEscStopsTheLoader()
    {
        Enter();
        Fall();
        // Offline, at 0.3 s loader child 2 replaces child 0 and the audio is muted, and the fill
        // holds still until the loader closes by 2.4 s.
        Run("click Continue");
        Assert.True(Ui.Loader.activeSelf);
        Wait(0.3f);
        Assert.True(Ui.Loader.transform.GetChild(2).gameObject.activeSelf);
        Assert.False(Ui.Loader.transform.GetChild(0).gameObject.activeSelf);
        Assert.All(Ui.audio_sources, s => Assert.False(s.enabled));
        float fill = Fill;
        Wait(1);
        Assert.Equal(fill, Fill);
        Wait(1.1f);
        Assert.False(Ui.Loader.activeSelf);
        Assert.All(Ui.audio_sources, s => Assert.True(s.enabled));

        // A second attempt cancelled with esc at 0.3 s closes the loader, brings the audio back
        // and lets the fill move on.
        Run("click Continue", "wait 0.3", "esc", "wait 0.15");
        Assert.False(Ui.Loader.activeSelf);
        Assert.All(Ui.audio_sources, s => Assert.True(s.enabled));
        Assert.True(Fill > fill);
    }

    [Fact]
    public void ContinueOnlinePlaysTheVideoAndStandsTheCharacterAgain()
    {
        // Online comes before Enter so that the base URL is set before the scene makes any
        // request.
        Online();
        Enter();
        Fall();
        Run("click Continue", "wait 0.5");
        Assert.Contains("rewarded video YOUR_REWARDED_VIDEO_AD_UNIT_ID shown to its end", Output);
        // The home screen's ad script, destroyed with its scene, no longer answers the video.
        Assert.Equal(1, Count("HandleRewardBasedVideoClosed event received"));
        Assert.False(Ui.Continue_Panel.activeSelf || Ui.Loader.activeSelf);
        // The character stands again at the origin on its box, with its meshes shown and jumping
        // allowed.
        Assert.Equal(Vector3.zero, Player.Player.transform.position);
        Assert.All(Player.Player.GetComponentsInChildren<MeshRenderer>(), m => Assert.True(m.enabled));
        Assert.True(Player._Should_Player_Jump);
        Assert.True(Source(2).isPlaying);
        Assert.Equal("clip6", Source(2).clip.name);
        Jump(ToNextBox(), 12);
        Wait(1.5f);
        Assert.Equal(1, Player.Score);
    }

    [Fact]
    public void HomePausesAndGivingUpGoesHome()
    {
        Enter();
        Run("click Home", "wait 0.25");
        Assert.True(Ui.Giveup_Screen.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // A press made while the game is paused does not register as the finger being down.
        Run("press", "wait 0.5", "release");
        Assert.False(Player._MouseDown);
        Run("click Cancel_Giveup");
        Assert.False(Ui.Giveup_Screen.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // Esc opens the give-up screen and a second esc closes it again.
        Run("esc", "wait 0.25");
        Assert.True(Ui.Giveup_Screen.activeSelf);
        Run("esc");
        Assert.False(Ui.Giveup_Screen.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // By 1.05 s after giving up the interstitial line has been printed twice in all, and 0.1 s
        // later HomeScene is running its loading screen's reveal animation.
        Run("esc", "wait 0.25", "click GiveUp_Game");
        Assert.True(Ui.Loading_Screen.activeSelf);
        Wait(1.05f);
        Assert.Equal(2, Count("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
        Wait(0.1f);
        Assert.Equal("HomeScene", Scene);
        Assert.True(Find<Home_Scene_Manager>().Loading_Screen.activeSelf);
        Assert.Equal("Loading_Screen_Reve_Anim", Find<Home_Scene_Manager>().Loading_Screen.GetComponent<Animator>().state);
    }

    [Fact]
    public void ResetPlaysPlaySceneAgain()
    {
        Enter();
        Fall();
        // Kept to show that Reset loads a fresh controller, since Ui reads Instance again.
        UI_Controlller before = Ui;
        Run("click Reset");
        Assert.True(Ui.Loading_Screen.activeSelf);
        Wait(1.2f);
        Assert.Equal(2, Count("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
        Assert.Equal("PlayScene", Scene);
        Assert.NotSame(before, Ui);
        Assert.Equal("0", Ui.Score_text.text);
    }

    [Fact]
    public void PickerShowsLocksAndSelectsACharacter()
    {
        // The seeded high score decides which characters the picker shows as unlocked.
        PlayerPrefs.SetInt("HighScore_1", 450);
        Enter();
        Run("click Open_Player_Selection");
        Assert.True(Ui.PLayer_Selection_Panel.activeSelf);
        Assert.True(Ui.P_Selections[4].activeSelf);
        Assert.True(Ui.Selected_Button.activeSelf);
        Wait(0.3f);
        Assert.True(Ui.Snow.activeSelf);
        // While the picker is open, the first six canvas children are hidden; Close brings child 0
        // back.
        Assert.All(Enumerable.Range(0, 6), i => Assert.False(Ui.Canvas.transform.GetChild(i).gameObject.activeSelf));

        // Dragging 540 moves the strip to character 1 at anchored x -180, while the drag of -360
        // later reaches a locked one.
        Run("drag 540", "wait 1");
        Assert.Equal(-180, Ui.PLayer_Selection_Panel.transform.GetChild(9).GetChild(0).GetComponent<RectTransform>().anchoredPosition.x, 0);
        Assert.True(Ui.P_Selections[1].activeSelf && !Ui.P_Selections[4].activeSelf);
        Assert.True(Ui.Select_Button.activeSelf && !Ui.Lock.activeSelf);
        Run("click Select_Player", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Selected_Player"));
        Assert.Equal("Player1(Clone)", Player.Player.name);
        Assert.True(Ui.Selected_Button.activeSelf);

        Run("drag -360", "wait 1");
        Assert.True(Ui.Lock.activeSelf && !Ui.Select_Button.activeSelf && !Ui.Selected_Button.activeSelf);
        Assert.Equal("Get High Score up to 800 to get unlock this Player", Ui.Lock.GetComponent<Text>().text);

        Run("click Close", "wait 0.5");
        Assert.False(Ui.PLayer_Selection_Panel.activeSelf || Ui.Snow.activeSelf);
        Assert.True(Ui.Canvas.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void SoundButtonTogglesSoundUnlessTheFingerIsDown()
    {
        Enter();
        Run("click Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("sound_off", Ui.Sound_button.GetComponent<Image>().sprite.name);
        Run("click Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("sound_on", Ui.Sound_button.GetComponent<Image>().sprite.name);
        // While the finger is down, clicking Sound does not toggle it.
        Run("press", "click Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        // The share button prints the store link.
        Run("release", "click Share_Game", "wait 0.05");
        Assert.Contains("https://play.google.com/store/apps/details?id=com.example.jumpgame", Output);
    }
}

/*
 * Tests the two 2D pillar modes, which the home buttons Game2 and Game3 open, through the
 * Player_Controller_2 and UI_Controller_2 singletons. Each test enters through Enter and moves the
 * boy with Jump at a pressure-to-distance ratio of 8. It then checks the score, the Destroy_Obj
 * pillars, the camera and the panels. The theories run the same checks in both scenes. Fall and
 * NextPillar measure every jump from where the boy stands right now.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Q1 to Q5 of shared/JOBS.md: modes 2 and 3, the 2D pillar-jumping game in PlayScene2 and PlayScene3.
public class PillarTests : HostTest
{
    /// <summary>
    /// These accessors read Instance on every use, so after a scene reload they return the new
    /// scene's objects.
    /// </summary>
    static Player_Controller_2 Player => Player_Controller_2.Instance;
    static UI_Controller_2 Ui => UI_Controller_2.Instance;
    static Transform Boy => Player.Player_2d.transform;

    /// <summary>
    /// The sprite at child index 2 of the main camera; tests check its blue channel during a fall
    /// and its full colour after a continue.
    /// </summary>
    static Color Backdrop => Camera.main.transform.GetChild(2).GetComponent<SpriteRenderer>().color;

    // From the home screen into the mode's scene, its loading screen gone.
    void Enter(string button)
    {
        // At 1.6 s after the click the loading screen is still up; 1.2 s later it has gone.
        Run("wait 2.1", "click " + button, "wait 1.6");
        Assert.True(Ui.Loading_Screen.activeSelf);
        Wait(1.2f);
    }

    /// <summary>
    /// Keeps only pillars more than 0.5 right of the boy, which drops the one he stands on, and
    /// takes the nearest; First throws if there is none.
    /// </summary>
    static Transform NextPillar() =>
        Object.FindObjectsOfType<Destroy_Obj>().Select(d => d.transform).Where(p => p.position.x > Boy.position.x + 0.5f).OrderBy(p => p.position.x).First();

    void Fall()
    {
        // Jumping half the distance lands in the gap between pillars.
        Jump((NextPillar().position.x - Boy.position.x) / 2, 8);
        Wait(2.5f);
        Assert.True(Ui.Continue_Panel.activeSelf);
    }

    [Theory]
    [InlineData("Game2", "PlayScene2", "HighScore_2")]
    [InlineData("Game3", "PlayScene3", "HighScore_3")]
    public void StartPutsTheBoyOnTheFirstOfTenPillars(string button, string scene, string highScore)
    {
        // Seeds a saved high score so the test can see the UI read it at start.
        PlayerPrefs.SetInt(highScore, 5);
        Enter(button);
        Assert.Equal(scene, Scene);
        Assert.False(Ui.Loading_Screen.activeSelf);
        Assert.Equal("0", Ui.Score_Text_2.text);
        Assert.Equal("5", Ui.High_Score_Text_2.text);
        Assert.Equal(new Vector3(-2.5f, -0.5f, 0), Boy.position);
        Transform[] pillars = Object.FindObjectsOfType<Destroy_Obj>().Select(d => d.transform).OrderBy(p => p.position.x).ToArray();
        Assert.Equal(10, pillars.Length);
        Assert.Equal(Boy.position, pillars[0].position);
        // Zip pairs each pillar with the one before it to get the rise between them: 0.5 to 1.75
        // in PlayScene2, and exactly 0 in PlayScene3, where the pillars are level.
        Assert.All(pillars.Skip(1).Zip(pillars, (b, a) => b.position.y - a.position.y), rise => Assert.InRange(rise, scene == "PlayScene2" ? 0.5f : 0, scene == "PlayScene2" ? 1.75f : 0));
        AudioSource music = Ui.Sounds.GetComponents<AudioSource>()[2];
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal(0.8f, music.volume);
        // For 1080x1920 the aspect term is 1.7778 - 1.3333 = 0.4444, so the size is 5 + 10 *
        // 0.4444 / 5 ≈ 5.889, and the background's y scale is 2 * 5.889 / 9.6 ≈ 1.227.
        Assert.Equal(5f + 10f * (1920f / 1080f - 4f / 3f) / 5f, Camera.main.orthographicSize, 3);
        Assert.Equal(2 * Camera.main.orthographicSize / 9.6f, Find("Background").transform.localScale.y, 3);
    }

    [Theory]
    [InlineData("Game2", "HighScore_2")]
    [InlineData("Game3", "HighScore_3")]
    public void JumpsOntoPillarsScoreOneOnTheBlockAndTwoOnTheRedCentre(string button, string highScore)
    {
        Enter(button);
        // The mountain's start is recorded so the end of the test can check that it moved left as
        // the boy went right.
        Vector3 mountain = button == "Game3" ? Find("mount1").transform.localPosition : Vector3.zero;
        Transform target = NextPillar();
        // Landing 0.45 right of the centre scores 1; the exact-centre landing after it scores 2
        // and shows the ring and star effects, for 3 in all.
        Jump(target.position.x + 0.45f - Boy.position.x, 8);
        Wait(1.5f);
        Assert.Equal(target.position.y, Boy.position.y, 3);
        Assert.Equal(1, Player.Score_2);
        Assert.Equal("+1", Player.Add_Score.GetComponent<TextMesh>().text);
        target = NextPillar();
        Jump(target.position.x - Boy.position.x, 8);
        Wait(1.5f);
        Assert.Equal(3, Player.Score_2);
        Assert.Equal("+2", Player.Add_Score.GetComponent<TextMesh>().text);
        Assert.True(Player.Ring_Effect.activeSelf && Player.Star_Effect.activeSelf);
        Assert.Equal("3", Ui.Score_Text_2.text);
        Assert.Equal("3", Ui.High_Score_Text_2.text);
        Assert.Equal(3, PlayerPrefs.GetInt(highScore));
        // The camera follows the boy to within 0.25 on x.
        Assert.InRange(Camera.main.transform.position.x, Boy.position.x - 0.25f, Boy.position.x + 0.25f);
        if (button == "Game3") Assert.True(Find("mount1").transform.localPosition.x < mountain.x);
    }

    [Fact]
    public void OldPillarsGoAndNewOnesComeOncePastTheFourth()
    {
        Enter("Game2");
        // The farthest pillar before any jump, used to prove that new pillars appear beyond it.
        float last = Object.FindObjectsOfType<Destroy_Obj>().Max(d => d.transform.position.x);
        for (int i = 0; i < 3; i++)
        {
            Jump(NextPillar().position.x - Boy.position.x, 8);
            Wait(1.5f);
        }
        // Three centre landings at 2 points each.
        Assert.Equal(3 * 2, Player.Score_2);
        Assert.Equal(10, Object.FindObjectsOfType<Destroy_Obj>().Length);
        // A smallest x above -2 means the first pillar at -2.5 has been removed, while the count
        // stays at ten.
        Assert.True(Object.FindObjectsOfType<Destroy_Obj>().Min(d => d.transform.position.x) > -2);
        Assert.True(Object.FindObjectsOfType<Destroy_Obj>().Max(d => d.transform.position.x) > last);
    }

    [Theory]
    [InlineData("Game2")]
    [InlineData("Game3")]
    public void JumpIntoAGapFallsAndOpensTheContinuePanel(string button)
    {
        Enter(button);
        Jump((NextPillar().position.x - Boy.position.x) / 2, 8);
        Wait(0.75f);
        Assert.Equal("boy_fall", Boy.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        // Only PlayScene2 darkens the backdrop to this blue value by 0.75 s into the fall.
        if (button == "Game2") Assert.Equal(0.1886792f, Backdrop.b, 4);
        Wait(1);
        // The boy is below -19 by 1.75 s, and the panel appears only between 1.75 s and 2.35 s.
        Assert.True(Boy.position.y < -19);
        Assert.False(Ui.Continue_Panel.activeSelf);
        Wait(0.6f);
        Assert.True(Ui.Continue_Panel.activeSelf);
        Assert.Equal("SCORE  :  00", Ui.Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text);
        Wait(6);
        // Six seconds later, child 2 of the panel has settled at anchored y 0.
        Assert.Equal(0f, Ui.Continue_Panel.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition.y);
    }

    [Fact]
    public void ContinueOfflineSaysNoConnectionThenOnlineStandsTheBoyOnHisLastPillar()
    {
        Enter("Game2");
        Vector3 start = Boy.position;
        Fall();
        // No Online call has been made yet, so the continue attempt shows loader child 2 and mutes
        // every audio source, and by 2.4 s the loader has gone with the panel still open.
        Run("click Continue", "wait 0.3");
        Assert.True(Ui.Loader.transform.GetChild(2).gameObject.activeSelf);
        Assert.All(Ui.audio_sources, s => Assert.False(s.enabled));
        Wait(2.1f);
        Assert.False(Ui.Loader.activeSelf);
        Assert.True(Ui.Continue_Panel.activeSelf);

        // Once a listener answers, the continue closes the panel and stands the boy back on his
        // first pillar, since he fell on his first jump.
        Online();
        Run("click Continue", "wait 0.4");
        Assert.False(Ui.Continue_Panel.activeSelf);
        Assert.Equal(start, Boy.position);
        Assert.Equal("boy", Boy.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        // Compares formatted strings so that float noise below the printed precision cannot fail
        // the check.
        Assert.Equal(new Color(0.5f, 0.9f, 1f, 1f).ToString(), Backdrop.ToString());
        Assert.True(Ui.audio_sources[2].isPlaying);
        Jump(NextPillar().position.x - Boy.position.x, 8);
        Wait(1.5f);
        // The score was 0 before the fall, so 2 is one centre landing.
        Assert.Equal(2, Player.Score_2);
    }

    [Fact]
    public void PauseSoundAndGiveUpOnTheSecondController()
    {
        Enter("Game3");
        // Home pauses the game with timeScale 0 and esc resumes it; two Sound clicks leave Sound
        // at 1.
        Run("click Home", "wait 0.25");
        Assert.True(Ui.Giveup_Screen.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Run("esc");
        Assert.False(Ui.Giveup_Screen.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Run("click Sound");
        Assert.Equal("sound_off", Ui.Sound_button.GetComponent<Image>().sprite.name);
        Run("click Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Run("esc", "wait 0.25", "click Cancel_Giveup");
        Assert.False(Ui.Giveup_Screen.activeSelf);
        Run("click Home", "wait 0.25", "click GiveUp_Game", "wait 1.2");
        Assert.Equal("HomeScene", Scene);
    }

    [Fact]
    public void ResetPlaysTheModeAgain()
    {
        Enter("Game3");
        Fall();
        // Reset reloads PlayScene3 with play_mode set to second and the score and boy back at
        // their start.
        Run("click Reset", "wait 1.2");
        Assert.Equal("PlayScene3", Scene);
        Assert.Equal(Game_Mode.Play_Mode.second, Game_Mode.play_mode);
        Assert.Equal(0, Player.Score_2);
        Assert.Equal(new Vector3(-2.5f, -0.5f, 0), Boy.position);
    }
}

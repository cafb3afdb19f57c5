/*
 * Drives the in-game screen as a singleton set in Awake. Start loads the saved scores, sound
 * setting and character choice from PlayerPrefs, fills the audio sources and character previews,
 * and starts the looping music. Button handlers and the Escape key in Update open and close the
 * character picker, the give-up prompt and the continue panel, and pause play through
 * Time.timeScale where needed. Quitting and restarting both show the loading screen, set the ad
 * script's flags, show an interstitial and then load a scene. The continue flow disables all audio
 * and requests a rewarded video, and the continue panel's fill bar holds still while Loader is
 * active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class UI_Controlller : MonoBehaviour
{
    /// <summary>
    /// Public static handle set in Awake; a later Awake on another instance replaces it.
    /// </summary>
    public static UI_Controlller Instance;
    public GameObject Bg1, Snow;
    public GameObject Canvas;
    public Text Score_text, High_Score_text;
    public GameObject Background, Skin_Button;
    public GameObject PLayer_Selection_Panel, Continue_Panel, Loader, Loading_Screen, Sounds, Sound_button, Banner, Giveup_Screen, Padado;
    public List<GameObject> P_Selections = new List<GameObject>();
    public List<AudioClip> audio_clips = new List<AudioClip>();
    /// <summary>
    /// Hidden from the Inspector and filled in Start from the AudioSource components on Sounds, in
    /// component order; Play_Music indexes it 0, 1 and 2, so Sounds needs at least three.
    /// </summary>
    [HideInInspector] public List<AudioSource> audio_sources = new List<AudioSource>();
    public List<Color> Background_color = new List<Color>();
    public Sprite sound_on, sound_off;
    /// <summary>
    /// Character index used by Select_Player and Check_Player_Lock_Unlock; Start loads it from
    /// Selected_Player, with a default of 4.
    /// </summary>
    public int Player_Number;
    GameObject content;
    public GameObject Lock, UnLock;
    public GameObject Select_Button, Selected_Button;
    /// <summary>
    /// Unlock threshold per character index, compared against HighScore_1; index 4 needs 0, so that
    /// character is always unlocked and matches the default selection of 4.
    /// </summary>
    int[] compare_score = { 200, 400, 600, 800, 0, 1000, 1200, 1600, 1800, 2000 };

    void Awake()
    {
        Instance = this;
        // Random.Range with ints excludes the upper bound, so any index from 0 to Count - 1 can be
        // picked; an empty list makes the index out of range.
        Background.GetComponent<SpriteRenderer>().color = Background_color[Random.Range(0, Background_color.Count)];
    }

    void Start()
    {

        Loading_Screen.SetActive(true);
        // The last argument 0 starts the clip from its beginning; Set_False_Loading_Screen hides
        // the screen 1.1 s later.
        Loading_Screen.GetComponent<Animator>().Play("Loading_Screen_Reve_Anim", -1, 0f);
        StartCoroutine(Set_False_Loading_Screen());

        PLayer_Selection_Panel.SetActive(false);
        Continue_Panel.SetActive(false);
        Score_text.text = "0";

        High_Score_text.text = (PlayerPrefs.GetInt("HighScore_1", 0)).ToString();
        Player_Number = PlayerPrefs.GetInt("Selected_Player", 4);
        // Scroll content of the picker; Open_Player_Selection moves it in steps of 180 units per
        // character.
        content = PLayer_Selection_Panel.transform.GetChild(9).GetChild(0).gameObject;

        // Must run before the Play_Music call below, which reads audio_sources[2].
        foreach (AudioSource source in Sounds.GetComponents<AudioSource>())
        {
            audio_sources.Add(source);
        }

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Sound_button.GetComponent<Image>().sprite = sound_on;
        }
        else
        {
            Sound_button.GetComponent<Image>().sprite = sound_off;
        }

        // Unlock flags are refreshed first so the lock check that follows sees the current high
        // score.
        Check_Player_Unlock();
        Check_Player_Lock_Unlock();

        Play_Music(2, 6);

        // Loads prefabs p_selection_1 to p_selection_10 as hidden previews, so P_Selections[i]
        // matches character index i.
        for (int i = 0; i < 10; i++)
        {
            GameObject go=Instantiate(Resources.Load("p_selection_" + (i + 1))) as GameObject;
            go.SetActive(false);
            P_Selections.Add(go);
        }
    }

    IEnumerator Set_False_Loading_Screen()
    {
        yield return new WaitForSeconds(1.1f);
        Loading_Screen.SetActive(false);
    }

    void Check_Player_Unlock()
    {
        for (int i = 0; i < 10; i++)
        {
            // Flags are only ever set to 1, never cleared; for example, a high score of 650 sets
            // player0, player1, player2 and player4 (thresholds 200, 400, 600 and 0).
            if (PlayerPrefs.GetInt("HighScore_1", 0) >= compare_score[i])
            {
                PlayerPrefs.SetInt("player" + (i) + "_lock", 1);
            }
        }
    }

    void Update()
    {
        // Branches are checked in order: loader, then picker, then opening the give-up prompt when
        // nothing is open, then closing it; while only the continue panel or loading screen is up,
        // Escape does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Loader.activeSelf)
            {
                // Stopping the video and hiding Loader lets Continue_Anim advance again; audio
                // comes back 0.1 s later.
                GoogleMobileAdsDemoScript.Instance.Stop_RewardBased_video();
                Loader.SetActive(false);
                StartCoroutine(Set_true_AudioSource_1());
            }
            else if (PLayer_Selection_Panel.activeSelf)
            {
                PLayer_Selection_Panel.GetComponent<Animator>().Play("Player_Selection_Reve_Anim", -1, 0f);
                StartCoroutine(False_Player_Selection_Screen());
                // The snow coroutines are started by name so they can be stopped by name; stopping
                // snow_visible keeps a pending show from firing after the close.
                StopCoroutine("snow_visible");
                StartCoroutine("snow_disable");
            }
            else if (!PLayer_Selection_Panel.activeSelf && !Continue_Panel.activeSelf && !Giveup_Screen.activeSelf && !Loading_Screen.activeSelf)
            {
                StartCoroutine(Home_1());
            }
            else if (Giveup_Screen.activeSelf)
            {
                // Restores the time scale that Home_1 set to 0.
                Time.timeScale = 1f;
                Giveup_Screen.SetActive(false);
            }
        }
    }




    /// <summary>
    /// i picks the audio source and j the clip; source 2 is gated by the Music setting and every
    /// other source by Sound.
    /// </summary>
    public void Play_Music(int i, int j)
    {
        if (i == 2)
        {
            if (PlayerPrefs.GetInt("Music", 1) == 1)
            {
                audio_sources[i].clip = audio_clips[j];
                audio_sources[i].Play();
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
            {
                audio_sources[i].clip = audio_clips[j];
                audio_sources[i].Play();
            }
        }

        // Volume and loop are set even when the setting blocked playback; clip 6 loops at 0.7, as
        // in Play_Music(2, 6) from Start, and every other clip plays once at full volume.
        if (j == 6)
        {
            audio_sources[i].volume = 0.7f;
            audio_sources[i].loop = true;
        }
        else
        {
            audio_sources[i].volume = 1f;
            audio_sources[i].loop = false;
        }
    }


    public void Home()
    {
        Play_Music(0, 0);
        StartCoroutine(Home_1());
    }

    IEnumerator Home_1()
    {
        // The wait comes before the pause because WaitForSeconds uses scaled time and would never
        // end at a time scale of 0.
        yield return new WaitForSeconds(0.2f);
        Time.timeScale = 0f;
        Giveup_Screen.SetActive(true);
    }

    public void Cancel_Giveup()
    {
        Time.timeScale = 1f;
        Play_Music(0, 0);
        Giveup_Screen.SetActive(false);
    }

    public void GiveUp_Game()
    {
        StartCoroutine(GiveUp_Game_1());
    }

    IEnumerator GiveUp_Game_1()
    {
        // The guard keeps repeated taps from starting a second load while the loading screen is
        // up.
        if (!Loading_Screen.activeSelf)
        {
            // The time scale goes back to 1 first, because the give-up prompt left it at 0 and the
            // scaled waits below would otherwise never finish.
            Time.timeScale = 1f;
            Play_Music(0, 0);
            Loading_Screen.SetActive(true);
            Loading_Screen.GetComponent<Animator>().Play("Loading_Screen_Anim", -1, 0f);
            GoogleMobileAdsDemoScript.Instance.HideBannerAds();
            // Same ad-flag combination as Reset_1: only _only_interstitial is set.
            GoogleMobileAdsDemoScript.Instance._only_interstitial = true;
            GoogleMobileAdsDemoScript.Instance._home = false;
            GoogleMobileAdsDemoScript.Instance._game1 = false;
            GoogleMobileAdsDemoScript.Instance._game2 = false;
            // Waits 1 s while the loading animation plays, shows the interstitial, then loads
            // HomeScene 0.1 s later.
            yield return new WaitForSeconds(1f);
            GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
            yield return new WaitForSeconds(0.1f);
            SceneManager.LoadScene("HomeScene");
        }

    }


    public void Share_Game()
    {
        Play_Music(0, 0);
        StartCoroutine(Game_Mode.Share_Game_1());
    }

    public void Sound()
    {
        // Taps are ignored while Player_Controller reports _MouseDown.
        if (!Player_Controller.Instance._MouseDown)
        {
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
            {
                PlayerPrefs.SetInt("Sound", 0);
                Sound_button.GetComponent<Image>().sprite = sound_off;
            }
            else
            {
                PlayerPrefs.SetInt("Sound", 1);
                Sound_button.GetComponent<Image>().sprite = sound_on;
                // Called after the setting turns to 1, so the sound is heard only when switching
                // on.
                Play_Music(0, 0);
            }
        }
    }

    public void Open_Player_Selection()
    {
        Play_Music(0, 0);
        StartCoroutine("snow_visible");
        PLayer_Selection_Panel.SetActive(true);
        PLayer_Selection_Panel.GetComponent<Animator>().Play("Player_Selection_Anim", -1, 0f);
        // Old listeners are removed first so reopening the picker does not stack close handlers on
        // child 2's button.
        PLayer_Selection_Panel.transform.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
        PLayer_Selection_Panel.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(() =>
        {
            Play_Music(0, 0);
            PLayer_Selection_Panel.GetComponent<Animator>().Play("Player_Selection_Reve_Anim", -1, 0f);
            StartCoroutine(False_Player_Selection_Screen());
            StopCoroutine("snow_visible");
            StartCoroutine("snow_disable");
        });

        // Scrolls to the saved character; for example, the default character 4 gives x = -720.
        content.GetComponent<RectTransform>().anchoredPosition = new Vector2(-(PlayerPrefs.GetInt("Selected_Player", 4) * 180), 0);
        P_Selections[PlayerPrefs.GetInt("Selected_Player", 4)].SetActive(true);
    }
    IEnumerator False_Player_Selection_Screen()
    {
        // The 0.4 s wait lets the reverse animation play before the panel is hidden.
        yield return new WaitForSeconds(0.4f);
        PLayer_Selection_Panel.SetActive(false);
    }

    IEnumerator snow_visible()
    {
        yield return new WaitForSeconds(0.25f);
        Bg1.SetActive(true);
        Snow.SetActive(true);
        // After a 0.25 s delay, hides the first six canvas children behind the picker;
        // snow_disable shows them again.
        for (int i = 0; i < 6; i++)
        {
            Canvas.transform.GetChild(i).gameObject.SetActive(false);
        }
        P_Selections[PlayerPrefs.GetInt("Selected_Player", 4)].GetComponent<Animator>().enabled = true;

    }

    IEnumerator snow_disable()
    {
        Bg1.SetActive(false);
        Snow.SetActive(false);
        // Background and snow go at once; the six canvas children return 0.1 s later.
        yield return new WaitForSeconds( 0.1f );
        for (int i = 0; i < 6; i++)
        {
            Canvas.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void Select_Player()
    {
        // Uses Player_Number as set elsewhere: the current player object is destroyed and replaced
        // by Players[Player_Number], held kinematic, and the choice is saved.
        Play_Music(0, 0);
        Destroy(Player_Controller.Instance.Player);
        Player_Controller.Instance.Player = Instantiate(Player_Controller.Instance.Players[Player_Number]);
        Player_Controller.Instance.Player.GetComponent<Rigidbody>().isKinematic = true;
        PlayerPrefs.SetInt("Selected_Player", Player_Number);
        Select_Button.SetActive(false);
        Selected_Button.SetActive(true);
    }

    public void Check_Player_Lock_Unlock()
    {
        // Three states: unlocked and saved as selected shows Selected_Button; unlocked but not
        // selected shows Select_Button; locked hides both and prints the threshold, for example
        // 200 for player 0.
        if (PlayerPrefs.GetInt("player" + Player_Number + "_lock", 0) == 1)
        {
            if (PlayerPrefs.GetInt("Selected_Player", 4) == Player_Number)
            {
                Lock.SetActive(false);
                UnLock.SetActive(true);
                Select_Button.SetActive(false);
                Selected_Button.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
                UnLock.SetActive(true);
                Select_Button.SetActive(true);
                Selected_Button.SetActive(false);
            }
        }
        else
        {
            Lock.SetActive(true);
            UnLock.SetActive(false);
            Select_Button.SetActive(false);
            Selected_Button.SetActive(false);
            Lock.GetComponent<Text>().text = "Get High Score up to " + compare_score[Player_Number] + " to get unlock this Player";
        }
    }

    public void Reset()
    {
        Play_Music(0, 0);
        // Reset_1 sets the same ad flags as GiveUp_Game_1, then reloads the active scene after the
        // interstitial.
        Loading_Screen.SetActive(true);
        Loading_Screen.GetComponent<Animator>().Play("Loading_Screen_Anim", -1, 0f);
        StartCoroutine(Reset_1());
    }

    IEnumerator Reset_1()
    {
        GoogleMobileAdsDemoScript.Instance.HideBannerAds();
        GoogleMobileAdsDemoScript.Instance._only_interstitial = true;
        GoogleMobileAdsDemoScript.Instance._home = false;
        GoogleMobileAdsDemoScript.Instance._game1 = false;
        GoogleMobileAdsDemoScript.Instance._game2 = false;
        yield return new WaitForSeconds(1f);
        GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Continue()
    {
        Play_Music(0, 0);
        // Loader shows children 0 and 1 and hides child 2 while the rewarded video is requested;
        // Continue_Anim holds its fill as long as Loader is active.
        Loader.SetActive(true);
        Loader.transform.GetChild(0).gameObject.SetActive(true);
        Loader.transform.GetChild(1).gameObject.SetActive(true);
        Loader.transform.GetChild(2).gameObject.SetActive(false);
        Loader.GetComponent<Loader>().Start_Anim();
        StartCoroutine(Set_false_AudioSource());
    }


    IEnumerator Set_false_AudioSource()
    {
        // After 0.2 s every audio source is disabled, the ad flags switch to _game1 only, and the
        // rewarded video is requested; Set_true_AudioSource or Set_true_AudioSource_1 turns audio
        // back on.
        yield return new WaitForSeconds(0.2f);
        foreach (AudioSource source in audio_sources)
        {
            source.enabled = false;
        }
        GoogleMobileAdsDemoScript.Instance._only_interstitial = false;
        GoogleMobileAdsDemoScript.Instance._home = false;
        GoogleMobileAdsDemoScript.Instance._game1 = true;
        GoogleMobileAdsDemoScript.Instance._game2 = false;
        GoogleMobileAdsDemoScript.Instance.Show_RewardBased_Video();
    }

    public void Continue_1()
    {
        // Audio returns 0.1 s later, with the looping music restarted.
        StartCoroutine(Set_true_AudioSource());
        Continue_Panel.SetActive(false);
        // This works because Open_Continue_Panel_1 starts Continue_Anim by name; it stops the fill
        // before it reaches 1.
        StopCoroutine("Continue_Anim");
        Game_Mode.player_mode = Game_Mode.Player_Mode.running;
        // Restores the player at Player_Last_po: meshes shown, child 1 hidden, physics kinematic,
        // animator off, rotation zeroed, and _Should_Player_Jump set.
        MeshRenderer[] Meshs = Player_Controller.Instance.Player.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer Mesh in Meshs)
        {
            Mesh.enabled = true;
        }
        Player_Controller.Instance.Player.transform.GetChild(1).gameObject.SetActive(false);
        Player_Controller.Instance.Player.GetComponent<Rigidbody>().isKinematic = true;
        Player_Controller.Instance.Player.GetComponent<Animator>().enabled = false;
        Player_Controller.Instance.Player.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        Player_Controller.Instance.Player.transform.position = Player_Controller.Instance.Player_Last_po;
        Player_Controller.Instance._Should_Player_Jump = true;
    }

    IEnumerator Set_true_AudioSource()
    {
        yield return new WaitForSeconds(0.1f);
        foreach (AudioSource source in audio_sources)
        {
            source.enabled = true;
        }
        Play_Music(2,6);
    }

    public IEnumerator Set_true_AudioSource_1()
    {
        yield return new WaitForSeconds(0.1f);
        foreach (AudioSource source in audio_sources)
        {
            source.enabled = true;
        }

        // Clip 7 restarts only while the fill is below 0.95, so a fill that has nearly finished
        // stays silent.
        if (Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Image>().fillAmount < 0.95f)
        {
            Play_Music(1, 7);
        }
    }

    public IEnumerator Open_Continue_Panel()
    {
        // The body runs unless both the give-up screen and the loading screen are active.
        if (!Giveup_Screen.activeSelf || !Loading_Screen.activeSelf)
        {
            GoogleMobileAdsDemoScript.Instance._only_interstitial = false;
            GoogleMobileAdsDemoScript.Instance._home = false;
            GoogleMobileAdsDemoScript.Instance._game1 = true;
            GoogleMobileAdsDemoScript.Instance._game2 = false;
            yield return new WaitForSeconds(1f);
            Open_Continue_Panel_1();
        }
    }

    public void Open_Continue_Panel_1()
    {
        // The flags are set here too, so callers that skip the 1 s coroutine get the same ad
        // state.
        GoogleMobileAdsDemoScript.Instance._only_interstitial = false;
        GoogleMobileAdsDemoScript.Instance._home = false;
        GoogleMobileAdsDemoScript.Instance._game1 = true;
        GoogleMobileAdsDemoScript.Instance._game2 = false;
        Padado.SetActive(false);
        Continue_Panel.SetActive(true);
        // Fill 0 and button y -100 are the starting points that Continue_Anim and Continue_Anim_1
        // count up from.
        Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = 0f;
        Continue_Panel.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -100f);
        StartCoroutine("Continue_Anim");

        if (!Giveup_Screen.activeSelf && !Loading_Screen.activeSelf)
        {
            Play_Music(1, 7);
        }
        // A score or high score of 0 is printed as 00.
        if (Player_Controller.Instance.Score == 0)
        {
            Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text = "SCORE  :  " + "00";
        }
        else
        {
            Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text = "SCORE  :  " + Player_Controller.Instance.Score.ToString();
        }
        if (PlayerPrefs.GetInt("HighScore_1", 0) == 0)
        {
            Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = "00";
        }
        else
        {
            Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = (PlayerPrefs.GetInt("HighScore_1", 0)).ToString();
        }
    }


    IEnumerator Continue_Anim()
    {
        // Adds 0.003 per frame from the starting fill, so a fill starting at 0 takes about 334
        // frames; while Loader is active, each pass logs and waits 0.01 s without advancing.
        float x = Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Image>().fillAmount;

        while (x < 1f)
        {
            if (!Loader.activeSelf)
            {
                Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = x;
                x += 0.003f;

                // Breaks at 1 without writing that value; the fill is set to exactly 1 after the
                // loop.
                if (x >= 1)
                {
                    break;
                }

                yield return new WaitForEndOfFrame();
            }
            else
            {
                print("Loading...........");
                yield return new WaitForSeconds(0.01f);
            }
        }
        Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = 1f;
        // Source 1, started with clip 7 when the panel opened, stops once the fill completes; then
        // child 2 slides up.
        audio_sources[1].Stop();

        StartCoroutine(Continue_Anim_1());
    }

    IEnumerator Continue_Anim_1()
    {
        GameObject continu = Continue_Panel.transform.GetChild(2).gameObject;
        // Moves 10 units per frame through -100, -90 and so on to 0, eleven frames, and stops
        // there because 10 fails y < 5.
        float y = -100f;

        while (y < 5f)
        {
            continu.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, y);
            y += 10f;
            yield return new WaitForEndOfFrame();
        }
        audio_sources[1].Stop();
    }
}

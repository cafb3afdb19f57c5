/*
 * Runs the in-game UI for a play scene: it shows the score and the stored high score for the
 * current play mode, toggles sound, and drives the give-up, restart and continue flows. Start
 * fills audio_sources from the Sounds object, and Play_Music indexes both that list and
 * audio_clips, so those calls depend on Start having run. The continue flow runs in this order:
 * Open_Continue_Panel_1 starts the Continue_Anim countdown, Continue turns audio off and requests
 * a rewarded video, and Continue_1 puts the player back and stops the countdown. In Update, Escape
 * backs out of whichever overlay is active.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_Controller_2 : MonoBehaviour
{

    #region vars

    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static UI_Controller_2 Instance;

    public Text Score_Text_2, High_Score_Text_2;   
    
    public GameObject Continue_Panel;

    public GameObject Loader;

    public GameObject Loading_Screen;

    public GameObject Sounds;

    public GameObject Sound_button;

    public GameObject Banner;

    public GameObject Giveup_Screen;

    public GameObject Padado;

    public Sprite sound_on, sound_off;

    public List<AudioClip> audio_clips = new List<AudioClip>();
    /// <summary>
    /// The code uses the slots by index: 2 plays music under the "Music" preference, 1 plays the
    /// countdown clip 7, and 0 plays clip 0 under the "Sound" preference.
    /// </summary>
    [HideInInspector] public List<AudioSource> audio_sources = new List<AudioSource>();

    #endregion

    #region BuiltIn

    private void Start() {

        Instance = this;

        Score_Text_2.text = "0";

        // The play mode picks the key: first reads "HighScore_2" and second reads "HighScore_3".
        // Any other mode leaves the text as the scene set it.
        if (Game_Mode.play_mode == Game_Mode.Play_Mode.first) {

            High_Score_Text_2.text = PlayerPrefs.GetInt("HighScore_2", 0).ToString();
        }

        else if (Game_Mode.play_mode == Game_Mode.Play_Mode.second) {

            High_Score_Text_2.text = PlayerPrefs.GetInt("HighScore_3", 0).ToString();
        }

        // Play_Music reaches index 2, so Sounds must carry at least three AudioSource components,
        // in the component order the slots expect.
        foreach (AudioSource source in Sounds.GetComponents<AudioSource>())
        {
            audio_sources.Add(source);
        }

        Loading_Screen.SetActive(true);
        // Playing from normalized time 0 restarts the reveal animation. The coroutine hides the
        // screen after 1.1 seconds of scaled time.
        Loading_Screen.GetComponent<Animator>().Play("Loading_Screen_Reve_Anim", -1, 0);
        StartCoroutine(Set_False_Loading_Screen());

        Continue_Panel.SetActive(false);

        // With no stored preference the default of 1 counts as on.
        if (PlayerPrefs.GetInt("Sound", 1) == 1) {

            Sound_button.GetComponent<Image>().sprite = sound_on;
        }

        else {
            
            Sound_button.GetComponent<Image>().sprite = sound_off;
        }

        Play_Music(2, 6);
	}

    IEnumerator Set_False_Loading_Screen() {

        yield return new WaitForSeconds(1.1f);
        Loading_Screen.SetActive(false);

    }
	
	private void Update() {

        // The branches are checked in order. An open rewarded-video Loader is cancelled first. The
        // give-up dialog opens only when no overlay is showing. Otherwise an open give-up dialog
        // is closed and time resumes.
        if (Input.GetKeyDown(KeyCode.Escape)) {

            if (Loader.activeSelf) {

                GoogleMobileAdsDemoScript.Instance.Stop_RewardBased_video();

                Loader.SetActive(false);

                // This re-enables the sources that Set_false_AudioSource disabled.
                StartCoroutine(Set_true_AudioSource_1());
            }

            else if (!Continue_Panel.activeSelf && !Giveup_Screen.activeSelf && !Loading_Screen.activeSelf) {

                StartCoroutine(Home_1());
            }

            else if (Giveup_Screen.activeSelf) {

                Time.timeScale = 1;

                Giveup_Screen.SetActive(false);
            }
        }

    }
    
    #endregion

    #region Methods'==>'Functions

    /// <summary>
    /// Index 2 is gated by the "Music" preference and every other index by "Sound". Volume and loop
    /// are set even when the preference blocks playback. For example, Play_Music(2, 6) with Music =
    /// 0 stays silent but still sets the volume to 0.8 and turns looping on.
    /// </summary>
    public void Play_Music(int i, int j) {

        if (i == 2) {

            if (PlayerPrefs.GetInt("Music", 1) == 1) {

                audio_sources[i].clip = audio_clips[j];
                audio_sources[i].Play();
            }

        }

        else {

            if (PlayerPrefs.GetInt("Sound", 1) == 1) {

                audio_sources[i].clip = audio_clips[j];
                audio_sources[i].Play();
            }

        }

        
        
        if (j == 6) {

            audio_sources[i].volume = 0.8f;
            audio_sources[i].loop = true;
        }

        else {

            audio_sources[i].volume = 1;
            audio_sources[i].loop = false;
        }

    }

    #region Home

    public void Home() {

        Play_Music(0, 0);
        StartCoroutine(Home_1());

    }

    IEnumerator Home_1() {

        // WaitForSeconds uses scaled time, so the delay runs before the pause. Setting timeScale
        // to 0 then freezes gameplay under the give-up screen.
        yield return new WaitForSeconds(0.2f);

        Time.timeScale = 0;

        Giveup_Screen.SetActive(true);

    }

    #endregion

    #region Cancel_Giveup

    public void Cancel_Giveup() {

        // This undoes the timeScale of 0 that Home_1 set.
        Time.timeScale = 1;

        Play_Music(0, 0);
        Giveup_Screen.SetActive(false);
    }

    #endregion

    #region Giveup_Game

    public void GiveUp_Game() {

        StartCoroutine(GiveUp_Game_1());
    }

    IEnumerator GiveUp_Game_1() {

        // The active loading screen acts as a guard, so repeated taps cannot start a second load
        // sequence.
        if (!Loading_Screen.activeSelf) {

            // This must happen before the waits below, because a timeScale left at 0 by Home_1
            // would keep WaitForSeconds from ever finishing.
            Time.timeScale = 1;

            Play_Music(0, 0);

            Loading_Screen.SetActive(true);

            Loading_Screen.GetComponent<Animator>().Play("Loading_Screen_Anim", -1, 0);

            GoogleMobileAdsDemoScript.Instance.HideBannerAds();

            // The four flags are set together before each ad call. Here only _only_interstitial is
            // true, while the continue flow sets only _game2.
            GoogleMobileAdsDemoScript.Instance._only_interstitial = true;
            GoogleMobileAdsDemoScript.Instance._home = false;
            GoogleMobileAdsDemoScript.Instance._game1 = false;
            GoogleMobileAdsDemoScript.Instance._game2 = false;

            yield return new WaitForSeconds(1);

            GoogleMobileAdsDemoScript.Instance.ShowInterstitial();

            yield return new WaitForSeconds(0.1f);

            // The 0.1 second pause after the interstitial call comes before the scene switch.
            SceneManager.LoadScene("HomeScene");
        }
    }

    #endregion

    #region Share_Game

    public void Share_Game() {

        Play_Music(0, 0);
        StartCoroutine(Game_Mode.Share_Game_1());
    }
    #endregion

    #region Sound

    public void Sound() {

        if(!Player_Controller_2.Instance._mouse_down) {

            if (PlayerPrefs.GetInt("Sound", 1) == 1) {

                PlayerPrefs.SetInt("Sound", 0);

                Sound_button.GetComponent<Image>().sprite = sound_off;
            }

            else {

                PlayerPrefs.SetInt("Sound", 1);

                Sound_button.GetComponent<Image>().sprite = sound_on;

                Play_Music(0, 0);
            }
        }

    }

    #endregion

    #region Reset

    public void Reset() {

        Play_Music(0, 0);

        Loading_Screen.SetActive(true);

        Loading_Screen.GetComponent<Animator>().Play("Loading_Screen_Anim", -1, 0);

        StartCoroutine(Reset_1());  


    }

    IEnumerator Reset_1() {

        GoogleMobileAdsDemoScript.Instance.HideBannerAds();

        GoogleMobileAdsDemoScript.Instance._only_interstitial = true;
        GoogleMobileAdsDemoScript.Instance._home = false;
        GoogleMobileAdsDemoScript.Instance._game1 = false;
        GoogleMobileAdsDemoScript.Instance._game2 = false;

        yield return new WaitForSeconds(1);

        GoogleMobileAdsDemoScript.Instance.ShowInterstitial();

        
        yield return new WaitForSeconds(0.1f);
        // The active scene is reloaded by name, using the same ad sequence as GiveUp_Game_1.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    #endregion

    #region Continue

    public void Continue() {
        
        Play_Music(0, 0);

        Loader.SetActive(true);
        // Loader children 0 and 1 are shown and child 2 is hidden before the Loader animation
        // starts.
        Loader.transform.GetChild(0).gameObject.SetActive(true);
        Loader.transform.GetChild(1).gameObject.SetActive(true);
        Loader.transform.GetChild(2).gameObject.SetActive(false);

        Loader.GetComponent<Loader>().Start_Anim();

        StartCoroutine(Set_false_AudioSource());
    }

    /// <summary>
    /// After 0.15 seconds, every cached source is disabled and a rewarded video is requested. While
    /// the Loader stays active, Continue_Anim stops advancing the countdown.
    /// </summary>
    IEnumerator Set_false_AudioSource() {

        yield return new WaitForSeconds(0.15f);

        foreach (AudioSource source in audio_sources)
        {
            source.enabled = false;
        }

        GoogleMobileAdsDemoScript.Instance._only_interstitial = false;
        GoogleMobileAdsDemoScript.Instance._home = false;
        GoogleMobileAdsDemoScript.Instance._game1 = false;
        GoogleMobileAdsDemoScript.Instance._game2 = true;

        GoogleMobileAdsDemoScript.Instance.Show_RewardBased_Video();

    }

    public void Continue_1() {

        StartCoroutine(Set_true_AudioSource());

        Continue_Panel.SetActive(false);

        // Stopping by name only works because Open_Continue_Panel_1 started the coroutine with the
        // string overload.
        StopCoroutine("Continue_Anim");

        Game_Mode.player_mode = Game_Mode.Player_Mode.running;

        if (Game_Mode.play_mode == Game_Mode.Play_Mode.first) {

            FindObjectOfType<Camera_Follow>().Change_Blur_Color();
        }

        // The player is placed upright at Player2d_Last_po. Making it kinematic takes it out of
        // physics-driven motion before the fall and jump flags are set.
        Player_Controller_2.Instance.Player_2d.transform.eulerAngles = new Vector3(0,0,0);

        Player_Controller_2.Instance.Player_2d.transform.position = Player_Controller_2.Instance.Player2d_Last_po;

        if (Player_Controller_2.Instance.Player_2d_Normal_Sprite != null)
            Player_Controller_2.Instance.Player_2d.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Player_Controller_2.Instance.Player_2d_Normal_Sprite;

        Player_Controller_2.Instance.Player_2d.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;

        Player_Controller_2.Instance._should_Fall = false;

        Player_Controller_2.Instance._should_jump = true;

    }

    IEnumerator Set_true_AudioSource() {

        yield return new WaitForSeconds(0.1f);

        foreach (AudioSource source in audio_sources)
        {
            source.enabled = true;
        }

        Play_Music(2, 6);
    }

    public IEnumerator Set_true_AudioSource_1() {

        yield return new WaitForSeconds(0.1f);

        foreach (AudioSource source in audio_sources)
        {
            source.enabled = true;
        }

        // The countdown sound restarts only if less than 95% of the fill has elapsed. For example,
        // at a fill of 0.5 clip 7 plays again from the start, while at 0.97 it stays silent.
        if (Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Image>().fillAmount < 0.95f) {

            Play_Music(1, 7);
        }
    }

    public IEnumerator Open_Continue_Panel() {

        GoogleMobileAdsDemoScript.Instance._only_interstitial = false;
        GoogleMobileAdsDemoScript.Instance._home = false;
        GoogleMobileAdsDemoScript.Instance._game1 = false;
        GoogleMobileAdsDemoScript.Instance._game2 = true;

        // The delay is in scaled time, so it stalls while timeScale is 0.
        yield return new WaitForSeconds(0.5f);

        Open_Continue_Panel_1();
    }

    

    public void Open_Continue_Panel_1() {

        GoogleMobileAdsDemoScript.Instance._only_interstitial = false;
        GoogleMobileAdsDemoScript.Instance._home = false;
        GoogleMobileAdsDemoScript.Instance._game1 = false;
        GoogleMobileAdsDemoScript.Instance._game2 = true;

        Padado.SetActive(false);

        Continue_Panel.SetActive(true);

        Banner.SetActive(false);

        // Each opening resets the countdown fill to 0. It also moves child 2 to y = -100, the
        // point Continue_Anim_1 slides it up from.
        Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = 0;

        Continue_Panel.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -100);

        StartCoroutine("Continue_Anim");

        if(!Giveup_Screen.activeSelf && !Loading_Screen.activeSelf) {

            Play_Music(1, 7);
        }

        // A score of zero shows as "00" instead of "0". The high-score lines below follow the same
        // rule.
        if (Player_Controller_2.Instance.Score_2 == 0) {
            
            Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text = "SCORE  :  " + "00";
        }

        else {
            
            Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text = "SCORE  :  " + Player_Controller_2.Instance.Score_2.ToString();
        }

        if (Game_Mode.play_mode == Game_Mode.Play_Mode.first) {
            
            if (PlayerPrefs.GetInt("HighScore_2", 0) == 0) {

                Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = "00";
            }

            else {

                Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("HighScore_2", 0).ToString();
            }
        }

        else if (Game_Mode.play_mode == Game_Mode.Play_Mode.second) {

            if (PlayerPrefs.GetInt("HighScore_3", 0) == 0) {

                Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = "00";
            }

            else {

                Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("HighScore_3", 0).ToString();
            }
        }

    }
    
    /// <summary>
    /// While the Loader is inactive, the fill grows by 0.003 per frame, so going from 0 to 1 takes
    /// 334 frames (about 5.6 seconds at 60 fps). While the Loader is active, the fill only polls
    /// every 0.01 seconds without advancing. At the end the fill is forced to exactly 1, the
    /// countdown sound stops, and child 2 slides in.
    /// </summary>
    IEnumerator Continue_Anim() {
        
        float x = Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Image>().fillAmount;

        while (x < 1) {
            
            if (!Loader.activeSelf) {

                Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = x;

                x = x + 0.003f;

                // Breaking here skips the last yield, so the loop ends on the frame x reaches 1.
                if (x >= 1) {
                    
                    break;
                }

                yield return new WaitForEndOfFrame();
            }

            else {

                print("Loading...........");

                yield return new WaitForSeconds(0.01f);

            }
        }

        Continue_Panel.transform.GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = 1;

        audio_sources[1].Stop();

        StartCoroutine(Continue_Anim_1());
    }

    IEnumerator Continue_Anim_1() {

        // Stepping by 10 while y < 5 places child 2 at -100, -90, ... up to 0. That is 11 frames,
        // ending at y = 0.
        float y = -100;

        GameObject continu = Continue_Panel.transform.GetChild(2).gameObject;

        while (y < 5) {

            continu.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y);

            y = y + 10;

            yield return new WaitForEndOfFrame();
        }

        audio_sources[1].Stop();
    }

    #endregion

    #endregion
}

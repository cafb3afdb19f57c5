/*
 * Drives the home menu. On first launch it seeds the default saved settings, then fits the three
 * canvases to the screen's aspect ratio and starts the decorative coroutines. Start shows either
 * the splash or a reversed loading cover, depending on Game_Mode.second_time, then reveals the
 * bottom buttons and applies the saved sound and music states. The game buttons set Game_Mode
 * fields, play the loading animation, set the interstitial flags, show an ad and load one of three
 * play scenes. Sound, music, purchase, share and rating handlers share the same PlayerPrefs keys,
 * and Update routes the Escape key between cancelling a purchase and opening or closing the exit
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using CompleteProject;

public class Home_Scene_Manager : MonoBehaviour {

	public GameObject Canvas;
	public GameObject Canvas2;
	public GameObject Canvas3;

	public GameObject Loader;
	public GameObject Bottom_button;

	public GameObject Exit_Screen;
	public GameObject Loading_Screen;
	public GameObject Splash_Screen;

	public GameObject Falling_star_1;
	public GameObject Falling_star_2;

	public GameObject Padado;

	public GameObject Main_emoji;

	public GameObject Layer;

	public GameObject Fabric;

	public GameObject Sound_button;
	public GameObject Music_button;

	public Sprite sound_on;
	public Sprite sound_off;

	public Sprite music_on;
	public Sprite music_off;

	public AudioSource Button_click_sound;

	public List<Sprite> Emoji_sprites = new List<Sprite> ();

	static UnityAction dp;

	/// <summary>
	/// Start and end points are paired by index: each star picks one index in 0–6 for both lists,
	/// so every one of these lists needs at least seven entries.
	/// </summary>
	public List<GameObject> start_point_1 = new List<GameObject>();
	public List<GameObject> start_point_2 = new List<GameObject>();

	public List<GameObject> end_point_1 = new List<GameObject>();
	public List<GameObject> end_point_2 = new List<GameObject>();


	void Awake(){
		

		// This block runs only while "first" is still 0, so the defaults are written once and
		// later launches keep the saved values. All ten player slots are set to 0, and then slot 4
		// is set to 1 and made the selected player.
		if (PlayerPrefs.GetInt ("first", 0) == 0) {
			PlayerPrefs.SetInt ("first", 1);


			for (int a = 0; a < 10; a++) {
				PlayerPrefs.SetInt ("player"+a+"_lock", 0);
			}
			PlayerPrefs.SetInt ("player4_lock", 1);

			PlayerPrefs.SetInt ("Selected_Player", 4);


			PlayerPrefs.SetInt ("HighScore_1", 0);
			PlayerPrefs.SetInt ("HighScore_2", 0);
			PlayerPrefs.SetInt ("HighScore_3", 0);

			PlayerPrefs.SetInt ("Sound", 1);
			PlayerPrefs.SetInt ("Music", 1);
			PlayerPrefs.SetInt ("ShowAds", 1);
		}

		//screen size
		float ratio = (float)Screen.height / Screen.width;
		// The ratio is height over width, so a 1080x1920 portrait screen gives 1.78 and uses 0.5
		// on the first two canvases. Below 1.4 the match weight moves toward width (0.4).
		if (ratio < 1.4f) {
			Canvas.GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.4f;
		} else {
			Canvas.GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.5f;
		}

		if (ratio < 1.4f) {
			Canvas2.GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.4f;
		} else {
			Canvas2.GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.5f;
		}

		// Canvas3 changes only on very tall screens: 2340/1080 = 2.17 is over 2, which gives 0.1
		// instead of 0.
		if(ratio>2f){
			Canvas3.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.1f;
		}
		else{
			Canvas3.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
		}

		// Fabric is activated two seconds after the scene loads.
		StartCoroutine (Falling_Star_1_Anim());
		StartCoroutine (Falling_Star_2_Anim());
		StartCoroutine (Set_True_Fabric());
	}

	IEnumerator Set_True_Fabric(){
		yield return new WaitForSeconds (2f);
		Fabric.SetActive (true);
	}
	/// <summary>
	/// Unity runs Start as a coroutine here, so the waits below delay the bottom buttons and also
	/// the sound and music setup that follows them.
	/// </summary>
	IEnumerator Start(){




		Padado.SetActive (false);

		// The game buttons set second_time before they leave this scene. On return the loading
		// cover plays in reverse and is hidden after 1.1 s; on a fresh launch the splash stays for
		// 3 s instead. Bottom_button appears at 0.3 s or 2 s, before either cover is removed.
		if (Game_Mode.second_time) {
			Loading_Screen.SetActive (true);
			Loading_Screen.GetComponent<Animator> ().Play ("Loading_Screen_Reve_Anim", -1, 0);
			StartCoroutine (Set_False_Loading_Screen ());
			yield return new WaitForSeconds (0.3f);
			Bottom_button.SetActive (true);
		} 
		else {
			Splash_Screen.SetActive (true);
			StartCoroutine (Set_False_Splash_Screen ());
			yield return new WaitForSeconds (2f);
			Bottom_button.SetActive (true);
		}

		// A missing key defaults to on (1). Music plays through the AudioSource on this same
		// GameObject.
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Sound_button.GetComponent<Image> ().sprite = sound_on;
		} 
		else {
			Sound_button.GetComponent<Image> ().sprite = sound_off;
		}

		if (PlayerPrefs.GetInt ("Music", 1) == 1) {
			GetComponent<AudioSource> ().Play ();
			Music_button.GetComponent<Image> ().sprite = music_on;
		} 
		else {
			GetComponent<AudioSource> ().Stop ();
			Music_button.GetComponent<Image> ().sprite = music_off;
		}
	}

	IEnumerator Set_False_Loading_Screen(){
		yield return new WaitForSeconds (1.1f);
		Loading_Screen.SetActive (false);
	}

	IEnumerator Set_False_Splash_Screen(){
		yield return new WaitForSeconds (3f);
		Splash_Screen.SetActive (false);
	}

	/// <summary>
	/// Every button handler calls this, so clicks stay silent whenever the saved Sound value is not
	/// 1.
	/// </summary>
	public void Play_Sound(){
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Button_click_sound.Play ();
		}
	}
		

	/// <summary>
	/// Game1–Game3 share one pattern: Padado is shown, second_time is set so that Start takes the
	/// return path, and the loading animation covers the transition. Game1 leaves play_mode
	/// unchanged, while Game2 and Game3 set it to first and second.
	/// </summary>
	public void Game1(){
		Padado.SetActive (true);
		Play_Sound ();
		Game_Mode.second_time = true;

		Loading_Screen.SetActive (true);
		Loading_Screen.GetComponent<Animator> ().Play ("Loading_Screen_Anim", -1, 0);

		StartCoroutine (Game1_1 ());

	}

	/// <summary>
	/// Waits 1 s for the loading animation, requests the interstitial after setting the ad script's
	/// flags, then loads PlayScene asynchronously 0.1 s later. Game2_1 and Game3_1 wait 0.5 s and
	/// load their scenes synchronously.
	/// </summary>
	IEnumerator Game1_1(){

		GoogleMobileAdsDemoScript.Instance._only_interstitial = true;
		GoogleMobileAdsDemoScript.Instance._home = false;
		GoogleMobileAdsDemoScript.Instance._game1 = false;
		GoogleMobileAdsDemoScript.Instance._game2 = false;
		yield return new WaitForSeconds (1f);
		GoogleMobileAdsDemoScript.Instance.ShowInterstitial ();
		yield return new WaitForSeconds (0.1f);
		SceneManager.LoadSceneAsync ("PlayScene");
		
	}

	public void Game2(){
		Padado.SetActive (true);
		Play_Sound ();
		Game_Mode.second_time = true;
		Game_Mode.play_mode = Game_Mode.Play_Mode.first;

		Loading_Screen.SetActive (true);
		Loading_Screen.GetComponent<Animator> ().Play ("Loading_Screen_Anim", -1, 0);

		StartCoroutine (Game2_1 ());

	}

	IEnumerator Game2_1(){

		GoogleMobileAdsDemoScript.Instance._only_interstitial = true;
		GoogleMobileAdsDemoScript.Instance._home = false;
		GoogleMobileAdsDemoScript.Instance._game1 = false;
		GoogleMobileAdsDemoScript.Instance._game2 = false;
		yield return new WaitForSeconds (1f);
		GoogleMobileAdsDemoScript.Instance.ShowInterstitial ();
		yield return new WaitForSeconds (0.5f);
		SceneManager.LoadScene ("PlayScene2");

	}

	public void Game3(){
		Padado.SetActive (true);
		Play_Sound ();
		Game_Mode.second_time = true;
		Game_Mode.play_mode = Game_Mode.Play_Mode.second;

		Loading_Screen.SetActive (true);
		Loading_Screen.GetComponent<Animator> ().Play ("Loading_Screen_Anim", -1, 0);

		StartCoroutine (Game3_1 ());

	}

	IEnumerator Game3_1(){

		GoogleMobileAdsDemoScript.Instance._only_interstitial = true;
		GoogleMobileAdsDemoScript.Instance._home = false;
		GoogleMobileAdsDemoScript.Instance._game1 = false;
		GoogleMobileAdsDemoScript.Instance._game2 = false;
		yield return new WaitForSeconds (1f);
		GoogleMobileAdsDemoScript.Instance.ShowInterstitial ();
		yield return new WaitForSeconds (0.5f);
		SceneManager.LoadScene ("PlayScene3");

	}

	/// <summary>
	/// The click sound plays only when switching on, after the flag is already 1, so turning sound
	/// off is silent.
	/// </summary>
	public void Sound(){
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			PlayerPrefs.SetInt ("Sound", 0);
			Sound_button.GetComponent<Image> ().sprite = sound_off;
		} else {
			PlayerPrefs.SetInt ("Sound", 1);
			Play_Sound ();
			Sound_button.GetComponent<Image> ().sprite = sound_on;
		}
	}

	/// <summary>
	/// The click is played before the toggle, so it follows the Sound setting, not the Music one.
	/// </summary>
	public void Music(){
		Play_Sound ();
		if (PlayerPrefs.GetInt ("Music", 1) == 1) {
			PlayerPrefs.SetInt ("Music", 0);
			GetComponent<AudioSource> ().Stop ();
			Music_button.GetComponent<Image> ().sprite = music_off ;
		} else {
			PlayerPrefs.SetInt ("Music", 1);
			GetComponent<AudioSource> ().Play();
			Music_button.GetComponent<Image> ().sprite = music_on;
		}
	}

	/// <summary>
	/// Shows the loader with its first two children on and the third off, starts the animated text,
	/// then begins the purchase 0.1 s later. Pressing Escape while the loader is visible hides it
	/// and calls Stop_Purchase.
	/// </summary>
	public void No_Ads(){
		Play_Sound ();
		Loader.SetActive (true); 
		Loader.transform.GetChild (0).gameObject.SetActive (true); 
		Loader.transform.GetChild (1).gameObject.SetActive (true); 
		Loader.transform.GetChild (2).gameObject.SetActive (false); 
		Loader.GetComponent<Loader> ().Start_Anim ();
		StartCoroutine (No_Ads_1 ());
	}
		
	IEnumerator No_Ads_1(){
		yield return new WaitForSeconds (0.1f);
		Purchaser.Instance.BuyNonConsumable ();
	}


	/// <summary>
	/// Share_Game_1 runs as a coroutine hosted by this behaviour.
	/// </summary>
	public void Share_Game(){
		Play_Sound ();
		StartCoroutine (Game_Mode.Share_Game_1 ());
	}

	/// <summary>
	/// Each pass hides the star, waits, moves it to a random start point and eases it toward the
	/// matching end point. Lerp by Time.deltaTime * speed closes only a small share of the
	/// remaining gap per frame, so the star slows as it nears the end. The loop ends on elapsed
	/// time, not on arrival: at speed 0.25 it stops once (t − start) * 0.25 reaches 3, after 12 s.
	/// A fresh coroutine then starts the next pass.
	/// </summary>
	IEnumerator Falling_Star_1_Anim(){
		Falling_star_1.SetActive (false);
		yield return new WaitForSeconds (Random.Range (3, 4));

		int random = Random.Range (0, 7);
		Falling_star_1.transform.position = start_point_1 [random].transform.position;
		Falling_star_1.SetActive (true);

		float speed = Random.Range (0.2f, 0.3f);
		float startTime = Time.time;
		float distCovered = 0;
		while (distCovered < 3) {
			distCovered = (Time.time - startTime) * speed;
			Falling_star_1.transform.position = Vector3.Lerp (Falling_star_1.transform.position, end_point_1 [random].transform.position, Time.deltaTime * speed);
			yield return new WaitForEndOfFrame ();
		}

		StartCoroutine (Falling_Star_1_Anim ());
	}

	/// <summary>
	/// Same cycle as the first star, with an integer delay of 0–5 s, a speed of 0.3–0.4 and a
	/// threshold of 2, so a pass at speed 0.4 lasts 5 s.
	/// </summary>
	IEnumerator Falling_Star_2_Anim(){
		Falling_star_2.SetActive (false);
		yield return new WaitForSeconds (Random.Range (0, 6));

		int random = Random.Range (0, 7);
		Falling_star_2.transform.position = start_point_2 [random].transform.position;
		Falling_star_2.SetActive (true);

		float speed = Random.Range (0.3f, 0.4f);
		float startTime = Time.time;
		float distCovered = 0;
		while (distCovered < 2) {
			distCovered = (Time.time - startTime) * speed;
			Falling_star_2.transform.position = Vector3.Lerp (Falling_star_2.transform.position, end_point_2 [random].transform.position, Time.deltaTime * speed);
			yield return new WaitForEndOfFrame ();
		}

		StartCoroutine (Falling_Star_2_Anim ());
	}

	public void Set_False(GameObject obj){
		obj.SetActive (false);
	}

	/// <summary>
	/// index selects a sprite and one of five rating labels: 0–4 maps to children 6–10 of the exit
	/// panel's first child, and the emoji copies that label's position. Ratings 0–2 switch Layer's
	/// first child off and on so its enable behaviour runs again; ratings 3 and 4 open the store
	/// listing after 0.15 s.
	/// </summary>
	public void Rate_button_Click(int index){
		Play_Sound ();
		Main_emoji.SetActive (true);
		Main_emoji.GetComponent<Image> ().sprite = Emoji_sprites [index];
		Main_emoji.GetComponent<RectTransform> ().anchoredPosition = Exit_Screen.transform.GetChild (0).GetChild (6 + index).GetComponent<RectTransform> ().anchoredPosition;
		StartCoroutine (Text_Anim (index + 6));
		if (index < 3) {
			Layer.transform.GetChild(0).gameObject.SetActive (false);
			Layer.transform.GetChild(0).gameObject.SetActive (true);
		} 
		else {
			StartCoroutine (Rate_Game ());
		}
	}

	/// <summary>
	/// The parameter is the child index (6–10). All five labels are first reset to y −67 and grey,
	/// so only one stays highlighted. The chosen label is coloured and lowered one unit per frame
	/// from −67 to −75, which takes nine frames.
	/// </summary>
	IEnumerator Text_Anim(int index){
		for (int a = 6; a < 11; a++) {
			Exit_Screen.transform.GetChild (0).GetChild (a).GetChild (0).GetComponent<RectTransform> ().anchoredPosition = new Vector2(0,-67);
			Exit_Screen.transform.GetChild (0).GetChild (a).GetChild (0).GetComponent<Text>().color = new Color(0.8301887f,0.8301887f,0.8301887f,1);
		}
		float a1 = -67;
		while (a1 >= -75) {
			Exit_Screen.transform.GetChild (0).GetChild (index).GetChild (0).GetComponent<Text>().color = new Color(1,0.8365639f,0.4575472f,1);
			Exit_Screen.transform.GetChild (0).GetChild (index).GetChild (0).GetComponent<RectTransform> ().anchoredPosition = new Vector2(0,a1);
			a1 = a1 - 1;
			yield return new WaitForEndOfFrame ();
		}
	}

	/// <summary>
	/// Opens the store page for this app's own identifier.
	/// </summary>
	IEnumerator Rate_Game(){
		yield return new WaitForSeconds (0.15f);
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	/// <summary>
	/// Bound to the exit panel's child 13 in Update.
	/// </summary>
	IEnumerator More_Game(){
		yield return new WaitForSeconds (0.15f);
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example%20Game%20Studio&hl=en");
	}

	void Update(){
		// Escape is ignored while the loading or splash cover is up. Otherwise it closes the
		// purchase loader first; if the loader is hidden, it opens the exit panel when that is
		// closed and closes it when open.
		if (Input.GetKeyDown (KeyCode.Escape) && !Loading_Screen.activeSelf && !Splash_Screen.activeSelf) {
			if (Loader.activeSelf) {
				Loader.SetActive (false);
				Purchaser.Instance.Stop_Purchase ();
			} 
			else {
				// Opening the panel resets the rating labels, the emoji and Layer's first child,
				// then rebinds child 12 to quit and child 13 to the more-games page. Removing the
				// listeners first keeps repeated openings from stacking handlers.
				if (!Exit_Screen.activeSelf && !Loader.activeSelf) {
					Layer.SetActive (true);
					Layer.transform.GetChild(0).gameObject.SetActive (false);
					Main_emoji.SetActive (false);

					Exit_Screen.SetActive (true);
					for(int a = 6;a<11;a++){
						Exit_Screen.transform.GetChild (0).GetChild (a).GetChild (0).GetComponent<RectTransform> ().anchoredPosition = new Vector3(0,-67,0);
						Exit_Screen.transform.GetChild (0).GetChild (a).GetChild (0).GetComponent<Text>().color = new Color(0.8301887f,0.8301887f,0.8301887f,1);
					}
					Exit_Screen.transform.GetChild (0).GetChild (12).GetComponent<Button> ().onClick.RemoveAllListeners();
					Exit_Screen.transform.GetChild (0).GetChild (12).GetComponent<Button> ().onClick.AddListener (delegate(){
						Application.Quit();
					});

					Exit_Screen.transform.GetChild (0).GetChild (13).GetComponent<Button> ().onClick.RemoveAllListeners();
					Exit_Screen.transform.GetChild (0).GetChild (13).GetComponent<Button> ().onClick.AddListener (delegate(){
						Play_Sound ();
						StartCoroutine(More_Game());
					});
				} 
				else {
					if (Exit_Screen.activeSelf) {
						Layer.SetActive (false);
						Exit_Screen.SetActive (false);
					}
				}
			}
		}
	}
}

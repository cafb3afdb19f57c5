/*
 * Runs the player's press-and-release jump: holding the mouse fills the shared Pressure_Bar, and
 * releasing turns its value into a jump distance and speed. Pressed_Down and Pressed_Up share the
 * _mouse_down and _should_jump flags, so each press pairs with one release and no new press counts
 * until a jump has landed. On release, Detecter is placed at the landing point. Take_jump then
 * moves the player along a curve to Player2d_target_po. Check_For_Jump_or_Fall either ends the
 * game, or scores the landing, moves the camera and advances Object_Controller_2's pillars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Player_Controller_2 : MonoBehaviour {

	public static Player_Controller_2 Instance;
	[Header("Player 2d boy Property")]
	public GameObject Player_2d;
	public Sprite Player_2d_Normal_Sprite;
	public List<Sprite> Player_Start_Sprites = new List<Sprite> ();
	public Sprite Player_2d_Jump_sprite;
	public Sprite Player_2d_Fall_Sprite;
	public GameObject Detecter;
	public GameObject Add_Score;
	public GameObject Ring_Effect;
	public GameObject Star_Effect;
	public int Score_2 = 0;
	/// <summary>
	/// Horizontal distance from the player to the Detecter, set on release within 1 to 8.
	/// </summary>
	private float Player2d_Li_Distance;
	/// <summary>
	/// Rate at which the jump curve is walked, from 0.4 to 0.85. The flight lasts 0.5 divided by
	/// this value, in seconds.
	/// </summary>
	private float Player2d_Li_Speed;
	private float Player2d_Ro_Speed;
	[HideInInspector]
	public Vector3 Player2d_target_po;
	public Coroutine Jump;

	/// <summary>
	/// Read when a flight ends: true means game over and a fall instead of a landing.
	/// </summary>
	public bool _should_Fall;
	public bool _mouse_down;
	public bool _should_jump;

	public Vector3 Player2d_Last_po;
	private UI_Controller_2 ui_controller;
	
	void Start () {
		Instance = this;
		_mouse_down = false;
		_should_jump = true;
		_should_Fall = false;
		Detecter.SetActive (false);
		// Stays kinematic so the jump can move the transform directly. Check_For_Jump_or_Fall
		// makes the body Dynamic only on game over.
		Player_2d.transform.position = new Vector3 (-2.5f, -0.5f,0f);
		Player_2d.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Kinematic;
		Player_2d.GetComponent<Animator> ().enabled = false;
		Player2d_Last_po = Player_2d.transform.position;
		ui_controller = FindObjectOfType<UI_Controller_2> ();
		Game_Mode.player_mode = Game_Mode.Player_Mode.running;
	}

	
	void Update () {
		
		if (Input.GetMouseButtonDown (0)) {
			Pressed_Down ();
		} else if (Input.GetMouseButtonUp (0)) {
			Pressed_Up ();
		}
	
	}




	void Pressed_Down()
	{
		// Ignores the press while a jump is pending, while the loading or give-up screen shows, or
		// while a UI element is selected, so taps on buttons do not start a jump.
		if (!_mouse_down && _should_jump && !ui_controller.Loading_Screen.activeSelf && !ui_controller.Giveup_Screen.activeSelf && EventSystem.current.currentSelectedGameObject == null) {
			ui_controller.Play_Music (1, 1);
			_mouse_down = true;
			_should_jump = false;
			ui_controller.Padado.SetActive (true);
			Player2d_Last_po = Player_2d.transform.position;
			Player_2d.transform.GetChild (1).gameObject.SetActive (true);
			StartCoroutine ("Player2d_Start_Anim");
			Pressure_Bar.Instance.Start_ ();
		}
		
	}


	/// <summary>
	/// Shows one start sprite per frame: 31 in the first mode and 16 in the second, so
	/// Player_Start_Sprites needs at least 31 entries for the first mode. It is started by name, so
	/// Pressed_Up can stop it by name.
	/// </summary>
	IEnumerator Player2d_Start_Anim()
	{
		if (Game_Mode.play_mode == Game_Mode.Play_Mode.first) {
			int i = 0;
			while (i<31) {
				Player_2d.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = Player_Start_Sprites [i];
				i++;
				yield return new WaitForEndOfFrame ();
			}
		} else if (Game_Mode.play_mode == Game_Mode.Play_Mode.second) {
			int i = 0;
			while (i<16) {
				Player_2d.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = Player_Start_Sprites [i];
				i++;
				yield return new WaitForEndOfFrame ();
			}
		}
	}


	void Pressed_Up()
	{
		if (_mouse_down && !_should_jump && !ui_controller.Loading_Screen.activeSelf && EventSystem.current.currentSelectedGameObject == null) {
			ui_controller.Play_Music (1, 2);
			_mouse_down = false;
			ui_controller.Padado.SetActive (false);
			Ring_Effect.SetActive (false);
			Star_Effect.SetActive (false);
			Pressure_Bar.Instance.Stop_ ();
			FindObjectOfType<Camera_Follow> ()._start_follow = false;
			FindObjectOfType<Camera_Follow> ().set_position ();
			// With pressure p, distance = clamp(8p, 1, 8) and speed = clamp(1 - p, 0.4, 0.85). For
			// p = 0.5 that gives 4 units at speed 0.5, so a longer press jumps farther and more
			// slowly. Any p at or below 0.125 gives the 1-unit minimum.
			Player2d_Li_Distance = Mathf.Clamp (Pressure_Bar.Instance.pressure_value * 8f, 1f, 8f);
			Player2d_Li_Speed = Mathf.Clamp (1f - Pressure_Bar.Instance.pressure_value, .4f, .85f);
			Player2d_Ro_Speed = Mathf.Clamp (1f - Pressure_Bar.Instance.pressure_value, .4f, .85f);
			StopCoroutine ("Player2d_Start_Anim");
			Player_2d.transform.GetChild (1).gameObject.SetActive (false);
			Player_2d.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = Player_2d_Jump_sprite;
			Player_2d.GetComponent<Animator> ().enabled = true;
			Player_2d.GetComponent<Animator> ().Play ("Player_2d_Junp_Anim",-1,0f);
			Player_2d.GetComponent<Animator> ().speed = Player2d_Ro_Speed;
			// Puts the Detecter at the predicted landing spot, 0.1 below the player's current
			// height.
			Detecter.transform.position = Player_2d.transform.position + new Vector3 (Player2d_Li_Distance, -0.1f, 0f);
			Detecter.SetActive (true);
			// Cleared before the jump, so the flags read at landing come from this jump only.
			Player_2d.GetComponent<Player_2d_Collision> ()._Red = false;
			Player_2d.GetComponent<Player_2d_Collision> ()._Block = false;
		}
		
	}

	#region player_movement
	public void Take_jump()
	{
		Jump = StartCoroutine(Player_Linear_Movement (Player2d_target_po));
	}

	/// <summary>
	/// Both curves span curve time 0 to 0.5, and the Y curve gets an extra key at 0.2 above the
	/// target to form the arc. The peak grows with horizontal distance. For a 4-unit jump it sits
	/// 1.5 + 4/2.5 = 3.1 above the target's y in the first mode, and 1.5 + 4/1.5 ≈ 4.17 above it in
	/// the second.
	/// </summary>
	IEnumerator Player_Linear_Movement(Vector3 targetPos)
	{
		Keyframe X1 = new Keyframe (0, Player_2d.transform.position.x);
		Keyframe X2 = new Keyframe (0.5f, targetPos.x);

		Keyframe Y1 = new Keyframe (0, Player_2d.transform.position.y);
		Keyframe Y2 = new Keyframe (0.5f, targetPos.y);
		AnimationCurve curveX = new AnimationCurve (X1, X2);
		AnimationCurve curveY = new AnimationCurve (Y1, Y2);


		if (Game_Mode.play_mode == Game_Mode.Play_Mode.first) {
			curveY.AddKey (0.2f, targetPos.y + 1.5f + (targetPos.x - Player_2d.transform.position.x) / 2.5f);
		} else if (Game_Mode.play_mode == Game_Mode.Play_Mode.second) {
			curveY.AddKey (0.2f, targetPos.y + 1.5f + (targetPos.x - Player_2d.transform.position.x) / 1.5f);
		}
		float startTime = Time.time;
		float distCovered = 0;
		while (distCovered < 0.5) {
			// Curve time advances at Player2d_Li_Speed per second, so at speed 0.5 the flight
			// lasts one second.
			distCovered = (Time.time - startTime) * Player2d_Li_Speed;
			Player_2d.transform.position = new Vector3(curveX.Evaluate(distCovered),curveY.Evaluate(distCovered),Player_2d.transform.position.z);
			yield return new WaitForEndOfFrame ();
		}
		StartCoroutine (Check_For_Jump_or_Fall ());
	}


	/// <summary>
	/// Both branches finish the jump. Only the landing branch sets _should_jump back to true, so
	/// after a fall no new press is accepted.
	/// </summary>
	IEnumerator Check_For_Jump_or_Fall()
	{
		if (_should_Fall) {
			Game_Mode.player_mode = Game_Mode.Player_Mode.gameover;
			ui_controller.Play_Music (2, 5);
			ui_controller.Padado.SetActive (true);
			if (Game_Mode.play_mode == Game_Mode.Play_Mode.first) {
				FindObjectOfType<Camera_Follow> ().Change_DarkBlur_Color ();
			}
			Player_2d.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = Player_2d_Fall_Sprite;
			yield return new WaitForSeconds (0.3f);
			// After a 0.3 second pause the body becomes dynamic with gravity scale 10, so physics
			// drops the player.
			Player_2d.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
			Player_2d.GetComponent<Rigidbody2D> ().gravityScale = 10f;
			Player_2d.GetComponent<Rigidbody2D> ().mass = 50f;
		} else {
			if (Game_Mode.play_mode == Game_Mode.Play_Mode.second) {
				// In the second mode, each background layer is shifted left by the
				// player-to-camera horizontal distance divided by 50, 30 or 18. A 3-unit gap gives
				// shifts of 0.06, 0.1 and about 0.167.
				FindObjectOfType<Camera_Follow> ().po1 = FindObjectOfType<Camera_Follow> ().mount1.transform.localPosition - new Vector3 ((Mathf.Abs (Player_2d.transform.position.x - FindObjectOfType<Camera_Follow> ().transform.position.x)) / 50f, 0, 0);
				FindObjectOfType<Camera_Follow> ().po1_1 = FindObjectOfType<Camera_Follow> ().mount1_1.transform.localPosition - new Vector3 ((Mathf.Abs (Player_2d.transform.position.x - FindObjectOfType<Camera_Follow> ().transform.position.x)) / 50f, 0, 0);

				FindObjectOfType<Camera_Follow> ().po2 = FindObjectOfType<Camera_Follow> ().mount2.transform.localPosition - new Vector3 ((Mathf.Abs (Player_2d.transform.position.x - FindObjectOfType<Camera_Follow> ().transform.position.x)) / 30f, 0, 0);
				FindObjectOfType<Camera_Follow> ().po2_1 = FindObjectOfType<Camera_Follow> ().mount2_1.transform.localPosition - new Vector3 ((Mathf.Abs (Player_2d.transform.position.x - FindObjectOfType<Camera_Follow> ().transform.position.x)) / 30f, 0, 0);

				FindObjectOfType<Camera_Follow> ().po3 = FindObjectOfType<Camera_Follow> ().mount3.transform.localPosition - new Vector3 ((Mathf.Abs (Player_2d.transform.position.x - FindObjectOfType<Camera_Follow> ().transform.position.x)) / 18f, 0, 0);
				FindObjectOfType<Camera_Follow> ().po3_1 = FindObjectOfType<Camera_Follow> ().mount3_1.transform.localPosition - new Vector3 ((Mathf.Abs (Player_2d.transform.position.x - FindObjectOfType<Camera_Follow> ().transform.position.x)) / 18f, 0, 0);
			}
			FindObjectOfType<Camera_Follow> ()._start_follow = true;

			Player_2d.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = Player_2d_Normal_Sprite;
			_should_jump = true;

			// The collision flags are read only after this 0.1 second wait. _Red takes priority
			// over _Block: it gives 2 points with ring and star effects, while _Block gives 1.
			yield return new WaitForSeconds (.1f);
			if (Player_2d.GetComponent<Player_2d_Collision> ()._Red) {
				Ring_Effect.transform.position = Player_2d.transform.position+new Vector3(0.01f,0f,0f);
				Ring_Effect.SetActive (true);
				Star_Effect.SetActive (true);
				Score_2 += 2;
				Add_Score_Text (false);
				ui_controller.Play_Music (1, 4);
			}
			else if(Player_2d.GetComponent<Player_2d_Collision> ()._Block)
			{
				Score_2++;
				Add_Score_Text (true);
				ui_controller.Play_Music (1, 3);
			}
			// When a second pillar is set, it becomes Current_pillor and the second slot is
			// cleared. Otherwise Current_pillor stays as it was, and the next check reads it, so
			// it must not be null.
			if (Object_Controller_2.Instance.Current_pillor_2 != null) {
				Object_Controller_2.Instance.Current_pillor = null;
				Object_Controller_2.Instance.Current_pillor = Object_Controller_2.Instance.Current_pillor_2;
				Object_Controller_2.Instance.Current_pillor_2 = null;
			}

			// Once the current pillar's Destroy_Obj index reaches 4, Object_Controller_2 is asked
			// to create a new pillar.
			if (Object_Controller_2.Instance.Current_pillor.GetComponent<Destroy_Obj> ().index >= 4) {
				Object_Controller_2.Instance._Should_Instantiate = true;
				Object_Controller_2.Instance.Instantiate_Pillor ();
			}
		}

	}

	/// <summary>
	/// A flag of true shows +1 and false shows +2. The high score is kept per play mode, under
	/// HighScore_2 for the first mode and HighScore_3 for the second, and is raised before it is
	/// displayed.
	/// </summary>
	public void Add_Score_Text(bool flag)
	{
		if (flag) {
			Add_Score.GetComponent<TextMesh> ().text = "+1";
		} else {
			Add_Score.GetComponent<TextMesh> ().text = "+2";
		}

		if (Game_Mode.play_mode == Game_Mode.Play_Mode.first) {
			if (PlayerPrefs.GetInt ("HighScore_2",0) < Score_2) {
				PlayerPrefs.SetInt ("HighScore_2",Score_2);
			}
			FindObjectOfType<UI_Controller_2> ().High_Score_Text_2.text = PlayerPrefs.GetInt ("HighScore_2",0).ToString ();	
		} else if (Game_Mode.play_mode == Game_Mode.Play_Mode.second) {
			if (PlayerPrefs.GetInt ("HighScore_3",0) < Score_2) {
				PlayerPrefs.SetInt ("HighScore_3",Score_2);
			}
			FindObjectOfType<UI_Controller_2> ().High_Score_Text_2.text = PlayerPrefs.GetInt ("HighScore_3",0).ToString ();	
		}

		FindObjectOfType<UI_Controller_2>().Score_Text_2.text = Score_2.ToString (); 
		StartCoroutine ("Add_Score_Text1");
	}

	/// <summary>
	/// Floats the text up 0.5 units, 0.02 per frame for about 25 frames, while following the
	/// player. It then fades alpha from 1 in steps of 0.05 over about 20 frames and finally sets it
	/// to exactly 0.
	/// </summary>
	IEnumerator Add_Score_Text1()
	{
		Add_Score.SetActive (true);

		Add_Score.GetComponent<TextMesh> ().color = new Color (Add_Score.GetComponent<TextMesh> ().color.r, Add_Score.GetComponent<TextMesh> ().color.g, Add_Score.GetComponent<TextMesh> ().color.b, 1f);
		Add_Score.transform.position = Player_2d.transform.position + new Vector3 (0.45f, 0.5f, 0f);
		float i = 0f;
		while (i < 0.5f) {
			Add_Score.transform.position = Player_2d.transform.position + new Vector3 (0.45f, 0.5f + i, 0f);
			i += 0.02f;
			yield return new WaitForEndOfFrame ();
		}

		float a = 1f;
		while (a > 0f) {
			Add_Score.GetComponent<TextMesh> ().color = new Color (Add_Score.GetComponent<TextMesh> ().color.r, Add_Score.GetComponent<TextMesh> ().color.g, Add_Score.GetComponent<TextMesh> ().color.b, a);
			a -= 0.05f;
			yield return new WaitForEndOfFrame ();
		}
		Add_Score.GetComponent<TextMesh> ().color = new Color (Add_Score.GetComponent<TextMesh> ().color.r, Add_Score.GetComponent<TextMesh> ().color.g, Add_Score.GetComponent<TextMesh> ().color.b, 0f);
	}

	#endregion


}

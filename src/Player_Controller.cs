/*
 * Drives the 3D player's press-and-release jump. Holding the mouse pins the player to the current
 * box and runs Pressure_Bar; releasing turns the pressure value into a jump distance and speeds.
 * Player_Linear_Movement flies the player along curves to the target, then hands it to physics.
 * After a short wait, Check_Player_Collision reads the flags set by Player_Collision to add score,
 * save the high score, and either push the player off a side or allow the next jump. Pressed_Down
 * resets the collision flags, _Should_Player_Jump and _MouseDown, which later steps read; after
 * the first jump, a new one starts only when a box landing sets _Should_Player_Jump again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Player_Controller : MonoBehaviour
{
    /// <summary>
    /// Direction of travel; Player_Collision switches it after each landing on a new box.
    /// </summary>
    public enum Move_Mode
    {
        right, forward
    };
    public static Player_Controller Instance;
    /// <summary>
    /// Reset to right in Start; Pressed_Up, the flight loop and Player_Collision all read it.
    /// </summary>
    public static Move_Mode move_mode;

    [Header("Player Properties")]
    public List<GameObject> Players = new List<GameObject>();
    public GameObject Player;
    public AnimationClip PlayerJump;
    /// <summary>
    /// Rewritten on every release from the pressure value; see Pressed_Up.
    /// </summary>
    public float Player_Li_Speed, Player_Li_Distance, Player_Ro_Speed;
    public int Score;
    public Vector3 Player_Last_po;
    /// <summary>
    /// Landing point of the current jump, with y forced to 0.
    /// </summary>
    Vector3 Player_target_po;
    public List<GameObject> Diamond_effect = new List<GameObject>();
    public bool _collision_with_box, _collision_with_new_box,
        _collision_with_right, _collision_with_left, _collision_with_back, _collision_with_forward,
        _collision_with_gameover, _collision_with_d1, _collision_with_d2, _collision_with_d3, _collision_with_d4;
    public bool _Should_Player_Jump, _MouseDown;

    public GameObject Landing_cloud, Takeoff_explosion, Add_Score;
    UI_Controlller ui_controller;

    
    
    // Start is called before the first frame update
    void Start()
    {
        

        Instance = this;
        Application.targetFrameRate = 200;
        _collision_with_box = false;
        _collision_with_new_box = false;
        _collision_with_right = false;
        _collision_with_left = false;
        _collision_with_forward = false;
        _collision_with_back = false;
        _collision_with_gameover = false;
        _collision_with_d1 = false;
        _collision_with_d2 = false;
        _collision_with_d3 = false;
        _collision_with_d4 = false;
        _Should_Player_Jump = true;
        _MouseDown = false;
        move_mode = Move_Mode.right;
        // Uses the saved player choice, or entry 4 when nothing is stored, so Players needs at
        // least five entries.
        Player = Instantiate(Players[PlayerPrefs.GetInt("Selected_Player", 4)]);
        // Kept kinematic until a flight ends so physics does not move the player meanwhile.
        Player.GetComponent<Rigidbody>().isKinematic = true;
        ui_controller = FindObjectOfType<UI_Controlller>();        
        Game_Mode.player_mode = Game_Mode.Player_Mode.running;
        Player_Last_po = Player.transform.position;
    }

    
    void Update()
    {
        
        if (Input.GetMouseButtonDown(0))
        {
            Pressed_Down();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Pressed_Up();
        }
        // While held, the player's height follows the current box's y scale: 1 gives 0, and 0.5
        // gives -(1 - 0.5) * 2 = -1.
        if (_MouseDown)
        {
            Player.transform.position = new Vector3(Player.transform.position.x, -(1 - Object_Controller.Instance.Current_obj.transform.localScale.y)*2, Player.transform.position.z);
        }
    }
    void Pressed_Down()
    {
        // Presses are ignored mid-jump, while already held, and while the loading or give-up
        // screen is open.
        if (_Should_Player_Jump && !_MouseDown && !ui_controller.Loading_Screen.activeSelf && !ui_controller.Giveup_Screen.activeSelf)
        {            
            // Blocks a press while a UI element is selected or the player selection panel is open.
            if (!EventSystem.current.currentSelectedGameObject && !ui_controller.PLayer_Selection_Panel.activeSelf)
            {
                ui_controller.Play_Music(1, 1);
                // Clears all contact flags from the previous jump, so Check_Player_Collision sees
                // only this jump's contacts.
                _collision_with_box = false;
                _collision_with_new_box = false;
                _collision_with_right = false;
                _collision_with_left = false;
                _collision_with_forward = false;
                _collision_with_back = false;
                _collision_with_gameover = false;
                _collision_with_d1 = false;
                _collision_with_d2 = false;
                _collision_with_d3 = false;
                _collision_with_d4 = false;
                _Should_Player_Jump = false;
                _MouseDown = true;
                ui_controller.Padado.SetActive(true);
                // Stops any stretch-back still running from an earlier release, so it no longer
                // rewrites the scale during the press animation.
                StopCoroutine("Player_tap_up_Anim");
                Object_Controller.Instance.Box_TAP_DOWN();
                Pressure_Bar.Instance.Start_();
                Player_Last_po = Player.transform.position;
                Player.GetComponent<Rigidbody>().isKinematic = true;
                Player.GetComponent<Animator>().enabled = true;
                Player.GetComponent<Animator>().Play("Player1_tap_down_Anim", -1, 0);
                Player.transform.GetChild(1).gameObject.SetActive(true);
                Player.transform.GetChild(2).gameObject.SetActive(true);
                FindObjectOfType<UI_Controlller>().Skin_Button.SetActive(false);

            }
        }
    }
    void Pressed_Up()
    {
        // A release counts only after an accepted press, which set _MouseDown and cleared
        // _Should_Player_Jump.
        if (!_Should_Player_Jump && _MouseDown && !ui_controller.Loading_Screen.activeSelf )
        {            
            if (!EventSystem.current.currentSelectedGameObject && !ui_controller.PLayer_Selection_Panel.activeSelf)
            {
                ui_controller.Play_Music(1, 2);
                _MouseDown = false;
                ui_controller.Padado.SetActive(false);

                Takeoff_explosion.transform.position = Player.transform.position + new Vector3(0, 0.5f, 0);
                Takeoff_explosion.GetComponent<ParticleSystem>().Play();

                Player.transform.GetChild(2).gameObject.SetActive(false);

                FindObjectOfType<Camera_Follow>()._start_follow = false;
                StartCoroutine("Player_tap_up_Anim");
                Object_Controller.Instance.Box_TAP_UP();
                Pressure_Bar.Instance.Stop_();
                // Pressure p gives distance p * 12 clamped to 0 to 12, and speeds that fall as p
                // rises. For example, p = 0.3 gives distance 3.6, Player_Li_Speed 1.2 and
                // Player_Ro_Speed 1.3, the upper clamp.
                Player_Li_Distance = Mathf.Clamp(Pressure_Bar.Instance.pressure_value * 12, 0, 12);
                Player_Li_Speed = Mathf.Clamp(1.5f - Pressure_Bar.Instance.pressure_value, 0.9f, 1.3f);
                Player_Ro_Speed = Mathf.Clamp(1.6f - Pressure_Bar.Instance.pressure_value, 0.9f, 1.3f);
                if (move_mode == Move_Mode.right)
                {
                    // Advances along x by the distance, lands at height 0 and stays level with the
                    // current box in z.
                    Player_target_po = Player.transform.position + new Vector3(Player_Li_Distance, 0, 0);
                    Player_target_po.y = 0;
                    Player_target_po.z = Object_Controller.Instance.Current_obj.transform.position.z;
                    StartCoroutine(Player_Linear_Movement(Player_target_po));
                    Player.GetComponent<Animator>().Play("Player1_Right_Anim", -1, 0);
                    Player.GetComponent<Animator>().speed = Player_Ro_Speed;
                }
                else if (move_mode == Move_Mode.forward)
                {
                    // Forward mode advances along z instead and lines x up with the current box.
                    Player_target_po = Player.transform.position + new Vector3(0, 0, Player_Li_Distance);
                    Player_target_po.y = 0;
                    Player_target_po.x = Object_Controller.Instance.Current_obj.transform.position.x;
                    StartCoroutine(Player_Linear_Movement(Player_target_po));
                    Player.GetComponent<Animator>().Play("Player1_Forward_Anim", -1, 0);
                    Player.GetComponent<Animator>().speed = Player_Ro_Speed;
                }
            }            
        }
    }

    /// <summary>
    /// Each step, about every 0.01 s, raises y by 0.1 and lowers x and z by 0.1 until y reaches 1.
    /// It then snaps the scale to 1 on every axis.
    /// </summary>
    IEnumerator Player_tap_up_Anim()
    {
        float value_x = Player.transform.localScale.x;
        float value_y = Player.transform.localScale.y;

        while (value_y < 1)
        {
            Player.transform.localScale = new Vector3(value_x, value_y, value_x);
            value_x -= 0.1f;
            value_y += 0.1f;
            yield return new WaitForSeconds(0.01f);
        }
        Player.transform.localScale = new Vector3(1,1,1);
    }

    /// <summary>
    /// Curve time runs from 0 to 0.5, ending on the target, with an extra y key at 0.2 three units
    /// above the start to form an arc. Because distCovered is elapsed time times Player_Li_Speed,
    /// the flight lasts 0.5 s at speed 1 and about 0.38 s at 1.3.
    /// </summary>
    IEnumerator Player_Linear_Movement(Vector3 targetPos)
    {
        AnimationCurve curveX = new AnimationCurve();
        AnimationCurve curveY = new AnimationCurve();
        AnimationCurve curveZ = new AnimationCurve();

        curveX.AddKey(0, Player.transform.position.x);
        curveX.AddKey(0.5f, targetPos.x);
        curveY.AddKey(0, Player.transform.position.y);
        curveY.AddKey(0.5f, targetPos.y);
        curveZ.AddKey(0, Player.transform.position.z);
        curveZ.AddKey(0.5f, targetPos.z);

        curveY.AddKey(0.2f, Player.transform.position.y + 3);

        float startTime = Time.time;
        float distCovered = 0;
        // The last step can overshoot 0.5 slightly; AnimationCurve holds its end values past the
        // last key by default, so the player ends on the target.
        while (distCovered < 0.5f)
        {
            distCovered = (Time.time - startTime) * Player_Li_Speed;


            if (move_mode == Move_Mode.right)
            {
                Player.transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), curveZ.Evaluate(distCovered));
            }
            else if (move_mode == Move_Mode.forward)
            {
                Player.transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), curveZ.Evaluate(distCovered));
            }

            yield return new WaitForEndOfFrame();
        }
        // Hands the player to physics so it can settle or fall, then checks what it touched.
        Player.GetComponent<Animator>().enabled = false;
        Player.GetComponent<Rigidbody>().isKinematic = false;
        StartCoroutine(Check_Player_Collision());
    }

    IEnumerator Check_Player_Collision()
    {
        // The 0.15 s wait gives Player_Collision's callbacks time to set flags once physics is
        // active.
        yield return new WaitForSeconds(0.15f);
        // Only one award per jump, taken from the first set flag in this order: d1 +5, d2 +10, d3
        // +20, d4 +15, otherwise +1 for a new box.
        if (_collision_with_d1)
        {
            ui_controller.Play_Music(1, 4);
            Score += 5;            
            Add_Score_Text("+5");
        }
        else if (_collision_with_d2)
        {
            ui_controller.Play_Music(1, 4);
            Score += 10;            
            Add_Score_Text("+10");
        }
        else if (_collision_with_d3)
        {
            ui_controller.Play_Music(1, 4);
            Score += 20;            
            Add_Score_Text("+20");
        }
        else if (_collision_with_d4)
        {
            ui_controller.Play_Music(1, 4);
            Score += 15;           
            Add_Score_Text("+15");
        }
        else if (_collision_with_new_box)
        {
            ui_controller.Play_Music(1, 3);
            Score += 1;
            Add_Score_Text("+1");
        }
        // A missing key reads as 0, so the first positive score is saved.
        if (PlayerPrefs.GetInt("HighScore_1") < Score)
        {
            PlayerPrefs.SetInt("HighScore_1", Score);
        }


        // Side contacts matter only when neither gameover nor a box was touched; the first of
        // right, left, forward or back pushes the player that way with a force of 100. If nothing
        // matches, _Should_Player_Jump stays false.
        if (!_collision_with_gameover && !_collision_with_box && _collision_with_right)
        {
            ui_controller.Padado.SetActive(true);
            print("Right side Collision.... ");
            Player.GetComponent<Rigidbody>().AddForce(Vector3.right * 100);
        }
        else if (!_collision_with_gameover && !_collision_with_box && _collision_with_left)
        {
            ui_controller.Padado.SetActive(true);
            print("Left side Collision.... ");
            Player.GetComponent<Rigidbody>().AddForce(Vector3.left * 100);
        }
        else if (!_collision_with_gameover && !_collision_with_box && _collision_with_forward)
        {
            ui_controller.Padado.SetActive(true);
            print("Forward side Collision.... ");
            Player.GetComponent<Rigidbody>().AddForce(Vector3.forward * 100);
        }
        else if (!_collision_with_gameover && !_collision_with_box && _collision_with_back)
        {
            ui_controller.Padado.SetActive(true);
            print("Back side Collision.... ");
            Player.GetComponent<Rigidbody>().AddForce(Vector3.back * 100);
        }
        else if (!_collision_with_gameover && _collision_with_box)
        {
            print("Box side Collision....");
            Player.GetComponent<Rigidbody>().isKinematic = true;
            _Should_Player_Jump = true;
        }
        ui_controller.Score_text.text = Score.ToString();
        ui_controller.High_Score_text.text = PlayerPrefs.GetInt("HighScore_1", 0).ToString();
        
    }
    public void Add_Score_Text(string score)
    {
        Add_Score.transform.GetChild(0).GetComponent<TextMesh>().text = score;
        // Starting the coroutine by its name lets it be stopped by name as well.
        StartCoroutine("Add_Score_Text1");
    }
    /// <summary>
    /// Follows the player while rising 1 unit at 0.035 per frame, about 29 frames. It then fades
    /// alpha by 0.05 per frame, about 20 frames, before hiding the text.
    /// </summary>
    IEnumerator Add_Score_Text1()
    {
        Add_Score.SetActive(true);
        Add_Score.transform.GetChild(0).GetComponent<TextMesh>().color = new Color(0, 0, 0, 1);

        Add_Score.transform.position = Player.transform.position + new Vector3(0.5f, 2, 0);
        float tmp = 0;
        while (tmp < 1)
        {
            Add_Score.transform.position = Player.transform.position + new Vector3(0.5f, 2 + tmp, 0);
            tmp += 0.035f;
            yield return new WaitForEndOfFrame();
        }
        float f =1;

        while(f > 0)
        {
            Add_Score.transform.GetChild(0).GetComponent<TextMesh>().color = new Color(0, 0, 0, f);
            f -= 0.05f;
            yield return new WaitForEndOfFrame();
        }
        Add_Score.transform.GetChild(0).GetComponent<TextMesh>().color = new Color(0, 0, 0, 0);
        Add_Score.SetActive(false);
    }
}

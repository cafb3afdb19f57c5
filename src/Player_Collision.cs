/*
 * Turns the 3D player's physics contacts into flags and effects on Player_Controller, whose
 * Check_Player_Collision reads the flags after a jump to score it and decide the outcome. Every
 * landing on a "box" plays the landing cloud. Landing on Object_Controller's Next_obj also picks a
 * new move direction, aims Camera_Follow at that box and asks Object_Controller for a new object.
 * Side tags only set side-contact flags. "gameover" hides the player's meshes and opens the
 * continue panel, and diamond triggers are destroyed, flagged and leave a short-lived effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_Collision : MonoBehaviour
{
    /// <summary>
    /// Holds the latest diamond effect; destroy_effect copies it at once, so a later pickup does
    /// not change which effect that coroutine removes.
    /// </summary>
    private GameObject diamond_effect;
    void Start()
    {
        
    }

    void OnCollisionEnter(Collision collision)
    {
      
        if (collision.gameObject.tag == "box")
        {           
            Player_Controller.Instance._collision_with_box = true;
            Player_Controller.Instance.Landing_cloud.transform.position = transform.position;
            Player_Controller.Instance.Landing_cloud.GetComponent<ParticleSystem>().Play();
            if (collision.transform.parent.gameObject == Object_Controller.Instance.Next_obj)
            {
                Player_Controller.Instance._collision_with_new_box = true;
                // The integer Random.Range excludes its upper bound, so random is 1 to 40. Values
                // 1 to 20 switch to right and 21 to 40 switch to forward, an even split.
                int random = Random.Range(1, 41);
                
                if (random > 0 && random < 21)
                {
                    if (Player_Controller.move_mode == Player_Controller.Move_Mode.right)
                    {
                        // In the right branch the camera target is its start position shifted by
                        // the box's x and z.
                        FindObjectOfType<Camera_Follow>().camera_next_po = FindObjectOfType<Camera_Follow>().camera_start_po + new Vector3(collision.gameObject.transform.position.x, 0, collision.gameObject.transform.position.z);
                    }
                    else
                    {
                        FindObjectOfType<Camera_Follow>().camera_next_po = FindObjectOfType<Camera_Follow>().camera_start_po + new Vector3(collision.gameObject.transform.position.x, 0, collision.gameObject.transform.position.z);
                    }
                    Player_Controller.move_mode = Player_Controller.Move_Mode.right;
                }
                else 
                {
                    if (Player_Controller.move_mode == Player_Controller.Move_Mode.forward)
                    {
                        // Staying forward keeps the camera's current x and puts it 2.5 units past
                        // the box in z. Turning from right to forward instead sets x 5.5 units
                        // short of the box.
                        FindObjectOfType<Camera_Follow>().camera_next_po = new Vector3(FindObjectOfType<Camera_Follow>().gameObject.transform.position.x, 0, collision.gameObject.transform.position.z + 2.5f);
                    }
                    else
                    {
                        FindObjectOfType<Camera_Follow>().camera_next_po = new Vector3(collision.gameObject.transform.position.x - 5.5f, 0, collision.gameObject.transform.position.z + 2.5f);
                    }
                    Player_Controller.move_mode = Player_Controller.Move_Mode.forward;
                }
                // Following starts only after the new target is set; Pressed_Up turns it off again
                // at take-off.
                FindObjectOfType<Camera_Follow>()._start_follow = true;
                Object_Controller.Instance.Instantiate_New_Object();
            }
            else if(collision.transform.parent.gameObject == Object_Controller.Instance.Current_obj)
            {
                print(" This is Current Box........ ");
            }

           
        }

        // These tags set flags only; Check_Player_Collision decides later whether a push follows.
        if (collision.gameObject.tag == "right")
        {
            Player_Controller.Instance._collision_with_right = true;
        }
        else if (collision.gameObject.tag == "left")
        {
            Player_Controller.Instance._collision_with_left = true;
        }
        else if (collision.gameObject.tag == "back")
        {
            Player_Controller.Instance._collision_with_back = true;
        }
        else if (collision.gameObject.tag == "forward")
        {
            Player_Controller.Instance._collision_with_forward = true;
        }
        if (collision.gameObject.tag == "gameover")
        {
            FindObjectOfType<UI_Controlller>().Play_Music(2, 5);
            print(" Game Over Ground touched...... ");
            Player_Controller.Instance._collision_with_gameover = true;

            // Disabling all child renderers hides the player on the ground while the continue
            // panel opens.
            MeshRenderer[] _meshRenders = gameObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer meshRender in _meshRenders)
            {
                meshRender.enabled = false;
            }
            StartCoroutine(FindObjectOfType<UI_Controlller>().Open_Continue_Panel());
        }
    }
    /// <summary>
    /// Runs on each physics step while overlapping a trigger; destroying the diamond keeps the same
    /// pickup from being counted on later steps.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
       
        if (other.gameObject.tag == "diamond1")
        {
            Destroy(other.gameObject);
            Player_Controller.Instance._collision_with_d1 = true;
            diamond_effect = Instantiate(Player_Controller.Instance.Diamond_effect[0], transform.position, Quaternion.Euler(-90, 0, 0));
        }
        else if (other.gameObject.tag == "diamond2")
        {
            Destroy(other.gameObject);
            Player_Controller.Instance._collision_with_d2 = true; 
            diamond_effect = Instantiate(Player_Controller.Instance.Diamond_effect[1], transform.position, Quaternion.Euler(-90, 0, 0));
        }
        else if (other.gameObject.tag == "diamond3")
        {
            Destroy(other.gameObject);
            Player_Controller.Instance._collision_with_d3 = true;
            diamond_effect = Instantiate(Player_Controller.Instance.Diamond_effect[2], transform.position, Quaternion.Euler(-90, 0, 0));
        }
        else if (other.gameObject.tag == "diamond4")
        {
            Destroy(other.gameObject);
            Player_Controller.Instance._collision_with_d4 = true;
            diamond_effect = Instantiate(Player_Controller.Instance.Diamond_effect[3], transform.position, Quaternion.Euler(-90, 0, 0));
        }
        // Started on every call, diamond or not; the null check in destroy_effect covers effects
        // that are already gone.
        StartCoroutine(destroy_effect());
    }
    /// <summary>
    /// Waits one second, then removes the effect captured when it started.
    /// </summary>
    IEnumerator destroy_effect()
    {
        GameObject effect = diamond_effect;
        yield return new WaitForSeconds(1);
        if (effect != null)
        {
            Destroy(effect);
        }
    }
}

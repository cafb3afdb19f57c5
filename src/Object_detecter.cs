/*
 * On the next physics step, casts a ray to the right from its own position to decide where the
 * player lands, then deactivates itself so each activation checks only once. A "block" hit aims
 * the player at the height of the block's parent and records a newly reached parent as
 * Current_pillor_2. A miss aims at height 5 and marks a fall; both paths then start Take_jump.
 */
using UnityEngine;

public class Object_detecter : MonoBehaviour
{
   
    void Start()
    {
        
    }
    private void FixedUpdate()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.right);
        if (hit.collider != null)     
        {
            if (hit.collider.gameObject.tag == "block")
            {
                // Beyond 0.05 units the block is not touching, so the player is flagged to fall.
                if (hit.distance > 0.05f)
                {
                    Player_Controller_2.Instance._should_Fall = true;
                }
                else
                {
                    Player_Controller_2.Instance._should_Fall = false;
                   
                    
                    // Only a pillar that is neither current one is recorded, so repeated hits on
                    // the same pillar change nothing.
                    if (hit.transform.parent.gameObject != Object_Controller_2.Instance.Current_pillor && hit.transform.parent.gameObject != Object_Controller_2.Instance.Current_pillor_2)
                    {
                        Object_Controller_2.Instance.Current_pillor_2 = hit.transform.parent.gameObject;

                    }
                }
                Player_Controller_2.Instance.Player2d_target_po = new Vector3(transform.position.x, hit.collider.gameObject.transform.parent.position.y, 0);
                Player_Controller_2.Instance.Take_jump();
                gameObject.SetActive(false);
            }
        }
        else
        {
            Player_Controller_2.Instance._should_Fall = true;
            Player_Controller_2.Instance.Player2d_target_po = new Vector3(transform.position.x, 5, 0); 
            Player_Controller_2.Instance.Take_jump();
            gameObject.SetActive(false);
        }
    }
}

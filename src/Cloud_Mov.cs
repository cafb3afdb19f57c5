/*
 * Scrolls an object left along local x at Cloud_speed units per second while the player mode is
 * None, and teleports it to x = New_po once it passes -limit.
 */
using UnityEngine;

public class Cloud_Mov : MonoBehaviour
{
    public float Cloud_speed;
    public float limit, New_po;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if(Game_Mode.player_mode == Game_Mode.Player_Mode.None)
        {
            // Strict compare: a cloud at exactly -limit still moves, and the frame that snaps it
            // does no movement.
            if (gameObject.transform.localPosition.x < -limit)
            {
                Vector3 _pos = new Vector3(New_po, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
                gameObject.transform.localPosition = _pos;
            }
            else
            {
                Vector3 _pos = new Vector3(gameObject.transform.localPosition.x - (Time.deltaTime * Cloud_speed), gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
                gameObject.transform.localPosition = _pos;
            }
        }
		
	}
}

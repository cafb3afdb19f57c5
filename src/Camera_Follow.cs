/*
 * Sizes the orthographic view from the screen's aspect ratio once at start, then each late frame
 * eases the rig toward a target while _start_follow is true. In "PlayScene" the target is
 * camera_next_po, which other code sets; in other scenes it is the 2D player's position, and in
 * the second play mode six background objects also ease toward their own target local positions.
 * set_position moves those objects forward once they drift past a left limit, and two methods
 * retint the sprite on the rig's third child.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Camera_Follow : MonoBehaviour
{
    /// <summary>
    /// Three pairs of background objects; each pair shares an ease rate in LateUpdate and a wrap
    /// threshold and jump in set_position.
    /// </summary>
    public GameObject mount1, mount1_1, mount2, mount2_1, mount3, mount3_1;
    /// <summary>
    /// Target local positions, one per mount; set_position moves the mounts but leaves these
    /// targets unchanged.
    /// </summary>
    public Vector3 po1, po1_1, po2, po2_1, po3, po3_1;
    public Vector3 camera_start_po;
    public Vector3 camera_next_po;
    public bool _start_follow;

	// Use this for initialization
	void Start ()
    {
        camera_start_po = transform.position;
        CameraSize();
	}

    void CameraSize()
    {
        if(SceneManager.GetActiveScene().name == "PlayScene")
        {
            // Screen sizes are taken as floats so the division keeps its fraction; integer
            // division of 1920 by 1080 would give 1.
            float Height = Screen.height;
            float Width = Screen.width;
            float Aspect_Ratio = Height / Width;

            float oriAspect_Ratio = Aspect_Ratio - (4f / 3f);
            // Adds 4 (12/3) per unit of height/width above 4:3, clamped to 0..10: a 1080x1920
            // portrait screen gives 1.778 - 1.333 = 0.444, so size 11.78, and any landscape screen
            // stays at 10.
            float Extra_Size_1 = Mathf.Clamp(12f * oriAspect_Ratio / 3f, 0f, 10f);

            Camera.main.orthographicSize = 10f + Extra_Size_1;
        }
        else
        {
            float Height = Screen.height;
            float Width = Screen.width;
            float Aspect_Ratio = Height / Width;

            float oriAspect_Ratio = Aspect_Ratio - (4f / 3f);   //1.33333..
            // Same idea with slope 2 and a cap of 2: 1080x1920 gives 0.889, so size 5.89; the cap
            // is reached from a ratio of about 2.33.
            float Extra_Size_2 = Mathf.Clamp(10f * oriAspect_Ratio / 5f, 0f, 2f);

            Camera.main.orthographicSize = 5f + Extra_Size_2;

            // Ties the grandchild's local height to the half-height plus 2.5 (8.39 in the example
            // above), so it moves with the view's edge as the size changes; child 0 must have a
            // child.
            transform.GetChild(0).GetChild(0).localPosition = new Vector3(0f, Camera.main.orthographicSize + 2.5f, 0f);
        }
    }

	// Update is called once per frame
	void LateUpdate () {

		if(_start_follow)
        {
            if (SceneManager.GetActiveScene().name == "PlayScene")
			{
				// Lerp by dt*4 closes a fraction of the remaining gap each frame, about 0.067 at
				// 60 fps, so the follow slows near the target; LateUpdate runs after Update, so
				// targets moved this frame are already in place.
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, camera_next_po, Time.deltaTime * 4f);
			}
			else
			{
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, Player_Controller_2.Instance.Player_2d.transform.position, Time.deltaTime * 6f);
				if (Game_Mode.play_mode == Game_Mode.Play_Mode.second)
				{
					// The pairs close in at rates 1, 1.5 and 2, so each pair lags by a different
					// amount.
					mount1.transform.localPosition = Vector3.Lerp(mount1.transform.localPosition, po1, Time.deltaTime * 1f);
					mount1_1.transform.localPosition = Vector3.Lerp(mount1_1.transform.localPosition, po1_1, Time.deltaTime * 1f);

					mount2.transform.localPosition = Vector3.Lerp(mount2.transform.localPosition, po2, Time.deltaTime * 1.5f);
					mount2_1.transform.localPosition = Vector3.Lerp(mount2_1.transform.localPosition, po2_1, Time.deltaTime * 1.5f);

					mount3.transform.localPosition = Vector3.Lerp(mount3.transform.localPosition, po3, Time.deltaTime * 2f);
					mount3_1.transform.localPosition = Vector3.Lerp(mount3_1.transform.localPosition, po3_1, Time.deltaTime * 2f);
				}
			}
		}
	}

    public void Change_Blur_Color()
    {
        transform.GetChild(2).GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.9f, 1f, 1f);
    }

    public void Change_DarkBlur_Color()
    {
        transform.GetChild(2).GetComponent<SpriteRenderer>().color = new Color(0f, 0.03638357f, 0.1886792f, 1f);
    }

    public void set_position()
    {
        if(Game_Mode.play_mode == Game_Mode.Play_Mode.second)
        {
            // Each check adds its pair's span once: a mount at -13.6 jumps to 18.4, one at -9 to
            // 14, one at -10 to 15; one call moves a mount at most once.
            if (mount1.transform.localPosition.x <= -13.5f)
            {
                mount1.transform.localPosition = new Vector3(mount1.transform.localPosition.x + 32f, mount1.transform.localPosition.y, mount1.transform.localPosition.z);
            }
            if (mount1_1.transform.localPosition.x <= -13.5f)
            {
                mount1_1.transform.localPosition = new Vector3(mount1_1.transform.localPosition.x + 32f, mount1_1.transform.localPosition.y, mount1_1.transform.localPosition.z);
            }
            if (mount2.transform.localPosition.x <= -9f)
            {
                mount2.transform.localPosition = new Vector3(mount2.transform.localPosition.x + 23f, mount2.transform.localPosition.y, mount2.transform.localPosition.z);
            }
            if (mount2_1.transform.localPosition.x <= -9f)
            {
                mount2_1.transform.localPosition = new Vector3(mount2_1.transform.localPosition.x + 23f, mount2_1.transform.localPosition.y, mount2_1.transform.localPosition.z);
            }
            if (mount3.transform.localPosition.x <= -10f)
            {
                mount3.transform.localPosition = new Vector3(mount3.transform.localPosition.x + 25f, mount3.transform.localPosition.y, mount3.transform.localPosition.z);
            }
            if (mount3_1.transform.localPosition.x <= -10f)
            {
                mount3_1.transform.localPosition = new Vector3(mount3_1.transform.localPosition.x + 25f, mount3_1.transform.localPosition.y, mount3_1.transform.localPosition.z);
            }
        }
    }
}

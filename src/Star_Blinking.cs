/*
 * Makes a star pulse at random intervals. After a whole-number wait of 2 to 9 seconds, it grows
 * toward its starting scale plus 0.25 over 30 frames, then shrinks back over 30 more, snapping to
 * each end, and then restarts.
 */
using UnityEngine;
using System.Collections;

public class Star_Blinking : MonoBehaviour
{

	float time_delay;
	Vector3 s_v;
	Vector3 d_v;
	float t;
	// Use this for initialization
	void Start ()
	{
		s_v = transform.localScale;
		d_v = transform.localScale + new Vector3 (0.25f, 0.25f, 0.2f);
		StartCoroutine ("Start_Anim");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	IEnumerator Start_Anim ()
	{
		time_delay = Random.Range (2, 10);
		t = 30;
		yield return new WaitForSeconds (time_delay);
		while (t > 0) {
			transform.localScale = Vector3.Lerp (transform.localScale, d_v, Time.deltaTime * 5);
			t = t - 1;
			yield return new WaitForEndOfFrame ();
		}
		transform.localScale = d_v;
		t = 30;
		while (t > 0) {
			transform.localScale = Vector3.Lerp (transform.localScale, s_v, Time.deltaTime * 5);
			t = t - 1;
			yield return new WaitForEndOfFrame ();
		}
		transform.localScale = s_v;
		StartCoroutine ("Start_Anim");
	}
}

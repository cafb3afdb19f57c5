/*
 * Drives a pressure gauge. Start_ runs a loop that raises pressure_value from 0 by 0.008 per step
 * and moves the marker to 567 × value, restarting from 0 after 1, until Stop_ ends it.
 */
using UnityEngine;
using System.Collections;

public class Pressure_Bar : MonoBehaviour {

	public static Pressure_Bar Instance;


	public float pressure_value;
	// Use this for initialization
	void Start () {
		Instance = this;	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Start_()
	{
		StartCoroutine ("Pressure_Bar_");
	}


	public void Stop_()
	{
		StopCoroutine ("Pressure_Bar_");
	}

	IEnumerator Pressure_Bar_()
	{
		pressure_value = 0f;
		// One cycle is about 125 steps.
		while (pressure_value<1) {
			gameObject.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().anchoredPosition = new Vector2 (567f * pressure_value, 40f);
			pressure_value += 0.008f;
			yield return new WaitForSeconds (0.01f);
		}
		StartCoroutine ("Pressure_Bar_");
	}


}

/*
 * Drives a loading indicator: child 0 spins continuously, and once Start_Anim is called, child 1's
 * Text cycles through four dot states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Loader : MonoBehaviour {

	private Text loading;


	void Awake(){
		loading = transform.GetChild (1).GetComponent<Text> ();
	}

	void Update(){
		// 450 degrees per second about the z axis, scaled by frame time.
		transform.GetChild(0).transform.Rotate (Vector3.forward * Time.deltaTime * 450);
	}
		
	public void Start_Anim(){
		StartCoroutine ("Loading_Text");
	}

	/// <summary>
	/// Loops until stopped, one full cycle every 0.8 s.
	/// </summary>
	IEnumerator Loading_Text(){
		while (true) {
			loading.text = "Loading";
			yield return new WaitForSeconds (0.2f);
			loading.text = "Loading.";
			yield return new WaitForSeconds (0.2f);
			loading.text = "Loading..";
			yield return new WaitForSeconds (0.2f);
			loading.text = "Loading...";
			yield return new WaitForSeconds (0.2f);
		}
	}
}

/*
 * Spawns and removes the platforms the player moves between. Start shuffles Objects_N and places
 * the first two platforms. Each Instantiate_New_Object call promotes Next_obj to Current_obj,
 * spawns from Objects_N, Objects_L or Objects_S, slides the new one in from 15 units beyond its
 * target along the current move axis, and may attach a diamond. Every platform carries a
 * Destroy_Obj index; once the count reaches 4, the oldest is destroyed on each spawn. The tap
 * methods play the current platform's press and release animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Object_Controller : MonoBehaviour {


	/// <summary>
	/// Assigned in Start, so it is null for any script that reads it earlier.
	/// </summary>
	public static Object_Controller Instance;

	public GameObject Current_obj;
	public GameObject Next_obj;

	int index = 0;

	public List<GameObject> Objects_N = new List<GameObject> ();
	public List<GameObject> Objects_L = new List<GameObject> ();
	public List<GameObject> Objects_S = new List<GameObject> ();
	public List<GameObject> Diamonds = new List<GameObject>();

	/// <summary>
	/// Receives a shuffled copy of the list passed to randomize.
	/// </summary>
	[HideInInspector]
	public List<GameObject> Objects_1_New = new List<GameObject> ();

	/// <summary>
	/// The first platform sits at x 0 with index 0; the second is placed 5.5–10 units to the right
	/// with index 1.
	/// </summary>
	void Start () {
		Instance = this;

		randomize (Objects_N, Objects_N.Count);

		Current_obj = Instantiate (Objects_N [Random.Range (0, Objects_N.Count)]);
		Current_obj.transform.position = new Vector3 (0.0f, -2, 0);
		Current_obj.GetComponent<Destroy_Obj> ().index = index;

		Next_obj = Instantiate (Objects_N [Random.Range (0, Objects_N.Count)]);
		Next_obj.transform.position = new Vector3 (Random.Range (5.5f, 10), -2, 0);

		index++;
		Next_obj.GetComponent<Destroy_Obj> ().index = index;
	}

	/// <summary>
	/// Fisher–Yates shuffle of the first n elements in place, which are then appended to
	/// Objects_1_New. With n equal to the list count, every order is equally likely.
	/// </summary>
	void randomize(List<GameObject> arr, int n){
		System.Random r = new System.Random();
		for (int i = n - 1; i > 0; i--)
		{
			int j = r.Next(0, i + 1);
			//swap arr[i] with the element at random index
			GameObject temp = arr[i];
			arr[i] = arr[j];
			arr[j] = temp;
		}

		for (int i = 0; i < n; i++) {
			Objects_1_New.Add (arr [i]);
		}
	}

	public void Box_TAP_DOWN() {
		Current_obj.GetComponent<Animator> ().enabled = true;
		Current_obj.GetComponent<Animator> ().Play ("Box_press_down_Anim", -1, 0);
	}

	/// <summary>
	/// 0.5 * ((1 − a) * 2) equals 1 − a, so the release clip starts at normalised time 0.5 −
	/// clamp(1 − a, 0, 0.5). A scale of 0.8 starts at 0.3, 0.5 or less starts at 0, and 1 or more
	/// starts at 0.5. The animator is disabled while the pressed scale is read and re-enabled
	/// before the clip plays.
	/// </summary>
	public void Box_TAP_UP() {
		Current_obj.GetComponent<Animator> ().enabled = false;
		float a = Current_obj.transform.localScale.y;
		float c = Mathf.Clamp (0.5f * ((1 - a) * 2), 0f, 0.5f);
		Current_obj.GetComponent<Animator> ().enabled = true;
		Current_obj.GetComponent<Animator> ().Play ("Box_press_up_Anim", -1, 0.5f - c);
	}

	public void Instantiate_New_Object(){

		Current_obj = null;
		Current_obj = Next_obj;

		if (Player_Controller.move_mode == Player_Controller.Move_Mode.right) {
			float x = Current_obj.transform.position.x;
			float z = Current_obj.transform.position.z;
			// Random.Range(1, 300) yields 1–299, so Objects_N and Objects_L are each chosen 100
			// times in 299 and Objects_S 99 times. Their gaps ahead of the current platform are
			// 6–10, 7.5–10 and 5.8–9 units, along x in right mode and along z otherwise.
			int random = Random.Range (1, 300);
			float rand = 0;
			if (random > 0 && random <= 100) {
				Next_obj = Instantiate (
					Objects_N [Random.Range (0, Objects_N.Count)]);
				rand = x + Random.Range (6.0f, (10.0f));
				Add_Diamond (1);
			} 
			else if (random > 100 && random <= 200) {
				Next_obj = Instantiate (
					Objects_L [Random.Range (0, Objects_L.Count)]);
				rand = x + Random.Range (7.5f, (10.0f));
				Add_Diamond (1);
			} 
			else {
				Next_obj = Instantiate (
					Objects_S [Random.Range (0, Objects_S.Count)]);
				rand = x + Random.Range (5.8f, (9.0f));
				Add_Diamond (0);
			}
			// Placed 15 units past its target; Obj_Start_Anim then slides it back.
			Next_obj.transform.position = new Vector3 (rand + 15, -2, z);
			StartCoroutine (Obj_Start_Anim (rand));
		} 
		else {
			float x = Current_obj.transform.position.x;
			float z = Current_obj.transform.position.z;
			int random = Random.Range (1, 300);
			float rand = 0;
			if (random > 0 && random <= 100) {
				Next_obj = Instantiate (
					Objects_N [Random.Range (0, Objects_N.Count)]);
				rand = z + Random.Range (6.0f, (10.0f));
				Add_Diamond (1);
			} 
			else if (random > 100 && random <= 200) {
				Next_obj = Instantiate (
					Objects_L [Random.Range (0, Objects_L.Count)]);
				rand = z + Random.Range (7.5f, (10.0f));
				Add_Diamond (1);
			} 
			else {
				Next_obj = Instantiate (
					Objects_S [Random.Range (0, Objects_S.Count)]);
				rand = z + Random.Range (5.8f, (9.0f));
				Add_Diamond (0);
			}
			Next_obj.transform.position = new Vector3 (x, -2, rand + 15);
			StartCoroutine (Obj_Start_Anim (rand));
		}

		// index climbs to 4 and stays there, and from then on every call destroys the object
		// tagged 0 and decrements every index. After Start (tags 0 and 1), three calls tag 2, 3
		// and 4; the third call removes the 0 object and shifts the rest to 0–3.
		if (index < 4) {
			index++;
		}
		Next_obj.GetComponent<Destroy_Obj> ().index = index;
		if (index == 4) {
			Destroy_Obj[] destroy = FindObjectsOfType<Destroy_Obj> ();
			foreach (Destroy_Obj des in destroy) {
				if (des.index == 0) {
					Destroy (des.gameObject);
				}
			}
			foreach (Destroy_Obj des2 in FindObjectsOfType<Destroy_Obj> ()) {
				des2.index--;
			}
		}
	}

	/// <summary>
	/// Steps 0.5 units per frame from target + 15, so the slide takes 30 frames before it snaps
	/// exactly onto target.
	/// </summary>
	IEnumerator Obj_Start_Anim(float target){
		if (Player_Controller.move_mode == Player_Controller.Move_Mode.right) {
			float a = target + 15f;
			while (a > target) {
				Next_obj.transform.position = new Vector3 (a, -2, Next_obj.transform.position.z);
				a = a - 0.5f;
				yield return new WaitForEndOfFrame ();
			}
			Next_obj.transform.position = new Vector3 (target, -2, Next_obj.transform.position.z);
		} 
		else {
			float a = target + 15f;
			while (a > target) {
				Next_obj.transform.position = new Vector3 (Next_obj.transform.position.x, -2, a);
				a = a - 0.5f;
				yield return new WaitForEndOfFrame ();
			}
			Next_obj.transform.position = new Vector3 (Next_obj.transform.position.x, -2, target);
		}
	}

	/// <summary>
	/// Random.Range(1, 200) yields 1–199 and ten of those values qualify, so about one spawn in
	/// twenty gets a diamond. A 1 offsets it randomly along the move axis and 0 centres it.
	/// Diamonds needs at least four entries.
	/// </summary>
	public void Add_Diamond(int a){
		int random = Random.Range (1, 200);
		if ((random >= 11 && random <= 15)||(random >= 101 && random <= 105)) {
			if (Player_Controller.move_mode == Player_Controller.Move_Mode.right) {
				if (a == 1) {
					GameObject obj = Instantiate (Diamonds [Random.Range (0, 4)]);
					obj.transform.SetParent (Next_obj.transform);
					obj.transform.localPosition = new Vector3 (Random.Range (-1.3f, 1.4f), 2, 0);
				} else {
					GameObject obj = Instantiate (Diamonds [Random.Range (0, 4)]);
					obj.transform.SetParent (Next_obj.transform);
					obj.transform.localPosition = new Vector3 (0, 2, 0);
				}
			} 
			else {
				if (a == 1) {
					GameObject obj = Instantiate (Diamonds [Random.Range (0, 4)]);
					obj.transform.SetParent (Next_obj.transform);
					obj.transform.localPosition = new Vector3 (0, 2, Random.Range (-1.3f, 1.4f));
				} else {
					GameObject obj = Instantiate (Diamonds [Random.Range (0, 4)]);
					obj.transform.SetParent (Next_obj.transform);
					obj.transform.localPosition = new Vector3 (0, 2, 0);
				}
			}
		}
	}
}

/*
 * Once Camera_Follow's _start_follow is set, eases this object's local position toward next_po
 * every frame.
 */
using UnityEngine;

public class Mount_Movement : MonoBehaviour {

	public Vector3 next_po;

	void Start () {
		
	}

	void LateUpdate () {
		if (FindObjectOfType<Camera_Follow> ()._start_follow) {
			gameObject.transform.localPosition = Vector3.Lerp (gameObject.transform.localPosition, next_po, Time.deltaTime * 0.5f);
		}
	}
}

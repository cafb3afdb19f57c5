using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class Destroy_Obj : MonoBehaviour
{
    public int index;
	// Use this for initialization
	void Start () {
		
	}
}

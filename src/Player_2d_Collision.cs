/*
 * Handles the 2D player's trigger contacts. A "gameover" trigger stops the running jump coroutine,
 * opens the continue panel and freezes the body. Any other trigger belonging to Current_pillor_2
 * raises the red or block flag by its tag.
 */
using UnityEngine;

public class Player_2d_Collision : MonoBehaviour
{
    public bool _Red, _Block;
    void Start()
    {
        
    }
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "gameover")
        {
            StopCoroutine(Player_Controller_2.Instance.Jump);
            StartCoroutine(FindObjectOfType<UI_Controller_2>().Open_Continue_Panel());
            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
        else if (collision.transform.parent.gameObject == Object_Controller_2.Instance.Current_pillor_2)
        {
            
            if (collision.tag == "red")
            {
                _Red = true;
                print("Red Collision............");
            }
            if (collision.tag == "block")
            {
                _Block = true;
                print("Next Block Collision............");
            }
        }
    }
}

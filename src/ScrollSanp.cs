/*
 * Snaps a horizontal scroll panel to 180-unit slots between 0 and -1620 and selects the item under
 * the snapped slot. Update tracks the press state and, unless the panel is gliding, eases it
 * toward the nearest slot. Onvaluechange reads the ScrollRect velocity after release to decide
 * when snapping may run, and it calls Set_False once per drag to switch the selection.
 */
using UnityEngine;
using UnityEngine.UI;



public class ScrollSanp : MonoBehaviour
{
    public RectTransform ScrollPanel;
	public RectTransform _center;

    public ScrollRect _RectPanel;

    private float[] _distance;
    private bool isDragging;
    private int bttnDistance;
    private int minButtonNum;
    private bool isRunning;

    private bool isEnable;
    private int Content_po;
	public float Target_po;
	private float x;
	private bool called;

    void Start()
    {
        isEnable = false;
        isRunning = true;

    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isRunning = true;
            isEnable = false;
			called = false;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isEnable = true;
        }




		if (ScrollPanel.anchoredPosition.x >= 0) {
			Target_po = 0;
		} else if (ScrollPanel.anchoredPosition.x <= -1620) {
			Target_po = -1620f;
		}else{
        x = ScrollPanel.anchoredPosition.x;

		// Finds the nearest slot. For x = -400, Content_po is 2 and the comparison picks -360. For
		// x = -500 it picks -540.
		Content_po = Mathf.Abs((int)x/180);
            if (180*Content_po -  Mathf.Abs(x) < Mathf.Abs(x) -180*(Content_po+1))
            {
                Target_po =  -180 * (Content_po+1);
            }
            else
            {
                Target_po = -180 * Content_po;
            }
			if (!isRunning) {
				LerpToTargetPosition (Target_po);
			}
		}
    }

    void LerpToTargetPosition(float pos)
    {
        float newX = Mathf.Lerp(ScrollPanel.anchoredPosition.x, pos , Time.deltaTime * 13f);
        Vector2 newPosition = new Vector2(newX, ScrollPanel.anchoredPosition.y);
        ScrollPanel.anchoredPosition = newPosition;

    }

    public void Onvaluechange()
    {
		if (isEnable) {
			// Above 300 units per second the panel is left to glide. Below 200 the selection is
			// made, but only once until the next press.
			if (Mathf.Abs (_RectPanel.velocity.x) > 300) {
				isRunning = true;
			} else {
				isRunning = false;
			}

			if (Mathf.Abs (_RectPanel.velocity.x) < 200 && !called) {
				called = true;
				Set_False ();

			}
		}
    }

	void Set_False()
	{

		foreach (GameObject obj in FindObjectOfType<UI_Controlller>().P_Selections) {
			obj.GetComponent<Animator> ().enabled = false;
			obj.SetActive (false);
		}

        print(Target_po);

		// Maps the slot to an index: -1620 gives 9, so P_Selections needs at least ten entries.
		int player_number = (int)Mathf.Abs (Target_po) / 180;
		FindObjectOfType<UI_Controlller>().P_Selections [player_number].SetActive (true);
		FindObjectOfType<UI_Controlller>().P_Selections [player_number].GetComponent<Animator> ().enabled = true;
		FindObjectOfType<UI_Controlller>().Player_Number = player_number;
        FindObjectOfType<UI_Controlller>().Check_Player_Lock_Unlock();
	}

}

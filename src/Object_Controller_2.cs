/*
 * Builds and recycles a chain of randomly chosen pillar prefabs laid out left to right. Start
 * places the first pillar at a fixed point and then grows the chain one pillar at a time through
 * NextPillor. NextPillor offsets each new pillar from the previous one according to
 * Game_Mode.play_mode and stamps it with an increasing index on its Destroy_Obj.
 * Instantiate_Pillor later destroys pillars that are more than one index behind Current_pillor,
 * spawns one new pillar per removal and shifts all indices down so the numbering stays compact.
 */
using System.Collections.Generic;
using UnityEngine;

public class Object_Controller_2 : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so other scripts can only use it after this Start has run.
    /// </summary>
    public static Object_Controller_2 Instance;
    public GameObject Current_pillor, Current_pillor_2, Prev_pillor, Next_pillor;
    public List<GameObject> Pillors = new List<GameObject>();
    public bool _Should_Instantiate;
    /// <summary>
    /// Running counter for the next spawned pillar's index; the first pillar gets 1.
    /// </summary>
    private int index = 1;
    void Start()
    {
        Instance = this;
        // Nine passes: the first creates two pillars and each later pass adds one, so the chain
        // starts with ten pillars.
        for (int i = 1; i < 10; i++)
        {

            // first pillor object...............
            if (Prev_pillor == null)
            {
                Current_pillor = Instantiate(Pillors[Random.Range(0, Pillors.Count)]);
                Current_pillor.transform.position = new Vector3(-2.5f, -0.5f, 0);
                Current_pillor.GetComponent<Destroy_Obj>().index = index;

                Prev_pillor = Current_pillor;
                Next_pillor = Instantiate(Pillors[Random.Range(0, Pillors.Count)]);
                Vector3 next_po = Vector3.zero;

                // random mode object instantiate........................
                if (Game_Mode.play_mode == Game_Mode.Play_Mode.first)
                {
                    // In the first mode each step goes 2 to 3.5 units right and 0.5 to 1.75 up, so
                    // pillars climb; the second mode keeps the same height. Any other mode leaves
                    // next_po at zero.
                    next_po = Prev_pillor.transform.position + new Vector3(Random.Range(2f, 3.5f), Random.Range(0.5f, 1.75f), 0);
                }
                else if (Game_Mode.play_mode == Game_Mode.Play_Mode.second)
                {
                    next_po = Prev_pillor.transform.position + new Vector3(Random.Range(2f, 3.5f), 0, 0);
                }
                Next_pillor.transform.position = next_po;
                index++;
                Next_pillor.GetComponent<Destroy_Obj>().index = index;
            }
            else
            {
                NextPillor();
            }
        }
    }
    void NextPillor()
    {
        Prev_pillor = null;
        // Shifts the chain along: the old Next_pillor becomes the reference that the new pillar is
        // offset from.
        Prev_pillor = Next_pillor;
        Next_pillor = null;
        Next_pillor = Instantiate(Pillors[Random.Range(0, Pillors.Count)]);
        Vector3 next_po = Vector3.zero;

        // random mode object instantiate........................
        if (Game_Mode.play_mode == Game_Mode.Play_Mode.first)
        {
            next_po = Prev_pillor.transform.position + new Vector3(Random.Range(2f, 3.5f), Random.Range(0.5f, 1.75f), 0);
        }
        else if (Game_Mode.play_mode == Game_Mode.Play_Mode.second)
        {
            next_po = Prev_pillor.transform.position + new Vector3(Random.Range(2f, 3.5f), 0, 0);
        }
        Next_pillor.transform.position = next_po;
        index++;
        Next_pillor.GetComponent<Destroy_Obj>().index = index;
    }
    public void Instantiate_Pillor()
    {
        int removed = 0;
        // Resyncs the counter with the newest pillar, so replacements are numbered after it.
        index = this.Next_pillor.GetComponent<Destroy_Obj>().index;
        Destroy_Obj[] destroy_objs = FindObjectsOfType<Destroy_Obj>();
        foreach (Destroy_Obj destroy_obj in destroy_objs)
        {
            // Example: if Current_pillor has index 5, every pillar with index 3 or lower is
            // destroyed and replaced.
            if (destroy_obj.index < Current_pillor.GetComponent<Destroy_Obj>().index - 1)
            {
                Destroy(destroy_obj.gameObject);
                removed++;
                NextPillor();
            }
        }

        Destroy_Obj[] destroy_objs1 = FindObjectsOfType<Destroy_Obj>();
        foreach (Destroy_Obj destroy_obj in destroy_objs1)
        {
            // Shifting by the removal count keeps indices relative to one another. With two
            // removals, index 5 becomes 3.
            destroy_obj.index -= removed;
        }
    }

}

/*
 * Turns four sets of input axes, suffixed A to D, into movement instructions for the current
 * frame. Each Update clears the list and adds at most one InstructionObject per set, tagged with a
 * fixed ID and a direction code: 0 for positive vertical, 1 positive horizontal, 2 negative
 * vertical, 3 negative horizontal. Sets A and B need an axis beyond 0.5, while sets C and D need
 * only 0.1. Callers read the result through GetInstructionObjects.
 */
using System.Collections.Generic;
using UnityEngine;

public class FakeNetwork : MonoBehaviour
{
    private List<InstructionObject> instructions = new List<InstructionObject>();
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        instructions.Clear();
        int dir = 0;
        bool canDir = false;
        // Later checks overwrite dir, so when two axes pass, the last one wins: Vertical_A 0.8
        // with Horizontal_A -0.7 yields 3.
        if (Input.GetAxis("Vertical_A") > 0.5f) 
        {
            dir = 0;
            canDir = true;
        }
        if (Input.GetAxis("Horizontal_A") > 0.5f)
        {
            dir = 1;
            canDir = true;
        }
        if (Input.GetAxis("Vertical_A") < -0.5f)
        {
            dir = 2;
            canDir = true;
        }
        if (Input.GetAxis("Horizontal_A") < -0.5f)
        {
            dir = 3;
            canDir = true;
        }
        // Nothing is added for a set whose axes all stay inside the threshold.
        if (canDir) instructions.Add(new InstructionObject { ID = "AAA", Action = dir });

        dir = 0;
        canDir = false;
        if (Input.GetAxis("Vertical_B") > 0.5f)
        {
            dir = 0;
            canDir = true;
        }
        if (Input.GetAxis("Horizontal_B") > 0.5f)
        {
            dir = 1;
            canDir = true;
        }
        if (Input.GetAxis("Vertical_B") < -0.5f)
        {
            dir = 2;
            canDir = true;
        }
        if (Input.GetAxis("Horizontal_B") < -0.5f)
        {
            dir = 3;
            canDir = true;
        }
        if (canDir) instructions.Add(new InstructionObject { ID = "BBB", Action = dir });
        dir = 0;
        canDir = false;
        if (Input.GetAxis("Vertical_C") > 0.1f)
        {
            dir = 0;
            canDir = true;
        }
        if (Input.GetAxis("Horizontal_C") > 0.1f)
        {
            dir = 1;
            canDir = true;
        }
        if (Input.GetAxis("Vertical_C") < -0.1f)
        {
            dir = 2;
            canDir = true;
        }
        if (Input.GetAxis("Horizontal_C") < -0.1f)
        {
            dir = 3;
            canDir = true;
        }
        if (canDir) instructions.Add(new InstructionObject { ID = "CCC", Action = dir });
        dir = 0;
        canDir = false;
        if (Input.GetAxis("Vertical_D") > 0.1f)
        {
            dir = 0;
            canDir = true;
        }
        if (Input.GetAxis("Horizontal_D") > 0.1f)
        {
            dir = 1;
            canDir = true;
        }
        if (Input.GetAxis("Vertical_D") < -0.1f)
        {
            dir = 2;
            canDir = true;
        }
        if (Input.GetAxis("Horizontal_D") < -0.1f)
        {
            dir = 3;
            canDir = true;
        }
        if (canDir) instructions.Add(new InstructionObject { ID = "DDD", Action = dir });
    }
    /// <summary>
    /// Returns the field itself, not a copy, so its contents are replaced on the next Update.
    /// </summary>
    public List<InstructionObject> GetInstructionObjects()
    {
        return instructions;
    }
}

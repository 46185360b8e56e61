/*
 * Shows and hides a list of instruction objects as the player crosses triggers tagged Instruction
 * Trigger. This happens in level 1 always and in level 2 only while that level has no stored
 * stars. Each hit shows the current instruction, or, if it is already showing, hides it and moves
 * to the next, so every instruction takes two hits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameContolInstructions : MonoBehaviour
{
    int instructionNum;
    public List<GameObject> instructions;

    private void Awake()
    {
        instructionNum = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Index 1 is level 2's stored value; GameObject.Find only finds active objects by name.
        if (LevelSelectionOptions.selectedLevel == 2 && DataManager.starsOfLevel[1] > 0)
        {
            GameObject.Find("SloMo_Triggers").SetActive(false);
            GameObject.Find("InstructionTriggers").SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Instruction Trigger"))
        {
            if (LevelSelectionOptions.selectedLevel == 1)
            {
                // Only level 1 disables each trigger after use, so a level 2 trigger can fire
                // again.
                other.gameObject.SetActive(false);

                if (!instructions[instructionNum].activeSelf)
                {
                    instructions[instructionNum].SetActive(true);
                }
                else
                {
                    instructions[instructionNum].SetActive(false);
                    instructionNum += 1;
                }                
            }            
            else if (LevelSelectionOptions.selectedLevel == 2 && DataManager.starsOfLevel[1] == 0)
            {
                if (!instructions[instructionNum].activeSelf)
                {
                    instructions[instructionNum].SetActive(true);
                }
                else
                {
                    instructions[instructionNum].SetActive(false);
                    instructionNum += 1;
                }
            }
        }
    }
}

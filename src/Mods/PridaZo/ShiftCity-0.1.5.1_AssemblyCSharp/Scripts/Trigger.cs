using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class should be attached to the Start and Finish triggers of the timed event levels
/// </summary>
public class TimerTrigger : ModTool.Interface.ModBehaviour {
    //Timed events have 2 start objects for versus modes, simply checks if its the first or second trigger
    public bool IsFirstStartTrigger; 
    public bool IsSecondStartTrigger;
    public bool IsFinish = false;
    public bool InTrigger = false;
    public bool IsSingleplayer = true;

    private void OnTriggerEnter(Collider other) {
        // In versus, either the human or the networked player can occupy a start trigger; in
        // singleplayer and at the finish, only the human can.
        if ((other.transform.root.name == "Player_Human" || other.transform.root.name == "Player_Networked") && !IsFinish && !IsSingleplayer) {
            InTrigger = true;
        }

        if (other.transform.root.name == "Player_Human" && !IsFinish && IsSingleplayer) {
            InTrigger = true;
        }

        if (other.transform.root.name == "Player_Human" && IsFinish) {
            InTrigger = true;
        }
    }
    private void OnTriggerExit(Collider other) {
        // Only the human leaving clears InTrigger; a networked player leaving leaves it set.
        if(other.transform.root.name == "Player_Human") {
            InTrigger = false;
        }
    }
}

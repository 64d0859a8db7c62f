using UnityEngine;

/// <summary>
/// This should be attached to all level pieces that needs to be spawned.
/// This finds the room parent object and sets the created pieces parent to that GameObject.
/// 
/// </summary>


public class SetRoomParent : ModTool.Interface.ModBehaviour {

    GameObject NewParent;

	void Update () {

        // Needs an object named "RoomParent". Disabling itself after reparenting stops the lookup
        // from repeating every frame.
        NewParent = GameObject.Find("RoomParent");
        transform.parent = NewParent.transform;
        if (transform.parent.name == "RoomParent") {
            GetComponent<SetRoomParent>().enabled = false;
        }
	}
}

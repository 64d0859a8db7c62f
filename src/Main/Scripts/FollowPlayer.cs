/*
 * Keeps this object 10 units up at the player's x and z, turned only to the player's yaw.
 */
using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;

public class FollowPlayer : ModBehaviour
{

    private Transform PlayerPos;

    void Update()
    {
        // The player is found by name once and then cached.
        if (PlayerPos == null)
        {
            PlayerPos = GameObject.Find("Player_Human").transform;
        }

        transform.position = new Vector3(PlayerPos.position.x, 10, PlayerPos.position.z);
        transform.eulerAngles = new Vector3(0, PlayerPos.eulerAngles.y, 0);
    }

}

/*
 * Each physics step, snaps this object onto the main camera's world position.
 */
using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;

public class FollowCamera : ModBehaviour
{

    void FixedUpdate()
    {
        transform.position = Camera.main.transform.position;
    }
}

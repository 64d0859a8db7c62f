/*
 * Spins this object by adding SpinSpeed degrees per second to Rot and setting its local Euler
 * angles to SpinDir times Rot. For example, SpinSpeed 10 with SpinDir (1,0,0) turns 10 degrees per
 * second about x; flipedwheels adds 180 to yaw.
 */
using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;

public class FerrisWheel : ModBehaviour
{


    public Transform Wheel;

    public Vector3 SpinDir = new Vector3(1f, 0f, 0f);
    public int SpinSpeed = 10;
    private float Rot;
    public bool flipedwheels;

    void FixedUpdate()
    {
        Wheel = transform;

        Rot += Time.deltaTime * SpinSpeed;

        if (flipedwheels)
        {
            Wheel.localEulerAngles = new Vector3(SpinDir.x * Rot, SpinDir.y * Rot + 180, SpinDir.z * Rot);
        }
        else
        {
            Wheel.localEulerAngles = new Vector3(SpinDir.x * Rot, SpinDir.y * Rot, SpinDir.z * Rot);
        }
    }

}

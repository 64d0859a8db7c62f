/*
 * Drives one car along a waypoint route. In roaming mode it rebuilds the route every frame from
 * the AllWayPoints on the "Precalculate" object, with starting points first and collected
 * waypoints after them. It first searches for a waypoint within 10 units and snaps onto it, then
 * drives toward successive waypoints. Its CarTrigger eases the speed between 1 and 10. Oncoming
 * cars walk their array backward. Without roaming, it loops through the inspector-set Waypoints in
 * local space.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;

public class CarMove : ModBehaviour
{

    public bool IsRoaming = false;
    public bool AtStartingPos = false;
    public Transform[] Waypoints;
    public bool OncomingTraffic = false;
    public AllWayPoints AWP;
    /// <summary>
    /// Forward traffic increments this index and oncoming traffic decrements it.
    /// </summary>
    public int WaypointsIndex;
    public float CarSpeed = 10f;
    public Transform[] TempWaypointsPos;
    public Transform[] TempOncomingWaypointsPos;
    public CarTrigger Braking;
    private float TempSpeed;

    void Update()
    {


        if (IsRoaming)
        {
            AWP = GameObject.Find("Precalculate").GetComponent<AllWayPoints>();
            if (!OncomingTraffic)
            {
                Waypoints = new Transform[AWP.StartingPoints.Length + AWP.AllCarWaypoints.Length];
                TempWaypointsPos = new Transform[AWP.AllCarWaypoints.Length];
                // Wraps the index into the new length, so the ++ and -- steps can run past either
                // end. For example, with 12 waypoints an index of 12 becomes 0 and -1 becomes 11.
                WaypointsIndex = (int)Mathf.Repeat(WaypointsIndex, AWP.StartingPoints.Length + AWP.AllCarWaypoints.Length);
                for (int i = 0; i < AWP.AllCarWaypoints.Length; i++)
                {
                    TempWaypointsPos[i] = AWP.AllCarWaypoints[i].GetComponent<Transform>();
                }
                // Starting points fill the front of the array, and the collected waypoints follow
                // from index StartingPoints.Length.
                AWP.StartingPoints.CopyTo(Waypoints, 0);
                TempWaypointsPos.CopyTo(Waypoints, AWP.StartingPoints.Length);
            }
            else
            {
                Waypoints = new Transform[AWP.OncomingStartingPoints.Length + AWP.AllOncoming.Length];
                TempOncomingWaypointsPos = new Transform[AWP.AllOncoming.Length];

                WaypointsIndex = (int)Mathf.Repeat(WaypointsIndex, AWP.OncomingStartingPoints.Length + AWP.AllOncoming.Length);
                for (int i = 0; i < AWP.AllOncoming.Length; i++)
                {
                    TempOncomingWaypointsPos[i] = AWP.AllOncoming[i].GetComponent<Transform>();
                }
                AWP.OncomingStartingPoints.CopyTo(Waypoints, 0);
                TempOncomingWaypointsPos.CopyTo(Waypoints, AWP.OncomingStartingPoints.Length);
            }


            // Target speed is 1 while braking and 10 otherwise. With no trigger, TempSpeed keeps
            // its current value, which starts at 0.
            if (Braking != null)
            {
                if (Braking.IsBraking)
                {
                    TempSpeed = 1f;
                }
                else
                {
                    TempSpeed = 10f;
                }
            }

            // Eases at 50 units per second, so a drop from 10 to 1 takes 0.18 s.
            CarSpeed = Mathf.MoveTowards(CarSpeed, TempSpeed, Time.deltaTime * 50f);

           

            Vector3 MoveCar = transform.position;
            Quaternion RotateCar = transform.rotation;
            // Direction to the current target, taken before the index can change this frame; the
            // rotation below turns toward it.
            Vector3 Toward = Waypoints[WaypointsIndex].position - transform.position;

            if (AtStartingPos)
            {
                if (Vector3.Distance(transform.position, Waypoints[WaypointsIndex].position) > .2f)
                {
                    if (!OncomingTraffic)
                    {
                        // Once the index has wrapped to 0, the car is placed on waypoint 1 at once
                        // instead of driving to the starting point.
                        if (WaypointsIndex == 0)
                        {
                            MoveCar = Waypoints[1].position;
                            WaypointsIndex = 1;
                        }
                        else
                        {
                            MoveCar = Vector3.MoveTowards(transform.position, Waypoints[WaypointsIndex].position, Time.deltaTime * CarSpeed);
                        }
                    }
                    else
                    {
                        // Oncoming mirror: at index 0 the car is placed on the last waypoint and
                        // keeps going backward from there.
                        if (WaypointsIndex < 1)
                        {
                            MoveCar = Waypoints[Waypoints.Length-1].position;
                            WaypointsIndex = Waypoints.Length-1;
                        }
                        else
                        {
                            MoveCar = Vector3.MoveTowards(transform.position, Waypoints[WaypointsIndex].position, Time.deltaTime * CarSpeed);
                        }                       
                    }
 
                }
                else if (Vector3.Distance(transform.position, Waypoints[WaypointsIndex].position) < .2f)
                {
                    if (!OncomingTraffic)
                    {
                        WaypointsIndex++;
                    }
                    else
                    {
                        WaypointsIndex--;
                    }
                }

                RotateCar = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(Toward, Vector3.up), (Time.deltaTime * 5f));

                transform.position = MoveCar;
                transform.rotation = RotateCar;
            }
            else
            {
                if (!OncomingTraffic)
                {
                    // Checks one waypoint per frame, stepping the index until a waypoint lies
                    // within 10 units; the next frame's wrap keeps the index valid. It then snaps
                    // onto that waypoint and starts following.
                    if (Vector3.Distance(transform.position, Waypoints[WaypointsIndex].position) < 10)
                    {
                        transform.position = Waypoints[WaypointsIndex].position;
                        AtStartingPos = true;
                    }
                    else
                    {
                        WaypointsIndex++;
                    }
                }
                else
                {
                    if (Vector3.Distance(transform.position, Waypoints[WaypointsIndex].position) < 10)
                    {
                        transform.position = Waypoints[WaypointsIndex].position;
                        AtStartingPos = true;
                    }
                    else
                    {
                        WaypointsIndex--;
                    }
                }
                  
             }
        }
        else
        {
            WaypointsIndex = (int)Mathf.Repeat(WaypointsIndex, Waypoints.Length);
            Vector3 MoveCar = transform.localPosition;
            Quaternion RotateCar = transform.localRotation;

            if (transform.localPosition != Waypoints[WaypointsIndex].localPosition)
            {
                MoveCar = Vector3.MoveTowards(transform.localPosition, Waypoints[WaypointsIndex].localPosition, Time.deltaTime * CarSpeed);
                RotateCar = Quaternion.Lerp(transform.localRotation, Waypoints[WaypointsIndex].localRotation, Time.deltaTime * 10f);
            }
            else if (transform.position == Waypoints[WaypointsIndex].position)
            {
                WaypointsIndex++;
            }


            // Past the last waypoint the car takes waypoint 0's local pose this frame, and the
            // wrap at the top resets the index next frame.
            if (WaypointsIndex == Waypoints.Length)
            {
                MoveCar = Waypoints[0].localPosition;
                RotateCar = Waypoints[0].localRotation;
            }

            transform.localPosition = MoveCar;
            transform.localRotation = RotateCar;
        }

    }

}

/*
 * Until the PreCalculate status reports GeneratedSeed, re-collects every WayPointID and
 * OncomingWPID in the scene each frame and stores them in reversed order. After that the lists
 * stay fixed. CarMove places these after the starting points in its routes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;

public class AllWayPoints : ModBehaviour
{
    public Transform[] StartingPoints;
    public Transform[] OncomingStartingPoints;
    public WayPointID[] AllCarWaypoints;
    public OncomingWPID[] AllOncoming;
    public PreCalculate GenerationStatus;

    void Update()
    {
        if (!GenerationStatus.GeneratedSeed)
        {
            AllCarWaypoints = FindObjectsOfType(typeof(WayPointID)) as WayPointID[];
            Array.Reverse(AllCarWaypoints);
            AllOncoming = FindObjectsOfType(typeof(OncomingWPID)) as OncomingWPID[];

            Array.Reverse(AllOncoming);
        }
    }
}

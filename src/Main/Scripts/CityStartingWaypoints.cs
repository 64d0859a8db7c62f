/*
 * Every frame, overwrites the entries of StartingPoints and OncomingStartingPoints in the
 * AllWayPoints on the "Precalculate" object with this component's own points.
 */
using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;

public class CityStartingWaypoints : ModBehaviour
{

    AllWayPoints AWP;

    public Transform[] StartlinePoints;
    public Transform[] OncomingStartlinePoints;

    void Start()
    {

    }

    void Update()
    {

        AWP = GameObject.Find("Precalculate").GetComponent<AllWayPoints>();
        // The AllWayPoints arrays set how many are copied, so the local arrays need at least as
        // many entries.
        for (int i=0; i < AWP.StartingPoints.Length; i++)
        {
            AWP.StartingPoints[i] = StartlinePoints[i];
        }
        for (int i = 0; i < AWP.OncomingStartingPoints.Length; i++)
        {
            AWP.OncomingStartingPoints[i] = OncomingStartlinePoints[i];
        }


    }
}

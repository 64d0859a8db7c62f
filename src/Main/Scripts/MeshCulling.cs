/*
 * Enables mesh renderers within 250 units of the main camera and disables farther ones, leaving
 * those under a "Player_Human" root alone.
 */
using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;


public class MeshCulling : ModBehaviour
{

    public MeshRenderer[] MeshR;

    void Start()
    {
        // The list is gathered once, so renderers created later are never toggled.
        MeshR = FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
    }

    void Update()
    {
        foreach (MeshRenderer mr in MeshR)
        {
            if(Vector3.Distance(mr.transform.position, Camera.main.transform.position) < 250 && mr.transform.root.name != "Player_Human")
            {
                mr.enabled = true;
            }
            else if(Vector3.Distance(mr.transform.position, Camera.main.transform.position) > 250 && mr.transform.root.name != "Player_Human")
            {
                mr.enabled = false;
            }
        }
    }

}

/*
 * Empty marker component that adds no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;

public class CarID : ModBehaviour
{

}

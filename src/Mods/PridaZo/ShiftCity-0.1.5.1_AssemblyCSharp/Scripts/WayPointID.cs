using UnityEngine;

/// <summary>
/// This class is a remnant of what will be 'Battle Hackerz' it does nothing
/// at the moment.
/// </summary>

public class WayPointID : ModTool.Interface.ModBehaviour {
}

using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;

public class ObjectID : ModBehaviour
{

    /// <summary>
    /// PreCalculate joins GOIDs with spaces into the seed, so a GOID containing a space would split
    /// into extra tokens.
    /// </summary>
    public string GOID;

    
}

// Stands in for ModTool (ModTool.Interface), the mod loader that runs the mod's scripts inside Unity.
namespace ModTool.Interface;

public class ModBehaviour : UnityEngine.MonoBehaviour
{
}

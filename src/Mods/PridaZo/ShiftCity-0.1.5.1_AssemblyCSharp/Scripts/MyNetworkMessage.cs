using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// This class is for creating the message structre.
/// This message contains a string message, a seed, then the
/// server is going to contain recent seeds
/// </summary>

public class MyNetworkMessage : MessageBase
{
    public string message;
    public string SCSeed;
    public string RecentSeeds;

    /// <summary>
    /// Strings are read back by position, so this write order must match Deserialize field for
    /// field on both ends.
    /// </summary>
    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(message);
        writer.Write(SCSeed);
        writer.Write(RecentSeeds);
    }

    public override void Deserialize(NetworkReader reader)
    {
        message = reader.ReadString();
        SCSeed = reader.ReadString();
        RecentSeeds = reader.ReadString();
    }
}

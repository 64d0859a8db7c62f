// Stands in for Unity's networking (UnityEngine.Networking), which can't be had here: a client over TCP
// whose messages are their type, their length and what NetworkWriter wrote, handled on the frame loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking;

public enum QosType { ReliableFragmented, UnreliableFragmented }

public class ConnectionConfig
{
    byte channels;

    public byte AddChannel(QosType value) => channels++;
}

public class MsgType
{
    public const short Connect = 32, Disconnect = 33;
}

public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

public class NetworkMessage
{
    internal NetworkReader reader;

    public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
    {
        TMsg message = new TMsg();
        message.Deserialize(reader);
        return message;
    }
}

public abstract class MessageBase
{
    public abstract void Serialize(NetworkWriter writer);

    public abstract void Deserialize(NetworkReader reader);
}

public class NetworkWriter
{
    MemoryStream written = new MemoryStream();
    BinaryWriter writer;

    public NetworkWriter()
    {
        writer = new BinaryWriter(written);
    }

    public void Write(string value) => writer.Write(value ?? "");

    internal byte[] ToArray() => written.ToArray();
}

public class NetworkReader
{
    BinaryReader reader;

    public NetworkReader(byte[] buffer)
    {
        reader = new BinaryReader(new MemoryStream(buffer));
    }

    public string ReadString() => reader.ReadString();
}

public class NetworkClient
{
    Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
    BinaryWriter link;

    /// <summary>
    /// Ignores both arguments in this stub, so added channels and the connection limit have no
    /// effect, whereas Unity's NetworkClient.Configure applies them.
    /// </summary>
    public void Configure(ConnectionConfig config, int maxConnections)
    {
    }

    public void RegisterHandler(short msgType, NetworkMessageDelegate handler) => handlers[msgType] = handler;

    public void Connect(string serverIp, int serverPort)
    {
        ConcurrentQueue<Action> frameLoop = Scene.network;
        new Thread(() =>
        {
            try
            {
                NetworkStream stream = new TcpClient(serverIp, serverPort).GetStream();
                link = new BinaryWriter(stream);
                Receive(frameLoop, MsgType.Connect, new byte[0]);
                BinaryReader reader = new BinaryReader(stream);
                while (true)
                {
                    short msgType = reader.ReadInt16();
                    Receive(frameLoop, msgType, reader.ReadBytes(reader.ReadInt32()));
                }
            }
            catch (Exception)
            {
                Receive(frameLoop, MsgType.Disconnect, new byte[0]);
            }
        }) { IsBackground = true }.Start();
    }

    void Receive(ConcurrentQueue<Action> frameLoop, short msgType, byte[] payload)
    {
        frameLoop.Enqueue(() =>
        {
            if (handlers.TryGetValue(msgType, out NetworkMessageDelegate handler))
            {
                handler(new NetworkMessage { reader = new NetworkReader(payload) });
            }
        });
    }

    public bool Send(short msgType, MessageBase msg)
    {
        if (link == null)
        {
            return false;
        }
        NetworkWriter writer = new NetworkWriter();
        msg.Serialize(writer);
        byte[] payload = writer.ToArray();
        lock (link)
        {
            link.Write(msgType);
            link.Write(payload.Length);
            link.Write(payload);
        }
        return true;
    }
}

// Stands in for ShiftCity's seed server, which can't be had here: it listens on 127.0.0.1, prints the
// fields of each MyNetworkMessage it gets and sends that message back to its sender.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine.Networking;

public static class SeedServer
{
    public static void Main(string[] args)
    {
        Listen(args.Length > 0 ? int.Parse(args[0]) : 7777);
        Thread.Sleep(Timeout.Infinite);
    }

    public static TcpListener Listen(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Seed server listening on 127.0.0.1:" + port);
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Serve(TcpClient client)
    {
        BinaryReader reader = new BinaryReader(client.GetStream());
        BinaryWriter writer = new BinaryWriter(client.GetStream());
        try
        {
            while (true)
            {
                short msgType = reader.ReadInt16();
                byte[] payload = reader.ReadBytes(reader.ReadInt32());
                MyNetworkMessage message = new MyNetworkMessage();
                message.Deserialize(new NetworkReader(payload));
                Console.WriteLine("message: " + message.message + ", SCSeed: " + message.SCSeed + ", RecentSeeds: " + message.RecentSeeds);
                writer.Write(msgType);
                writer.Write(payload.Length);
                writer.Write(payload);
            }
        }
        catch (IOException)
        {
        }
    }
}

/*
 * These tests check the client against the seed server stub on port 7777: the greeting, the seed
 * it sends once a track is done, and the log line it writes when nothing listens.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Xunit;

public class ClientTests : SceneTest
{
    static StringWriter CaptureLog()
    {
        StringWriter log = new StringWriter();
        // The server logs from its own threads, so Console output goes into a synchronized writer
        // that the test thread can poll.
        Console.SetOut(TextWriter.Synchronized(log));
        return log;
    }

    [Fact]
    public void ClientGreetsTheSeedServerAndSendsTheFinishedTrackSeed()
    {
        StringWriter log = CaptureLog();
        TcpListener server = SeedServer.Listen(7777);
        try
        {
            FramesUntil(() => log.ToString().Contains("Message received: Hello server!"));
            Assert.Contains("message: Hello server!", log.ToString());
            FramesUntil(() => Generation.GeneratedSeed);
            Find<Client>("NetworkManager").SendSeed();
            // The trailing comma stops a seed that is only a prefix of the logged one from
            // matching.
            FramesUntil(() => log.ToString().Contains("SCSeed: " + Generation.Seed + ","));
        }
        finally
        {
            // Stopping the listener frees port 7777, so later tests such as the offline one find
            // nothing listening there.
            server.Stop();
        }
    }

    [Fact]
    public void ClientLogsServerIsOfflineWithNoServerListening()
    {
        StringWriter log = CaptureLog();
        FramesUntil(() => log.ToString().Contains("Server is offline"));
    }
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// This class is attached to the Network Manager, it manages the client connection to the server
/// and handles sending and receiving the client side seed.
/// </summary>
public class Client : ModTool.Interface.ModBehaviour {

    NetworkClient client;
    public string OutgoingSeed; //The seed sent from the client

    int port = 7777;
    public string ip = "203.0.113.10";
    /// <summary>
    /// Sending and receiving both use this one id, so every payload on it must be a
    /// MyNetworkMessage.
    /// </summary>
    short messageID = 1000;

    void Start() {
        CreateClient();
    }

    void CreateClient() {
        ConnectionConfig config = new ConnectionConfig();
        // Channel order sets the indexes: 0 is reliable fragmented and 1 is unreliable fragmented.
        config.AddChannel(QosType.ReliableFragmented);
        config.AddChannel(QosType.UnreliableFragmented);

        client = new NetworkClient();
        client.Configure(config, 1);

        // Handlers are registered before Connect so the Connect and Disconnect callbacks have a
        // target when they fire.
        RegisterHandlers();
        client.Connect(ip, port);
    }

    void RegisterHandlers() {
        client.RegisterHandler(messageID, OnMessageReceived);
        //These two clientside handlers are in place of entity sync
        client.RegisterHandler(MsgType.Connect, OnConnected);
        client.RegisterHandler(MsgType.Disconnect, OnDisconnected);
    }

    void OnConnected(NetworkMessage message) {
        MyNetworkMessage newMessage = new MyNetworkMessage();
        newMessage.message = "Hello server!";
        client.Send(messageID, newMessage);
    }

    public void SendSeed() {
        MyNetworkMessage seedMessage = new MyNetworkMessage();
        // Only the seed is filled in; the message and RecentSeeds fields are left unset.
        seedMessage.SCSeed = OutgoingSeed;   
        client.Send(messageID, seedMessage);
    }

    void OnDisconnected(NetworkMessage message) {
        Debug.Log("Server is offline");
    }

    void OnMessageReceived(NetworkMessage netMessage) {
        MyNetworkMessage message = netMessage.ReadMessage<MyNetworkMessage>();
        Debug.Log("Message received: " + message.message);
    }
}

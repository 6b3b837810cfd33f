/*
 * Keeps a registry of sockets, added and removed through static calls that ignore duplicates and
 * do nothing before an instance exists. It fills randomly chosen unfilled sockets with cables of
 * requested channels and can clear every filled one.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocketController : MonoBehaviour
{
    public static SocketController instance;
    public List<Socket> availableSockets = new List<Socket>();

    public void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }
    public static void AddSocket(Socket socketToAdd)
    {
        if(instance == null)return;
        if (!instance.availableSockets.Contains(socketToAdd))
        {
            instance.availableSockets.Add(socketToAdd);
        }
    }
    public static void RemoveSocket(Socket socketToRemove)
    {
        if(instance == null) return;
        if (instance.availableSockets.Contains(socketToRemove))
        {
            instance.availableSockets.Remove(socketToRemove);
        }
    }
    public void FillRandomAvailSocketWithCableOfChannel(SocketChannelSettings channel, CableSettings cableSettings)
    {
        // Draws with replacement until an unfilled socket turns up, so the list needs at least one
        // unfilled socket.
        Socket randomAvailableSocket = availableSockets[Random.Range(0, availableSockets.Count)];
        while (randomAvailableSocket.socketFilled)
        {
            randomAvailableSocket = availableSockets[Random.Range(0, availableSockets.Count)];
        }
        randomAvailableSocket.FillSocketWithCable(channel, cableSettings);
    }
    /// <summary>
    /// Each entry maps a channel to how many sockets it gets: {A: 2, B: 1} fills three random
    /// sockets, all with the default cable.
    /// </summary>
    public void FillSocketsFromAvailable(Dictionary<SocketChannelSettings, int> availableChannels)
    {
        foreach(SocketChannelSettings availableChannel in availableChannels.Keys)
        {
            for(int i = 0; i < availableChannels[availableChannel]; i++)
            {
                FillRandomAvailSocketWithCableOfChannel(availableChannel, HayWiresSettings.cableManager.defaultCable);
            }
        }
    }
    public void ClearAllSockets()
    {
         for (int i = 0; i < availableSockets.Count; i++)
        {
            Socket socket = availableSockets[i];
            // Only filled sockets are cleared; empty ones are left untouched.
            if(socket.socketFilled)
            {
                socket.ClearSocket();
            }
        }   
    }
}

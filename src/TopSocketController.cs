/*
 * Tracks top sockets in a registry and routes incoming calls to them: a call goes to a random
 * socket whose state is not past callRejected, holds the channel there for the call's length, then
 * clears it. Clearing resets every socket and cancels all pending call timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TopSocketController : MonoBehaviour
{
    public static TopSocketController instance;
    public List<TopSocket> topSockets = new List<TopSocket>();
    private void Awake()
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
    public static void addSocket(TopSocket socketToAdd)
    {
        if(instance == null) return;
        if(!instance.topSockets.Contains(socketToAdd))
        {
            instance.topSockets.Add(socketToAdd);
        }
    }
    public static void removeSocket(TopSocket socketToRemove)
    {
        if(instance == null)
        {
            return;
        }
        if(instance.topSockets.Contains(socketToRemove))
        {
            instance.topSockets.Remove(socketToRemove);
        }
    }
    public void setCallReceived(SocketChannelSettings channelToReceiveCall, float lengthOfCall)
    {
        TopSocket randomAvailableSocket = topSockets[Random.Range(0, topSockets.Count)];
        // Relies on enum order: any state declared after callRejected counts as busy, so at least
        // one socket must be at or before it.
        while (randomAvailableSocket.currentState > TopSocket.TopSocketState.callRejected)
        {
            randomAvailableSocket = topSockets[Random.Range(0, topSockets.Count)];
        }
        StartCoroutine(RunCallReceivedRoutine(randomAvailableSocket, channelToReceiveCall, lengthOfCall));
    }

    private IEnumerator RunCallReceivedRoutine(TopSocket socketToReceiveCall, SocketChannelSettings channelToReceive, float lengthOfCall)
    {
        socketToReceiveCall.setChannel(channelToReceive);
        float timeCallReceived = Time.time;
        // Uses scaled time, so the call's remaining length does not count down while the game is
        // paused.
        while(Time.time - timeCallReceived < lengthOfCall)
        {
            yield return null;
        }
        socketToReceiveCall.setChannel(null);
    }
    public void ClearAllSockets()
    {
        for (int i = 0; i < topSockets.Count; i++)
        {
            TopSocket topSocket = topSockets[i];
            topSocket.clearSocket();
        }
        // Stopping the coroutines keeps an older call's timer from later setting a null channel on
        // a socket.
        StopAllCoroutines();
    }
}

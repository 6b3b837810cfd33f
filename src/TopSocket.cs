/*
 * Tracks one upper socket through idle, ringing, connected and rejected states. setChannel starts
 * a ring with the channel's light and sound, or ends the call when given null.
 * setConnectedCableSphere judges a plugged cable by its channel, but only while the socket is
 * ringing. Each judged outcome goes to IncomingConnectionController.setScoreType: callComplete
 * with a random conversation, or callFailed with a spark sound. clearSocket releases any cable and
 * resets both lights, and registration with TopSocketController follows the object's life.
 */
using UnityEngine;

/// <summary>
/// An upper socket that rings with a call of one channel and judges the cable plugged into it.
/// </summary>
public class TopSocket : MonoBehaviour
{
    // TopSocketController treats the states at or below callRejected as free to ring.
    public enum TopSocketState
    {
        idle,
        callRejected,
        callReceived,
        callConnected
    }

    [ReadOnly]
    public TopSocketState currentState = TopSocketState.idle;
    [ReadOnly]
    public SocketChannelSettings currentChannel;
    public CableGrabSphere connectedCableSphere = null;
    public MeshRenderer lightRenderer;
    public MeshRenderer validationRenderer;

    void Start()
    {
        TopSocketController.addSocket(this);
    }

    void OnDestroy()
    {
        TopSocketController.removeSocket(this);
    }

    /// <summary>
    /// A channel starts a ring; null ends the call, and one still ringing has failed.
    /// </summary>
    public void setChannel(SocketChannelSettings channel)
    {
        if (channel != null)
        {
            currentChannel = channel;
            currentState = TopSocketState.callReceived;
            lightRenderer.material = channel.channelSocketMaterial;
            AudioManager.instance.PlayCall();
            return;
        }

        // Ending a call that was never answered counts as a failure and leaves the state
        // callRejected; a connected or rejected call returns to idle.
        if (currentState == TopSocketState.callReceived)
        {
            failCall();
        }
        else
        {
            currentState = TopSocketState.idle;
        }
        currentChannel = null;
        lightRenderer.material = HayWiresSettings.socketSettings.lightOffMaterial;
    }

    public void setConnectedCableSphere(CableGrabSphere sphere)
    {
        connectedCableSphere = sphere;
        // A cable plugged in while the socket is not ringing is remembered but not judged.
        if (currentState != TopSocketState.callReceived)
        {
            return;
        }

        // Channels are compared by reference, so the cable's channel must be the very same
        // settings object.
        if (sphere.parentCable.channel == currentChannel)
        {
            currentState = TopSocketState.callConnected;
            validationRenderer.material = HayWiresSettings.socketSettings.validationTrueMaterial;
            IncomingConnectionController.instance.setScoreType(ScoreType.callComplete);
            AudioManager.instance.playRandomConvo();
        }
        else
        {
            failCall();
        }
    }

    void failCall()
    {
        currentState = TopSocketState.callRejected;
        validationRenderer.material = HayWiresSettings.socketSettings.validationFalseMaterial;
        IncomingConnectionController.instance.setScoreType(ScoreType.callFailed);
        AudioManager.instance.Play("light_failed_spark");
    }

    public void clearSocket()
    {
        if (connectedCableSphere != null)
        {
            connectedCableSphere.releaseTopSocket();
        }
        currentChannel = null;
        currentState = TopSocketState.idle;
        lightRenderer.material = HayWiresSettings.socketSettings.lightOffMaterial;
        validationRenderer.material = HayWiresSettings.socketSettings.validationOffMaterial;
    }
}

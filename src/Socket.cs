/*
 * Holds one generated cable for a lower socket. FillSocketWithCable creates the cable at the
 * socket's position and lights the socket in the channel's colour; ClearSocket destroys that cable
 * and turns the light off. Registration with SocketController follows the object's life: it is
 * added in Start and removed in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// A lower socket that holds one cable. It registers in Start, after SocketController's Awake.
/// </summary>
public class Socket : MonoBehaviour
{
    [ReadOnly]
    public bool socketFilled = false;
    [ReadOnly]
    public Cable cable;
    public MeshRenderer socketRenderer;

    void Start()
    {
        SocketController.AddSocket(this);
    }

    void OnDestroy()
    {
        SocketController.RemoveSocket(this);
    }

    public void FillSocketWithCable(SocketChannelSettings channel, CableSettings cableSettings)
    {
        cable = CableGenerator.CreateCableWithSettingsAtPos(channel, cableSettings, transform.position);
        socketFilled = true;
        socketRenderer.material = channel.channelSocketMaterial;
    }

    public void ClearSocket()
    {
        Destroy(cable.gameObject);
        cable = null;
        socketFilled = false;
        socketRenderer.material = HayWiresSettings.socketSettings.lightOffMaterial;
    }
}

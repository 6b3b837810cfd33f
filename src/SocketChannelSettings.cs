/*
 * Asset pairing a channel's GUID string with its socket and cable materials.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Haywires/SocketChannelSettings")]
public class SocketChannelSettings : ScriptableObject
{
    public string GUID;
    public Material channelSocketMaterial;
    public Material channelCableMaterial;
        
}

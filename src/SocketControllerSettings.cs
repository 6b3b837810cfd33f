/*
 * Asset holding the socket light and validation materials for the off, true and false states, plus
 * the channels that can be used.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Haywires/SocketsSettings")]
public class SocketControllerSettings : ScriptableObject
{
    public Material lightOffMaterial;
    public Material validationOffMaterial;
    public Material validationTrueMaterial;
    public Material validationFalseMaterial;

    public SocketChannelSettings[] availableChannels;
    
}

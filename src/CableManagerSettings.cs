/*
 * Editor-created asset that holds one default CableSettings reference.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Haywires/CableManagerSettings")]
public class CableManagerSettings : ScriptableObject
{
    public CableSettings defaultCable;
}

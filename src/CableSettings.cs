/*
 * Editor-created asset for one cable type: section material and prefab, section count and height,
 * and the radius of the grab sphere at its end.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Haywires/CableSettings")]
public class CableSettings : ScriptableObject
{
    [Header("Cable Settings")]
    public string cableName;

    public Material sectionMaterial;
    public GameObject sectionPrefab;

    [Header("Cable Length Settings")]
    public int numberOfSections;
    public float heightOfSection;

    [Header("End GrabSphere")]
    public float grabSphereRadius;
    
}

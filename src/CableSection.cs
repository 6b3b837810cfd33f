/*
 * Per-section data a cable keeps: its joint, rigidbody, renderer and terminal flag.
 */
using UnityEngine;

public class CableSection : MonoBehaviour
{
    public bool isTerminal = false;
    public ConfigurableJoint joint = null;
    public Rigidbody sectionBody = null;
    public MeshRenderer meshRenderer = null;
}

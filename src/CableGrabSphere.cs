/*
 * Lets the loose end of a cable be grabbed, dragged and plugged into a socket. Grabbing makes the
 * parent cable's terminal section kinematic so MoveToPosition can drive it, and releasing first
 * drops any socket link before handing the section back to physics. Joining records the link on
 * both the sphere and the socket and snaps the terminal section to the socket.
 */
using UnityEngine;

public class CableGrabSphere : MonoBehaviour
{
    public Cable parentCable;
    public SphereCollider grabSphere;
    public float sphereRadius;
    public TopSocket topSocketPluggedInto = null;
    /// <summary>
    /// As a trigger, the collider reports overlaps without pushing the cable around.
    /// </summary>
    public void generateColliderWithRadius(float radius) {
        grabSphere = this.gameObject.AddComponent<SphereCollider>();
        grabSphere.isTrigger = true;
        grabSphere.radius = radius;
    }

    public void SetGrabbed(bool grabbed)
    {   
        if(grabbed) {
            parentCable.terminalSection.sectionBody.isKinematic = true;
        } else {
            releaseTopSocket();
            parentCable.terminalSection.sectionBody.isKinematic = false;
        }
            
    }   

    public void MoveToPosition(Vector3 posToMoveTo) {
        Debug.DrawRay(transform.position, posToMoveTo - transform.position, Color.green);
        parentCable.terminalSection.sectionBody.MovePosition(posToMoveTo);
    }

    public void joinToTopSocket(TopSocket topSocketToJoin) {
        topSocketPluggedInto = topSocketToJoin;
        topSocketPluggedInto.setConnectedCableSphere(this);
        parentCable.terminalSection.sectionBody.position = topSocketToJoin.transform.position;
    }

    /// <summary>
    /// Clears the link on both ends, and does nothing when not plugged in.
    /// </summary>
    public void releaseTopSocket() {
        if(topSocketPluggedInto != null) {
            topSocketPluggedInto.connectedCableSphere = null;
            topSocketPluggedInto = null;
        }
    }
}

/*
 * Builds a cable at runtime as a vertical chain of physics sections. Each copy of the section
 * prefab is jointed to the one below it, the bottom section is a kinematic anchor and the top
 * section becomes the grabbable terminal. A LineRenderer with one point per section draws the
 * cable, and a small random push on the terminal starts the chain moving.
 */
using System.Collections.Generic;
using UnityEngine;

public class CableGenerator : MonoBehaviour
{
    public static Cable CreateCableWithSettingsAtPos(SocketChannelSettings channel, CableSettings cableSettings, Vector3 defaultPos)
    {
        List<CableSection> createdSections = new List<CableSection>();

        GameObject createdCableObject = new GameObject();
        Cable cableObj =  createdCableObject.AddComponent<Cable>();
        cableObj.channel = channel;

        createdCableObject.transform.position = defaultPos;
        createdCableObject.name = "GeneratedCable_" + cableSettings.cableName;

        // Shifts the chain up by half a section so the first section's centre sits that far above
        // defaultPos. With heightOfSection 0.5, sections are centred at +0.25, +0.75, +1.25 and so
        // on.
        defaultPos += new Vector3(0, cableSettings.heightOfSection/2, 0);

        LineRenderer lr = cableObj.gameObject.AddComponent<LineRenderer>();
        cableObj.lineRenderer = lr;
        lr.startWidth = 0.3f;
        lr.endWidth = 0.3f;
        lr.positionCount = cableSettings.numberOfSections;
        lr.material = channel.channelCableMaterial;


        for (int i = 0; i < cableSettings.numberOfSections; i++)
        {
            GameObject sectionPrefab = cableSettings.sectionPrefab;

            if (sectionPrefab != null)
            {
                // The prefab is deactivated briefly so each copy is created inactive and is fully
                // set up before it is enabled at the end of the iteration.
                sectionPrefab.SetActive(false);
                GameObject sectionInstance = GameObject.Instantiate(sectionPrefab);
                sectionPrefab.SetActive(true);

                sectionInstance.transform.SetParent(createdCableObject.transform);

                CableSection section = sectionInstance.GetComponent<CableSection>();
                createdSections.Add(section);

                // Section meshes are hidden, and the cable is drawn by the LineRenderer with one
                // point per section.
                section.meshRenderer.enabled = false;
                
                sectionInstance.transform.position = defaultPos + new Vector3(0, i * cableSettings.heightOfSection, 0);
                
                if (i > 0)
                {
                    // Each section hangs from the previous section's body. The first section has
                    // no predecessor and is made kinematic to anchor the chain.
                    section.joint.connectedBody = createdSections[i-1].sectionBody;                    
                }
                else
                {
                    section.sectionBody.isKinematic = true;
                }

                if (i == cableSettings.numberOfSections-1)
                {
                    section.isTerminal = true;
                    cableObj.terminalSection = section;

                    CableGrabSphere newGrabSphere = section.gameObject.AddComponent<CableGrabSphere>();
                    newGrabSphere.generateColliderWithRadius(cableSettings.grabSphereRadius);

                    section.gameObject.layer = LayerMask.NameToLayer("CableGrabSphere");

                    newGrabSphere.parentCable = cableObj;
                }
                
                // Gravity is switched off on even-indexed sections, so only every other section is
                // pulled down.
                if(i % 2 == 0)
                {
                    section.sectionBody.useGravity = false;
                }

                cableObj.cableSections = createdSections;
                section.gameObject.SetActive(true);
            }
        }

        cableObj.isActive = true;
        cableObj.UpdateLineRendererPositions();

        cableObj.terminalSection.sectionBody.AddForce(new Vector3(Random.Range(0, 0.1f), Random.Range(0, 0.1f), Random.Range(0, 0.1f)));

        return cableObj;
    }
}

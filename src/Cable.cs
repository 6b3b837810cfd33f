/*
 * Draws a cable as one line through its sections' positions, refreshing in LateUpdate so the line
 * follows sections after physics has moved them; nothing is drawn while isActive is false.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cable : MonoBehaviour
{
    [ReadOnly]
    public SocketChannelSettings channel;
    [ReadOnly]
    public List<CableSection> cableSections;
    [ReadOnly]
    public CableSection terminalSection;
    [ReadOnly]
    public LineRenderer lineRenderer;
    public bool isActive = false;

    void LateUpdate() {
        UpdateLineRendererPositions();
    }

    public void UpdateLineRendererPositions()
    {
        if(isActive) {
            // Point i follows section i, so the line renderer needs at least as many positions as
            // there are sections.
            for(int i = 0; i < cableSections.Count; i++) {
                lineRenderer.SetPosition(i, cableSections[i].transform.position);
            }
        }
    }

    
}

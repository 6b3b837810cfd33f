/*
 * Turns mouse input into cable, socket and diary interactions through a three-state machine. Every
 * frame, DoRaycast casts a ray from the cursor and acts according to currentState. In the
 * hand-free state, a left release picks up a cable end or opens the diary. With a cable in hand,
 * the end follows the cursor and a left release on a free top socket plugs it in. In the menu, a
 * click outside the UI or a right release closes the diary. State changes go through
 * setCurrentState, which drops the held cable reference on entering menu or handFree.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CursorBehaviour : MonoBehaviour
{
    [ReadOnly]
    public GameState currentState;

    [HideInInspector]
    public CableGrabSphere currentlyGrabbedCableSphere;

    public static CursorBehaviour instance;

    EventSystem mainEventSystem;

    public LayerMask cableInHandLayerMask;
    public LayerMask cableInHandClickLayerMask;
    public LayerMask handFreeLayerMask;

    public LayerMask menuLayerMask;

    Camera mainCam;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            // A duplicate removes only this component, not its GameObject.
            Destroy(this);
        }
        
        mainCam = Camera.main;
    }

    // Start is called before the first frame update
    void Start()
    {
        mainEventSystem = EventSystem.current;
    }

    // Update is called once per frame
    void Update()
    {
        DoRaycast();

        
    }

    public void DoRaycast()
    {
        // Button-release flags are read once per frame so every branch below sees the same input.
        bool mouseUp = Input.GetMouseButtonUp(0);
        bool rightMouseUp = Input.GetMouseButtonUp(1);

        Ray ray = mainCam.ScreenPointToRay(Input.mousePosition);
        
        if (currentState == GameState.cableInHand)
        {
            RaycastHit hit;

            // Trigger colliders are ignored by every raycast here, so only solid colliders on the
            // given layers are hit.
            if(Physics.Raycast(ray, out hit, Mathf.Infinity, cableInHandLayerMask, QueryTriggerInteraction.Ignore))
            {
                if (currentlyGrabbedCableSphere != null)
                {
                    currentlyGrabbedCableSphere.MoveToPosition(hit.point);
                }
            }

            RaycastHit clickHit;

            // Clicks act on button release. A socket that already has a connectedCableSphere is
            // ignored, and the cable stays in hand.
            if(mouseUp && Physics.Raycast(ray, out clickHit, Mathf.Infinity, cableInHandClickLayerMask, QueryTriggerInteraction.Ignore))
            {
                if (currentlyGrabbedCableSphere != null)
                {
                    TopSocket topSocket = clickHit.collider.GetComponent<TopSocket>();
                    if(topSocket != null && topSocket.connectedCableSphere == null)
                    {
                        currentlyGrabbedCableSphere.joinToTopSocket(topSocket);

                        setCurrentState(GameState.handFree);
                    }
                }
            }

            // A right release drops the held cable and returns to the hand-free state wherever the
            // cursor is.
            if (rightMouseUp == true)
            {
                if (currentlyGrabbedCableSphere != null)
                {
                    currentlyGrabbedCableSphere.SetGrabbed(false);
                }
                setCurrentState(GameState.handFree);
            }
        }
        else if(currentState == GameState.handFree)
        {
            
            RaycastHit clickHit;
            if (mouseUp && Physics.Raycast(ray, out clickHit, Mathf.Infinity, handFreeLayerMask, QueryTriggerInteraction.Ignore))
            {
                if (currentlyGrabbedCableSphere == null)
                {
                    CableGrabSphere newGrabSphere = clickHit.collider.GetComponent<CableGrabSphere>();

                    if (newGrabSphere != null)
                    {
                        newGrabSphere.SetGrabbed(true);
                        currentlyGrabbedCableSphere = newGrabSphere;

                        setCurrentState(GameState.cableInHand);
                    }
                    else
                    {
                        Diary diary = clickHit.collider.GetComponent<Diary>();
                        if (diary != null && diary.isActive)
                        {
                            diary.setShowing(true);
                            setCurrentState(GameState.menu);
                        }
                    }
                }
                else
                {
                    Debug.LogWarning("Cable grabbed already, weird scenario detected");
                }
            }
        }
        else if (currentState == GameState.menu)
        {
            // IsPointerOverGameObject keeps clicks on the diary's own UI from closing it.
            if (!mainEventSystem.IsPointerOverGameObject() && mouseUp)
            {
                Diary.instance.setShowing(false);
                setCurrentState(GameState.handFree);
            }
            // A right release closes the diary only on a frame without a left release.
            if (!mouseUp && rightMouseUp)
            {
                Diary.instance.setShowing(false);
                setCurrentState(GameState.handFree);
            }
        }
    }
    public void setCurrentState(GameState nextState)
    {
        // Entering cableInHand keeps the sphere that was assigned just before the call.
        switch (nextState)
        {
            case GameState.menu:
                ClearSelection();
                break;
            case GameState.handFree:
                ClearSelection();
                break;
            case GameState.cableInHand:

                break;
        }
        currentState = nextState;
    }

    /// <summary>
    /// Only the reference is cleared; the sphere's own grabbed flag is not touched here.
    /// </summary>
    public void ClearSelection()
    {
        if (currentlyGrabbedCableSphere != null)
        {
            currentlyGrabbedCableSphere = null;
        }
    }
    public LayerMask maskForState(GameState state)
    {
        switch(state)
        {
            case GameState.menu:
                return menuLayerMask;
            case GameState.handFree:
                return handFreeLayerMask;
            case GameState.cableInHand:
                return cableInHandLayerMask;
        }

        // Fallback for any GameState value not listed above.
        return handFreeLayerMask;
    }

    [ContextMenu("Force State set to Menu")]
    public void forceSetMenu()
    {
        setCurrentState(GameState.menu);
    }

    [ContextMenu("Force State set to hand Free")]
    public void forceSetFree()
    {
        setCurrentState(GameState.handFree);
    }

}

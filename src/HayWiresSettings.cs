/*
 * Exposes the scene's cable and socket settings assets through static properties backed by the
 * latest instance set in Awake.
 */
using UnityEngine;

public class HayWiresSettings : MonoBehaviour
{
    public static HayWiresSettings instance;
    public CableManagerSettings cableManagerInstance;
    public SocketControllerSettings socketSettingsInstance;
    void Awake()
    {
        instance = this;
    }
    
    public static CableManagerSettings cableManager
    {
        get
        {
            // Unity's object truth test treats destroyed objects as missing, so either property
            // returns null until an instance with the field assigned exists.
            if(instance && instance.cableManagerInstance)
            {
                return instance.cableManagerInstance;
            }
            else
            {
                return null;
            }
        }
    }

    public static SocketControllerSettings socketSettings
    {
        get
        {
            if(instance && instance.socketSettingsInstance)
            {
                return instance.socketSettingsInstance;
            }
            else
            {
                return null;
            }
        }
    }
}

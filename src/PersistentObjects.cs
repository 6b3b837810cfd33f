/*
 * Publishes the first instance through a static field and keeps every instance alive across scene
 * loads; destroying the published one clears the field.
 */
using UnityEngine;

public class PersistentObjects : MonoBehaviour
{

    public static PersistentObjects instance;

    void Awake()
    {
        if(!instance) {
            instance = this;
        }   
        DontDestroyOnLoad(this);
    }

    void OnDestroy()
    {
       if(instance == this) {
            instance = null;
       }
    }
}

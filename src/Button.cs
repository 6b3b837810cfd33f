/*
 * Flips a public on/off flag, which starts off, each time OnClick runs.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    public bool isOn = false;

    void OnClick()
    {
        isOn = !isOn;
        if(isOn == true){}
    }
}

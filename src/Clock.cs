/*
 * Turns a needle transform through a full circle over a given duration as a visual countdown, with
 * one shared instance reachable statically. SetCountDown replaces any running countdown coroutine,
 * and Clear stops it and resets the needle to zero.
 */
using UnityEngine;
using System.Collections;

public class Clock : MonoBehaviour
{
    public static Clock instance;

    public Transform needle;
    IEnumerator countDownRoutine = null;
    /// <summary>
    /// Keeps the first instance; a later duplicate removes only this component, not its GameObject.
    /// </summary>
    void Awake()
    {
         if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }
    public void SetCountDown(float time)
    {
        if(!ReferenceEquals(countDownRoutine, null))
        {
            StopCoroutine(countDownRoutine);
            countDownRoutine = null;
        }
        countDownRoutine = runCountDown(time);
        StartCoroutine(countDownRoutine);
    }
    IEnumerator runCountDown(float totalTime)
    {
        float startTime = Time.time;
        float timeElapsed = Time.time - startTime;
        while(timeElapsed < totalTime)
        {
            // The angle is the elapsed fraction of a full turn: with totalTime 10 and 2.5 seconds
            // elapsed it is 90, and Time.time stops advancing while timeScale is 0.
            setNeedleRotation(360f*(timeElapsed/totalTime));
            timeElapsed = Time.time - startTime;
            yield return null;
        }
    }

    public void setNeedleRotation(float y)
    {
        needle.localRotation = Quaternion.Euler(0,-y,0);
    }
    public void Clear()
    {
        if(!ReferenceEquals(countDownRoutine, null))
        {
            StopCoroutine(countDownRoutine);
            countDownRoutine = null;
        }
        setNeedleRotation(0);
    }
}

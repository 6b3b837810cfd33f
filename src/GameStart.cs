/*
 * Loads the RoomProps scene additively and polls each frame until it finishes. It then waits
 * timeBeforeFadeIn seconds of unscaled time, so Time.timeScale does not affect the wait. Finally
 * it fades the screen in and starts the opening music and ambience.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStart : MonoBehaviour
{

    public float timeBeforeFadeIn;
    IEnumerator Start()
    {
        AsyncOperation propsLoader = SceneManager.LoadSceneAsync("RoomProps", LoadSceneMode.Additive);
        while (!propsLoader.isDone)
        {
            yield return 0;
        }

        StartCoroutine(waitABitBeforeFadingIn());
    }

    IEnumerator waitABitBeforeFadingIn()
    {
        float timeAtStart = Time.unscaledTime;
        while(Time.unscaledTime - timeAtStart < timeBeforeFadeIn)
        {
            yield return null;
        }

        FadeCanvas.instance.setFade(false);
        AudioManager.instance.Play("music_opening");
        AudioManager.instance.Play("ambience");

        yield break;
    }
}

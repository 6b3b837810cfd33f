/*
 * Drives the pause menu: showing it plays its animation, freezes game time and plays a sound, and
 * its buttons resume, restart through IncomingConnectionController or quit. It also toggles music
 * and sound-effect volume through exposed mixer parameters.
 */
using UnityEngine;
using UnityEngine.Audio;


public class Diary : MonoBehaviour
{
    public static Diary instance;
    public AudioMixer mainMixer;
    public Animator diaryAnim;

    bool sfxMuted = false;
    bool musicMuted = false;

    float timeOfLastAction = 0f;

    /// <summary>
    /// True once more than 0.3 unscaled seconds have passed since the last toggle; unscaled time is
    /// used because showing the menu sets timeScale to 0.
    /// </summary>
    public bool isActive{get{
        return Time.unscaledTime - timeOfLastAction > 0.3F;
    }}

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
    public void setShowing(bool showing)
    {
        // Acts only when the requested state differs from the animator's InMenu flag, so repeated
        // calls neither reset the timer nor replay sounds.
        if(diaryAnim != null && diaryAnim.GetBool("InMenu") != showing)
        {
            timeOfLastAction = Time.unscaledTime;
            diaryAnim.SetBool("InMenu",showing);
            Time.timeScale = showing?0:1;

            if(showing)
            {
                AudioManager.instance.Play("instructions_open");
            }
            else
            {
                AudioManager.instance.Play("instructions_close");
            }
        }
    }
    public void returnToGamePressed()
    {
        CursorBehaviour.instance.setCurrentState(GameState.handFree);
        setShowing(false);
    }
    public void restartGamePressed()
    {
        CursorBehaviour.instance.setCurrentState(GameState.handFree);
        setShowing(false);
        IncomingConnectionController.instance.currentlyRunningLevel = 0;
        IncomingConnectionController.instance.RunNextLevel();
    }
    public void quitGamePressed()
    {
        Application.Quit();
    }

    public void MusicMute()
    {
        musicMuted = !musicMuted;
        // -80 dB effectively silences the group and 0 dB restores unit gain.
        mainMixer.SetFloat("MusicVolume", musicMuted?-80:0);
    }
    public void SFXMute()
    {
        sfxMuted = !sfxMuted;
        mainMixer.SetFloat("SFXVolume", sfxMuted?-80:0);
    }
}

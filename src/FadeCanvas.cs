using UnityEngine;

/// <summary>
/// A full-screen fade with the win and fired screens on it. It starts faded; GameStart lifts it.
/// </summary>
public class FadeCanvas : MonoBehaviour
{
    public static FadeCanvas instance;

    public Animator fadeAnim;
    public GameObject winScreen;
    public GameObject firedScreen;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
            setFade(true);
        }
        else
        {
            Destroy(this);
        }
    }

    public void setFade(bool faded)
    {
        fadeAnim.SetBool("Faded", faded);
        // The screens sit on the fade, so lifting it hides them.
        if (!faded)
        {
            winScreen.SetActive(false);
            firedScreen.SetActive(false);
        }
    }

    public void showWIN()
    {
        winScreen.SetActive(true);
    }

    public void showFired()
    {
        firedScreen.SetActive(true);
    }
}

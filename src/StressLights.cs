using UnityEngine;

/// <summary>
/// A row of lights showing stress against totalPossibleStress; reaching it loses the game.
/// </summary>
public class StressLights : MonoBehaviour
{
    public static StressLights instance;

    public MeshRenderer[] lights;
    public Material lightOnMaterial;
    public Material lightOffMaterial;
    [ReadOnly]
    public float totalPossibleStress;
    [ReadOnly]
    public float currentStress;

    bool lostGame = false;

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

    public void addStress(float amount)
    {
        currentStress = Mathf.Max(0, currentStress + amount);
        showStress();

        // LostGame runs once; Clear arms it again.
        if (!lostGame && currentStress >= totalPossibleStress)
        {
            lostGame = true;
            IncomingConnectionController.instance.LostGame();
        }
    }

    public void Clear()
    {
        currentStress = 0;
        lostGame = false;
        showStress();
    }

    void showStress()
    {
        // With a cap of 5 and five lights, each point of stress lights one more.
        int lightsOn = totalPossibleStress > 0 ? Mathf.FloorToInt(lights.Length * currentStress / totalPossibleStress) : 0;
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].material = i < lightsOn ? lightOnMaterial : lightOffMaterial;
        }
    }
}

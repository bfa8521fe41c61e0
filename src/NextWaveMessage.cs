using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The endless map's "next wave" message: its text names the wave, and its animator shows it.
/// </summary>
public class NextWaveMessage : MonoBehaviour
{
    static NextWaveMessage instance;

    void Awake()
    {
        instance = this;
    }

    public static void SayNextWave()
    {
        instance.GetComponent<Text>().text = "WAVE " + InfinitySpawnerController.currentWave;
        instance.GetComponent<Animator>().SetTrigger("Show");
    }
}

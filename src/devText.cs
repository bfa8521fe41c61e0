/*
 * Shows a debug status readout. Once per second while Map.lvlActive holds, it rewrites its Text
 * with the enemy count, total deaths, bodies on the scene, queued enemies, and the player's level
 * and experience. The header line changes depending on Map.isFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class devText : MonoBehaviour {
    public static devText Instance;


    /// <summary>
    /// Assigned in Start, which on first enable runs after OnEnable has started the coroutine. The
    /// one-second wait before the first write gives Start time to set it.
    /// </summary>
    private static Text thisText;

    [SerializeField]
    PullOfDeath deth;
    int exp;

    private void Awake() {
        Instance = this;
    }

    private void Start() {
        thisText = GetComponent<Text>();
    }

    void OnEnable() {
        StartCoroutine(ShowMessage());
    }

    private IEnumerator ShowMessage() {
        // The condition is checked only after each text update, before the next wait. Once it is
        // false the coroutine ends, and it starts again only on a later OnEnable.
        while (Map.lvlActive) {
            yield return new WaitForSeconds(1f);
            if (!Map.isFinished) {
                thisText.text = " Не пройдено  \nВрaгов " + 
                        Battleground.Child + 
                        "\nУбито " +
                        PullOfDeath.DeathForAllTime + "\nТвупов на сцене " + PullOfDeath.bodys
                        + "\nВ очереди " +
                        NewSpawnerController.AllCurrentEnemies +
                        "\nУровень игрока " +
                        UpgradeSystem.level +
                        "\nОпыт " +
                        UpgradeSystem.exp;
            }
            else {
                thisText.text = "Пройдено  \nВрaгов " + 
                        Battleground.Child + 
                        "\nУбито " +
                        PullOfDeath.DeathForAllTime + "\nТвупов на сцене " + PullOfDeath.bodys
                        + "\nВ очереди " +
                        NewSpawnerController.AllCurrentEnemies +
                        "\nУровень игрока " +
                        UpgradeSystem.level +
                        "\nОпыт " +
                        UpgradeSystem.exp;
            }
        }
    }
}

/*
 * Shows a weapon's level and its progress toward the next level, set once in Start.
 */
using Items;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ProgressBarWeapon : MonoBehaviour
{
    public Items.Weapon weapon;

    [SerializeField]
    private TextMeshProUGUI txtLevel;
    [SerializeField]
    private Image fillBar;


    void Start()
    {
        if (weapon.evolutionLvl < 3)
        {
            txtLevel.text = "Level:" + weapon.currentLvl;
            // Level 2, expToNextLevel 10 and exp 5 give a fill of 5 / 20 = 0.25.
            fillBar.fillAmount = weapon.exp / (weapon.expToNextLevel * weapon.currentLvl);
        }
        else
        {
            txtLevel.text = "MAX LEVEL";
            fillBar.fillAmount = 1;
        }
    }
}

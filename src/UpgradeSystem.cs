/*
 * Derives the level from the static exp, one level per expToLevel points: exp 250 with expToLevel
 * 100 gives level 3. The unused learning points are the levels past the first minus the used count
 * kept in PlayerPrefs. Awake copies the four property values from SaveController, and
 * UpgradeProperty adds a step to one value, saves it and stores the used count again.
 */
using UnityEngine;

/// <summary>
/// The player's experience and level, the learning points that each level past the first gives, and the
/// upgradable properties, read from and saved again to the player's saved stats (SaveController).
/// </summary>
public class UpgradeSystem : MonoBehaviour
{
    /// <summary>
    /// Static, so exp and level are shared by every instance and keep their values across scene
    /// loads within one run.
    /// </summary>
    public static int exp;
    public static int level;
    public int learningPoints;

    [SerializeField]
    private int expToLevel = 100;

    float healthPoint, healthRegen, armor, damageFactor;

    void Awake()
    {
        SaveController.LoadData();
        level = exp / expToLevel + 1;
        learningPoints = level - 1 - PlayerPrefs.GetInt("usedLearningPoints");

        SaveController.LoadHP(out healthPoint);
        SaveController.LoadHealthRegen(out healthRegen);
        SaveController.LoadArmor(out armor);
        SaveController.LoadDamageFactor(out damageFactor);
    }

    public void UpgradeProperty(Property property, float step)
    {
        switch (property)
        {
            case Property.HealthPoint:
                healthPoint += step;
                SaveController.SaveHP(healthPoint);
                break;
            case Property.HealthRegen:
                healthRegen += step;
                SaveController.SaveHealthRegen(healthRegen);
                break;
            case Property.Armor:
                armor += step;
                SaveController.SaveArmor(armor);
                break;
            case Property.DamageFactor:
                damageFactor += step;
                SaveController.SaveDamageFactor(damageFactor);
                break;
        }
        // The used count is worked out from learningPoints, so the caller must lower
        // learningPoints before calling; this method neither checks nor spends a point. For
        // example, level 4 with learningPoints at 2 stores 1.
        PlayerPrefs.SetInt("usedLearningPoints", level - 1 - learningPoints);
        PlayerPrefs.Save();
    }

    public float GetValueProperty(Property property)
    {
        switch (property)
        {
            case Property.HealthPoint: return healthPoint;
            case Property.HealthRegen: return healthRegen;
            case Property.Armor: return armor;
            // Any property not listed above gets damageFactor.
            default: return damageFactor;
        }
    }
}

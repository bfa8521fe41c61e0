/*
 * Drives a boss health bar. It takes Stats from the static BossEnemy if one is set, otherwise from
 * the first Boss found in the scene. It resizes the bar each time DamageOnBoss is raised while the
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class EnemyHB : MonoBehaviour
{
    [SerializeField] Image bar;
    float Maxhp;
    float sizeX;
    public static BossEnemy boss;
    Boss boss2;
    Stats stats;
    // Start is called before the first frame update
    void Start()
    {
        // Full width is captured once, and SetValue scales from it.
        sizeX = bar.rectTransform.rect.width;
        if (boss)
        {
            stats = boss.GetComponent<Stats>();
        }
        else {
            boss2 = FindObjectOfType<Boss>();
            stats = boss2.GetComponent<Stats>();
        }
    }

    /// <summary>
    /// With a 200-wide bar at half health, size is 100, so sizeDelta x becomes -100 and anchored x
    /// becomes -50. A full bar gives zero for both.
    /// </summary>
    public void SetValue() {

        float hp = stats.healtPoint;
        float hpFraction;
        if (boss)
        {
            hpFraction  = hp / boss.StartHp;
        }
        else {
            hpFraction = hp/boss2.maxHP;
        }
        float size = sizeX * hpFraction;
        bar.rectTransform.sizeDelta = new Vector2(size - sizeX, 0);
        bar.rectTransform.anchoredPosition = new Vector2((size - sizeX)/2, 0);

    }

    private void OnEnable()
    {
        EventSystem.StartListening(EventKey.DamageOnBoss, SetValue);
    }
    private void OnDisable()
    {
        EventSystem.StopListening(EventKey.DamageOnBoss, SetValue);
    }
}

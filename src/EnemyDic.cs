/*
 * An enemy whose stats grow with the map number when it starts; in infinite mode its health can
 * also double as the waves go up.
 */
using UnityEngine;

public class EnemyDic : Enemy
{
    /// <summary>
    /// With map number 3, health gains 60, damage triples and attack distance shrinks by 0.6.
    /// </summary>
    void Increeser() {
        int new_number = Map.instance.number;
        stat.healtPoint += new_number * 20;
        stat.damage *= new_number;
        distanceToAttack -= (float)(0.2 * new_number);
        
        if (Map.IsInfinity()) {
            if (GetComponent<Stats>().healtPoint < InfinitySpawnerController.currentWave)
            {
                
                int wave = InfinitySpawnerController.currentWave;
                // Health doubles once per step of 100 while the count stays above 100: wave 250
                // doubles it twice (250 to 150 to 50), and wave 200 doubles it once.
                while (wave > 100)
                {
                    wave -= 100;
                    GetComponent<Stats>().healtPoint = GetComponent<Stats>().healtPoint * 2;
                }
            }
        }

    }
    public override void Start()
    {
        base.Start();
        Increeser();
    }
}

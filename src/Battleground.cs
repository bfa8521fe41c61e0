/*
 * Keeps one scene-wide battleground and shares enemy state through static fields. Awake publishes
 * the inspector power and removes duplicates. Start counts child objects and logs any child
 * without an Enemy component.
 */
using UnityEngine;

public class Battleground : MonoBehaviour
{
    public static Battleground instance = null;
    public static bool IsLocked;
    public static int Child;
    public static float globalPower;
    [SerializeField]
    float p_GlobalPower = 1f;

    void Awake()
    {
        // globalPower is copied before the duplicate check, so a duplicate that is destroyed still
        // writes its own value.
        globalPower = p_GlobalPower;
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        Child = transform.childCount;

        for (int i = 0; i < Child; i++)
        {
            var E = transform.GetChild(i).GetComponent<Enemy>();
            if (E == null)
            {
                Debug.Log("На батлграунде какая то хуйня, а должен быть враг");
            }
        }
    }
    public void BGLock(float MaxEnemyOneTime)
    {
        // Child 5 with a limit of 5 locks; Child 4 unlocks.
        if (Child >= MaxEnemyOneTime)
        {
           IsLocked = true;
        }
        else
        {
            IsLocked = false;
        }
    }
   
}

using UnityEngine;

/// <summary>
/// Where the dead go: a body leaves the Battleground for this object and is counted.
/// </summary>
public class PullOfDeath : MonoBehaviour
{
    public static int DeathForAllTime;
    public static int bodys;

    public void GetBody(GameObject body)
    {
        body.transform.SetParent(transform, true);
        DeathForAllTime++;
        bodys = transform.childCount;
        Battleground.Child--;
    }
}

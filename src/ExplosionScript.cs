using UnityEngine;

public class ExplosionScript : MonoBehaviour
{
    public float damge = 1f;
    // Start is called before the first frame update
    void Start()
    {
        // The 0.1 s counts in scaled time, so slow motion makes the explosion last longer.
        Destroy(gameObject, 0.1f);
    }
}

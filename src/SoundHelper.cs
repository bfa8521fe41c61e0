/*
 * Holder of enemy scream and music clips, reached through Instance. The first access searches the
 * scene and caches the result. If several exist, an error is logged and one of them is still
 * returned. If none exist, an error is logged, null is returned, and the next access searches
 * again.
 */
using UnityEngine;

public class SoundHelper : MonoBehaviour
{
    static SoundHelper _instance;

    public static SoundHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundHelper>();

                if (FindObjectsOfType(typeof(SoundHelper)).Length > 1)
                {
                    Debug.LogError("SoundHelper more than one");
                    return _instance;
                }
                else if (_instance == null)
                {
                    Debug.LogError("No SoundHelper in the scene");
                }
            }

            return _instance;
        }
    }
    public AudioClip[] EnemyScream;
    public AudioClip[] Musics;
    
}

using UnityEngine;

/// <summary>
/// While it has children, every AudioSource under it is set to half pitch each frame, so sounds
/// added later are caught on the next frame.
/// </summary>
public class OneShotPull : MonoBehaviour
{
    public int sound;



    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        sound = transform.childCount;
        if (sound > 0) { SlowSound(); }
    }
    private void SlowSound()
    {
        var elements = transform.GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].pitch = 0.5f;
        }
    }
}

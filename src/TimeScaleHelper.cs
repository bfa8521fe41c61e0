/*
 * Start and OnDisable set the clock to 0.8 speed with a 0.02 s fixed step, and while
 * enableTimeScale is on, Update applies the inspector value every frame.
 */
using UnityEngine;

public class TimeScaleHelper : MonoBehaviour
{
    [SerializeField]
    private float time;
    public bool enableTimeScale;
    private void Start()
    {
        Time.timeScale = 0.8f;
        Time.fixedDeltaTime = 0.02f;
    }
    // Update is called once per frame
    void Update()
    {
        if (enableTimeScale)
        {
            Time.timeScale = time;
        }
    }
    private void OnDisable()
    {
        Time.timeScale = 0.8f;
        Time.fixedDeltaTime = 0.02f;
    }
}

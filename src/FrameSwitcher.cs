/*
 * Steps a SpriteRenderer through the frames array in either direction, wrapping at both ends.
 */
using UnityEngine;

public class FrameSwitcher : MonoBehaviour
{
    [SerializeField] private Sprite[] frames;

    [Space(8)]
    [SerializeField] private int currentFrame;

    void Start()
    {
        
    }

    public void NextFrame()
    {
        currentFrame++;
        // Example: with 3 frames, NextFrame from index 2 wraps to 0 and PreviousFrame from 0 wraps
        // to 2.
        if (currentFrame >= frames.Length)
        {
            currentFrame = 0;
        }

        GetComponent<SpriteRenderer>().sprite = frames[currentFrame];
    }

    public void PreviousFrame()
    {
        currentFrame--;
        if (currentFrame < 0)
        {
            currentFrame = frames.Length - 1;
        }

        GetComponent<SpriteRenderer>().sprite = frames[currentFrame];
    }
}

/*
 * Detects a timed input sequence: each Check call advances a step when that step's input occurs.
 * It starts over if too long passes between steps, and returns true on the call that completes the
 * sequence.
 */
using UnityEngine;

public class KeyCombo : MonoBehaviour
{
    public string[] buttons;
    private int currentIndex = 0;
    private float timeLastButtonPressed = 0;
    public float allowedTimeBetweenButtons = 0.4f;
    private float lastVertical, lastHorizontal;
    public KeyCombo(string[] b)
    {
        buttons = b;
    }

    public bool  Check()
    {
        // A direction step counts only on the call where its axis changes, so one held press is one
        // step.
        float vertical = Input.GetAxisRaw("Vertical"), horizontal = Input.GetAxisRaw("Horizontal");
        bool verticalPressed = vertical != lastVertical, horizontalPressed = horizontal != lastHorizontal;
        lastVertical = vertical;
        lastHorizontal = horizontal;
        // With 0.4 s allowed and the last step at 2.0 s, a call at 2.5 s starts over from the
        // first step.
        if (Time.time > timeLastButtonPressed + allowedTimeBetweenButtons)
        {
            currentIndex = 0;
        }
        if (currentIndex < buttons.Length)
        {
            // Up, down and left read the axes, "right" is a left mouse click, and any other entry
            // is a named input button. Button-down checks only hold in the press frame.
            if (buttons[currentIndex] == "down" && verticalPressed && vertical == -1 || buttons[currentIndex] == "up" && verticalPressed && vertical == 1|| buttons[currentIndex] == "left" && horizontalPressed && horizontal ==-1 || buttons[currentIndex] == "right" && Input.GetMouseButtonDown(0) || buttons[currentIndex] != "down" && buttons[currentIndex] != "up"&& buttons[currentIndex] != "left" && buttons[currentIndex] != "right" && Input.GetButtonDown(buttons[currentIndex]))
            {
                timeLastButtonPressed = Time.time;
                currentIndex++;
            }
            if (currentIndex >= buttons.Length)
            {
                currentIndex = 0;
                return true;
            }

            return false;
        }
        else
        {
            return false;
        }
    }
}

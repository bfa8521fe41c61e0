/*
 * Scrolls the object along x each physics step and wraps it between x = -90 and x = 90, so it
 * loops endlessly.
 */
using UnityEngine;

public class AirRock : MonoBehaviour
{
    [SerializeField] private float speed = 10;

    /// <summary>
    /// Sign of travel: -1 moves left, 1 moves right; its size also scales speed.
    /// </summary>
    [SerializeField] private int direction = -1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        transform.position += new Vector3(speed * Time.deltaTime * direction, 0);
        if (transform.position.x < -90)
        {
            var pos = transform.position;
            pos.x = 90;
            transform.position = pos;
        }

        if (transform.position.x > 90)
        {
            var pos = transform.position;
            pos.x = -90;
            transform.position = pos;
        }

    }
}

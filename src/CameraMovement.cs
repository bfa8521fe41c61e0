/*
 * Moves this object sideways while the left or right arrow key is held, at 10 world units per
 * second.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
    private void Start() {

    }

    private void Update() {
        if (Input.GetKey(KeyCode.LeftArrow)) {
            transform.position -= new Vector3(10 * Time.deltaTime, 0, 0);
        }

        if (Input.GetKey(KeyCode.RightArrow)) {
            transform.position += new Vector3(10 * Time.deltaTime, 0, 0);
        }
    }
}

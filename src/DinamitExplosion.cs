using UnityEngine;
using UnityEngine.UI;

public class DinamitExplosion : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Logs a fixed message on each press of the left mouse button.
        if (Input.GetMouseButtonDown(0))
            print("SOSI");
    }
}

/*
 * On wake, hides its GameObject and removes this component from it.
 */
using UnityEngine;

public class FitterEnableGameobjekt : MonoBehaviour
{
    
    void Awake()
    {
        gameObject.SetActive(false);
        Destroy(this);
    }

}

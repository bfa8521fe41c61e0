/*
 * Loads the scene at build index 0 when goMenu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoInMeno : MonoBehaviour
{
    public void goMenu()
    {
        SceneManager.LoadScene(0);
    }
    
}

using UnityEngine;

/// <summary>
/// Plays the menu's intro; DisableIntro skips it when the menu opens on another state.
/// </summary>
public class AnimationsLauncher : MonoBehaviour
{
    [SerializeField]
    private GameObject intro;

    public void DisableIntro()
    {
        intro.SetActive(false);
    }
}

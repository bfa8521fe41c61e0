/*
 * Shows the game-over message and handles its two buttons. Each button loads a scene, increases
 * Advertising.countSession and shows ads once the count reaches a threshold: 3 for Restart, 2 for
 * LoadMaps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class PanelGameOver : MonoBehaviour
{
  [SerializeField]
  private TextMeshProUGUI txtGameOverMessage;
  
  public void Show(string message)
  {
    gameObject.SetActive(true);
    txtGameOverMessage.text = message;
  }

  public void Restart()
  {
    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    Advertising.countSession++;
    if(Advertising.countSession >= 3)
    {
      Advertising.ShowAds();
    }
  }

  public void LoadMaps()
  {
    SceneManager.LoadScene("Menu");
    MainMenu.startState = "Maps";
    Advertising.countSession++;
    if(Advertising.countSession >= 2)
    {
      Advertising.ShowAds();
    }
  }
}

/*
 * Pauses the game while the panel is active. OnEnable hides the joystick and attack button, starts
 * the fades, and after 0.21 s stops time and sound effects. Resume restores the map's normal
 * speed, shows the controls again, fades out and deactivates the panel 0.21 s later. Restart and
 * LoadMenu restore the saved speed before they load a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelPause : MonoBehaviour
{
  delegate void Operation();

  Image mainPanel;
  [SerializeField]
  Image holderButtons;

  [SerializeField]
  GameObject joystick;
  [SerializeField]
  GameObject btnAttack;

  float oldTime;
  float oldFixedTime;

  void OnEnable()
  {
    mainPanel = GetComponent<Image>();

    joystick.SetActive(false);
    btnAttack.SetActive(false);

    EffectsHelper.SetTransparent(mainPanel, 0, 0.63f, 0.039f);
    EffectsHelper.SetTransparent(holderButtons, 0, 1, 0.05f);

    // Keeps the speed in effect before pausing; Restart and LoadMenu put it back, while Resume uses
    // the map defaults instead.
    oldTime = Time.timeScale;
    oldFixedTime = Time.fixedDeltaTime;

    StartCoroutine(Delay(() => 
    {
      Time.timeScale = 0f;
      Time.fixedDeltaTime = 0;
      if(SoundManager.instance)
      {
        SoundManager.instance.StopSoundEffect();
      }
    }));
  }

  public void Resume()
  {
    // Cancels a freeze still waiting in Delay when Resume comes within 0.21 s of the panel
    // opening.
    StopAllCoroutines();
    Time.timeScale = Map.normalTimeScale;
    Time.fixedDeltaTime = Map.normalFixedDeltaTime;
    if(SoundManager.instance)
    {
      SoundManager.instance.SoundSlowmo(1);
    }

    joystick.SetActive(true);
    btnAttack.SetActive(true);

    EffectsHelper.SetTransparent(mainPanel, 0.63f, 0, 0.05f);
    EffectsHelper.SetTransparent(holderButtons, 1, 0, 0.05f);
    // WaitForSeconds counts scaled time, so this delay can finish only because timeScale was
    // restored above.
    StartCoroutine(Delay(() => 
    {
      gameObject.SetActive(false);
    }));
  }

  IEnumerator Delay(Operation op)
  {
    yield return new WaitForSeconds(0.21f);
    op();
  }

  public void Restart()
  {
    Time.timeScale = oldTime;
    Time.fixedDeltaTime = oldFixedTime;
    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
  }

  public void LoadMenu()
  {
    Time.timeScale = oldTime;
    Time.fixedDeltaTime = oldFixedTime;
    SceneManager.LoadScene("Menu");
    MainMenu.startState = "Maps";
  }
  public void EndEndless()
  {
    // Resume runs first, so time is running again before PlayerDestroy is raised.
    Resume();
    EventSystem.TriggerEvent(EventKey.PlayerDestroy);
  }
}

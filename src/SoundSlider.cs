/*
 * Shows SoundManager.mainVolume on the slider and forwards changes to the scene's SoundManager,
 * logging a message when none is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSlider : MonoBehaviour
{
  SoundManager soundManager;
  Slider slider;

  void Start()
  {
    soundManager = FindObjectOfType<SoundManager>();
    slider = GetComponent<Slider>();
    // Setting value raises onValueChanged, so any handler wired to it runs once here.
    slider.value = SoundManager.mainVolume;
  }

  public void OnValueChanged()
  {
    if(soundManager)
    {
      soundManager.VolumeController(slider.value);
    }
    else
    {
      Debug.Log("Нет - [SoundManager] !!!");
    }
  }
}

/*
 * Lets the player pick a blood colour set while the game runs at one fiftieth of its speed. Start
 * saves and slows the time settings and adds one button per set, showing the set's first colour. A
 * click gives each blood particle system two different random colours from the set and deactivates
 * the panel. OnDisable then restores the saved time settings and destroys the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PanelChangeColorBlood : MonoBehaviour
{
  [SerializeField]
  private ColorBloodHolder colorBlood;
  [SerializeField]
  private List<ParticleSystem> bloods;
  [SerializeField]
  private GameObject btnSelectColor;
  [SerializeField]
  private Transform btnGroup;

  float originTimeScale;
  float originFixedDeltaTime;

  private void Start()
  {
    originTimeScale = Time.timeScale;
    originFixedDeltaTime = Time.fixedDeltaTime;
    Time.timeScale /= 50;
    Time.fixedDeltaTime /= 50;

    int length = colorBlood.colorSets.Count;
    for(int i = 0; i < length; i++)
    {
      // A copy is needed for each iteration, because the for variable is shared by all the lambdas
      // and would read as length when a button is clicked.
      int index = i;
      GameObject btn = Instantiate(btnSelectColor, btnGroup);
      btn.GetComponent<Button>().onClick.AddListener(() => {
        foreach(var b in bloods)
        {
          var main = b.main;
          var gradient = main.startColor;
          SetRandomTwoColor(index, out Color color_1, out Color color_2);
          gradient.colorMin = color_1;
          gradient.colorMax = color_2;
          main.startColor = gradient;

          gameObject.SetActive(false);
          Time.timeScale = originTimeScale;
          Time.fixedDeltaTime = originFixedDeltaTime;
        }
      });
      btn.transform.GetChild(1).GetComponent<Image>().color = colorBlood.colorSets[i].colors[0];
    }
  }

  void SetRandomTwoColor(int index, out Color color_1, out Color color_2)
  {
    int color_1_i = Random.Range(0, colorBlood.colorSets[index].colors.Length);
    color_1 = colorBlood.colorSets[index].colors[color_1_i];
    color_2 = color_1;
    // Draws again until color_2 differs from color_1, so the loop ends only if the set holds at
    // least two distinct colours.
    while(color_1 == color_2)
    {
      color_1_i = Random.Range(0, colorBlood.colorSets[index].colors.Length);
      color_2 = colorBlood.colorSets[index].colors[color_1_i];
    }
  }

  void OnDisable()
  {
    Time.timeScale = originTimeScale;
    Time.fixedDeltaTime = originFixedDeltaTime;
    Destroy(gameObject);
  }
}

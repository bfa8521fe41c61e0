/*
 * Draws the rage bar as FinishingSystem.ragePoint measured against countSoulToRage. It redraws on
 * each UpdateRagePoint event and turns the glow on when the bar is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ragebar : MonoBehaviour
{
  [SerializeField]
  private Image bar;
  [SerializeField]
  private GameObject glow;

  float sizeX;
  FinishingSystem finishingSys;

  float maxRagePoint
  {
    get { return finishingSys.countSoulToRage; }
  }

  void Start()
  {
    sizeX = bar.rectTransform.rect.width;
    sizeX -= sizeX*0.08f;

    finishingSys = FindObjectOfType<FinishingSystem>();

    SetValue();
  }

  void SetValue()
  {
    var cur = FinishingSystem.ragePoint;

    float need = cur / maxRagePoint;
    if(Mathf.Approximately(need, 1)) {
      glow.SetActive(true);
    }
    else
    {
      glow.SetActive(false);
    }

    // Example: a width of 100 gives sizeX 92; half rage gives set 46, so sizeDelta.x is -46 and
    // the bar moves by -23, half the shrink.
    float set = sizeX * need;

    bar.rectTransform.sizeDelta = new Vector2(set - sizeX, 0);
    bar.rectTransform.anchoredPosition = new Vector2((set - sizeX)/2, 0);
  }

  void OnEnable()
  {
    EventSystem.StartListening(EventKey.UpdateRagePoint, SetValue);
    
  }

  void OnDisable()
  {
    EventSystem.StopListening(EventKey.UpdateRagePoint, SetValue);
  }
}

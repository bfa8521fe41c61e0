/*
 * Spends and refunds shared learning points from UpgradeSystem on one property, shifting it by
 * step each time. Add and Sub broadcast LearningPointsEnded and LearningPointsReset, so every
 * instance disables or re-enables its add button together. usedLearningPoints counts only this
 * instance's points and decides when its subtract button turns off.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

public class UpgradableProperty : MonoBehaviour
{
  [SerializeField]
  Property property;
  [SerializeField]
  float step;
  [SerializeField]
  private TextMeshProUGUI txtAmount;
  [SerializeField]
  private Button btnAdd;
  [SerializeField]
  private Button btnSub;

  UpgradeSystem upgradeSys;
  int usedLearningPoints;

  void Start()
  {
    upgradeSys = FindObjectOfType<UpgradeSystem>();
    UpdateView();
  }

  public void Add()
  {
    if(upgradeSys.learningPoints > 0)
    {
      upgradeSys.learningPoints--;
      usedLearningPoints++;
      upgradeSys.UpgradeProperty(property, step);
      UpdateView();
      btnSub.interactable = true;
      if(upgradeSys.learningPoints == 0)
      {
        EventSystem.TriggerEvent(EventKey.LearningPointsEnded);
      }
    }
  }

  public void Sub()
  {
    // Sub has no guard of its own; usedLearningPoints stays at or above zero only while btnSub is
    // non-interactable at zero.
    usedLearningPoints--;
    upgradeSys.learningPoints++;
    EventSystem.TriggerEvent(EventKey.LearningPointsReset);
    upgradeSys.UpgradeProperty(property, -step);
    UpdateView();
    if(usedLearningPoints == 0)
    {
      btnSub.interactable = false;
    }
  }

  private void UpdateView()
  {
    // The value is rounded to three places, so 1.23456 shows as 1.235.
    txtAmount.text = Math.Round(upgradeSys.GetValueProperty(property), 3).ToString();
  }

  void DisableAddButtons()
  {
    btnAdd.interactable = false;
  }

  void EnableAddButtons()
  {
    btnAdd.interactable = true;
  }

  void OnEnable()
  {
    EventSystem.StartListening(EventKey.LearningPointsEnded, DisableAddButtons);
    EventSystem.StartListening(EventKey.LearningPointsReset, EnableAddButtons);
  }

  void OnDisable()
  {
    EventSystem.StopListening(EventKey.LearningPointsEnded, DisableAddButtons);
    EventSystem.StopListening(EventKey.LearningPointsReset, EnableAddButtons);
  }
}

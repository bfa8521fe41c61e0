/*
 * Builds the map selection pages and moves between them with a scrollbar. Start creates one button
 * per entry of SaveController.accessToMaps, eight to a page and four to a row. It locks maps that
 * are not open yet, marks boss maps and wires each button to MainMenu.StartMap. Until Next or
 * Previous is first pressed, Update holds the scrollbar on the first page. After that, each press
 * replaces any running SmoothLeaf coroutine with one that heads one page step further.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerPanelMaps : MonoBehaviour
{
  [SerializeField]
  private Transform btn;
  [SerializeField]
  private Transform rowBtns;
  [SerializeField]
  private Transform btnEmpty;
  [SerializeField, Space(9f)]
  private Transform horizontalGroup;
  [SerializeField]
  private Scrollbar scrollbar;

  static ManagerPanelMaps instance;

  float valuePageMaps;
  int countPageMaps;

  float stepLeafMaps;

  void Start()
  {
    SaveController.LoadData();
    instance = this;

    holdFirstPage = () =>
    {
      scrollbar.value = 0;
    };

    int lengthAccessMaps = SaveController.accessToMaps.Length;
    int curPageMap       = 0;
    int curRowMap        = 0;
    Transform curRow     = null;

    for(int i = 0; i < lengthAccessMaps; i++)
    {
      // Trace: i = 0 opens page 1 and row 1, i = 4 opens row 2, and i = 8 opens page 2 and row 3;
      // each row goes under child 1 of its page.
      if(curPageMap * 8 <= i)
      {
        curPageMap++;
      }
      if(curRowMap  * 4 <= i)
      {
        curRow       = Instantiate(rowBtns, horizontalGroup.GetChild(curPageMap-1).GetChild(1));
        curRowMap++;
      }

      Transform btnM        = Instantiate(btn, curRow);
      btnM.GetComponent<Button>().interactable = SaveController.accessToMaps[i];

      btnM.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();

      // nameMap is declared inside the loop, so each listener captures its own name, such as
      // "map3", or "map3 Boss" when 2 is in indexesMapsWithBoss.
      string nameMap = "map" + (i+1).ToString();

      foreach(int index in SaveController.indexesMapsWithBoss)
      {
        if(i == index)
        {
          nameMap += " Boss";
          btnM.GetChild(1).gameObject.SetActive(true);
        }
      }

      btnM.GetComponent<Button>().onClick.AddListener(() => { MainMenu.StartMap(nameMap); });
    }

    // Pads the last row with empty slots: 10 maps use 3 rows, so 12 - 10 = 2 empty buttons are
    // added.
    for(int i = 0, iterateSwitch = (curRowMap)*4 - lengthAccessMaps; i < iterateSwitch; i++)
    {
      Instantiate(btnEmpty, curRow);
    }

    // One child of horizontalGroup is not a page; with 4 pages the step is 1/3. With a single page
    // the step is division by zero.
    countPageMaps = horizontalGroup.childCount - 1;
    stepLeafMaps = 1f / (countPageMaps - 1);
  }

  Action holdFirstPage;
  void Update()
  {
    holdFirstPage();
  }

  public void OnButtonNext(float value)
  {
    holdFirstPage = () => { };

    if(smoothScrollCorout != null)
    {
      StopCoroutine(smoothScrollCorout);
    }

    smoothScrollCorout = StartCoroutine(SmoothLeaf(scrollbar.value + stepLeafMaps));
  }

  public void OnButtonPrevois(float value)
  {
    holdFirstPage = () => { };

    if(smoothScrollCorout != null)
    {
      StopCoroutine(smoothScrollCorout);
    }

    smoothScrollCorout = StartCoroutine(SmoothLeaf(scrollbar.value - stepLeafMaps));
  }

  Coroutine smoothScrollCorout;

  IEnumerator SmoothLeaf(float targetValue)
  {
    float velocity = 0;
    targetValue = Mathf.Clamp01(targetValue);

    while(Mathf.Abs(scrollbar.value - targetValue) > 0.001f)
    {
      scrollbar.value = Mathf.SmoothDamp(scrollbar.value, targetValue, ref velocity, Time.deltaTime * 10);
      yield return null;
    }
  }
}

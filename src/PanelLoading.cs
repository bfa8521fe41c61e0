/*
 * Hides every tooltip under holderTolltips, then shows one at random; the integer Random.Range
 * excludes childCount, so the index stays valid.
 */
using UnityEngine;

public class PanelLoading : MonoBehaviour
{
  [SerializeField]
  private Transform holderTolltips;

  private void Start() {
    for(int i = 0; i < holderTolltips.childCount; i++)
    {
      holderTolltips.GetChild(i).gameObject.SetActive(false);
    }
    var rand = Random.Range(0, holderTolltips.childCount);
    holderTolltips.GetChild(rand).gameObject.SetActive(true);
  }
}

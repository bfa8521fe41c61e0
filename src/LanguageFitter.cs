/*
 * On start, hands this object's TextMeshPro UI text to Language.SetLanguage.
 */
using UnityEngine;
using TMPro;

public class LanguageFitter : MonoBehaviour
{
    void Start()
    {
        Language.SetLanguage(GetComponent<TextMeshProUGUI>());
    }
}

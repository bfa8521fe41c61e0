/*
 * Icon, glow, animator and count text of one equipped-item HUD slot.
 */
using UnityEngine;
using UnityEngine.UI;


public class SlotUsedItem : MonoBehaviour
{
    [Header("Ссылки на дочерние объекты")]
    public Image icon;
    public Image glow;
    public Animator animator;

    [Header("Только для Бухла")]
    public Text txtCount;
}

/*
 * References to the UI parts of one shop slot, filled and updated by ShopManager. The Image on the
 * slot itself changes colour to mark an equipped item.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SlotItemReferenceHolder : MonoBehaviour
{
    public Button button;
    public Text price;
    public TextMeshProUGUI titleName;
    public TextMeshProUGUI property_1;
    public Image icon;
    public Image iconCurrency;
    public Animator animator;

    [Header("Только Для Оружия")]
    [SerializeField]
    public GameObject weaponProgress;

    public Image GetImageSlot()
    {
        return GetComponent<Image>();
    }

    public void SetIconCurrency(Sprite icon)
    {
        iconCurrency.sprite = icon;
    }
}

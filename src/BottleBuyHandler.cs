/*
 * Tracks how many units of one bottle are being bought and shows the count and the total price.
 * Every enabled handler joins a shared static list, so GetHandler can find the one tied to a
 * bottle, returning the first match or null.
 */
using System.Collections.Generic;
using Items;
using TMPro;
using UnityEngine;

public class BottleBuyHandler : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtCountBottle;
    [HideInInspector] public Bottle bottle;
    [HideInInspector] public SlotItemReferenceHolder sirh;
    [HideInInspector] public int count = 1;

    private static List<BottleBuyHandler> buyHandlers = new List<BottleBuyHandler>();
        
    void OnEnable()
    {
        buyHandlers.Add(this);
    }
        
    public static BottleBuyHandler GetHandler(Bottle bottle)
    {
        foreach (BottleBuyHandler bbh in buyHandlers)
        {
            if (bbh.bottle == bottle)
            {
                return bbh;
            }
        }
        return null;
    }

    public void AddBottle()
    {
        count++;
        UpdateView();
    }

    public void SubBottle()
    {
        // The count never drops below 1, so pressing minus at 1 only refreshes the view.
        if (count > 1)
            count--;

        UpdateView();
    }

    public void Reset()
    {
        count = 1;
        UpdateView();
    }

    private void UpdateView()
    {
        // The total is the unit price times the count: a price of 5 with a count of 3 shows 15.
        sirh.price.text = (bottle.price * count).ToString();
        txtCountBottle.text = count.ToString();
    }
        
    void OnDisable()
    {
        // A hidden handler leaves the registry and joins it again when shown.
        buyHandlers.Remove(this);
    }
}

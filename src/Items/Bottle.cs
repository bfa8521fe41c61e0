using UnityEngine;

namespace Items
{
    public class Bottle : Item
    {
        [Header("Свойства Бутылки")]
        public int count;

        /// <summary>
        /// Buys as many bottles as the slot's BottleBuyHandler counts, at the price times that count, and hands
        /// them to the equipment; short of money, nothing changes.
        /// </summary>
        public override void Buy()
        {
            BottleBuyHandler handler = BottleBuyHandler.GetHandler(this);
            int number = handler ? handler.count : 1;
            int cost = price * number;
            bool paid = false;

            switch (currency)
            {
                case Currency.Coins:
                    if (ShopManager.coins >= cost)
                    {
                        ShopManager.coins -= cost;
                        paid = true;
                    }
                    break;
                case Currency.Fearters:
                    if (ShopManager.fearters >= cost)
                    {
                        ShopManager.fearters -= cost;
                        paid = true;
                    }
                    break;
            }

            if (paid)
                ShopManager.GetEquipment().AddBottle(number);
            ShopManager.UpdateViewSlotItem(this);
        }
    }
}

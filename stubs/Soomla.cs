// Stand-in for the Soomla store: billing is not reached from here, so every purchase answers
// unpaid and nothing is bought. Only a test's own call may set answerPaid; then a purchase raises
// OnMarketPurchase and then OnItemPurchased for the item.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public class PurchasableVirtualItem
    {
        public string ItemId;
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
    }

    public static class StoreInventory
    {
        public static bool answerPaid;

        public static void BuyItem(string itemId)
        {
            if (!answerPaid)
            {
                UnityEngine.Debug.Log("Store: the purchase of " + itemId + " was not paid");
                return;
            }
            PurchasableVirtualItem item = new PurchasableVirtualItem { ItemId = itemId };
            StoreEvents.OnMarketPurchase?.Invoke(item, "", new Dictionary<string, string>());
            StoreEvents.OnItemPurchased?.Invoke(item, "");
        }
    }
}

using UnityEngine;

namespace Soomla.Store.Example
{
    /// <summary>
    /// Buys smashies through the store. Each smashy's store item is its name, e.g. "Greedy".
    /// </summary>
    public class IAPManager : MonoBehaviour
    {
        public static IAPManager instance; // static instance

        void Awake()
        {
            instance = this;
            // The store's events are static and outlive this object: the handler is taken off
            // before it is put on, so it does not pile up across scene loads.
            StoreEvents.OnItemPurchased -= onItemPurchased;
            StoreEvents.OnItemPurchased += onItemPurchased;
        }

        static string itemId(int smashy)
        {
            return GameManager.smashies[smashy][0] + GameManager.smashies[smashy].Substring(1).ToLower();
        }

        public void purchase(int smashy)
        {
            StoreInventory.BuyItem(itemId(smashy));
        }

        static void onItemPurchased(PurchasableVirtualItem pvi, string payload)
        {
            for (int i = 0; i < GameManager.smashies.Length; i++)
            {
                if (itemId(i) == pvi.ItemId)
                {
                    GameManager.unlockedsmashies[i] = true;
                    GameManager.boughtsmashies[i] = true;
                    GameManager.Save();
                }
            }
        }
    }
}

/*
 * Turns each parsed promocode entry into an inventory gift and passes all of them to game progress
 * in one AddGifts call. Keys are matched to InventoryItemId names ignoring case. Keys that fail to
 * parse are logged and skipped, and ids with no matching inventory item are dropped without a log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Scripts.Promo.PromocodeHandlers
{
    internal class InventoryItemPromocodeHandler : BasePromocodeHandler
    {
        public InventoryItemPromocodeHandler(string promocodeValue) : base(promocodeValue)
        {
        }

        public override void GiveItems()
        {
            var giftItems = new List<GiftItem>();
            foreach (KeyValuePair<string, float> itemData in ItemsData)
            {
                InventoryItemId itemId = InventoryItemId.Unknown;
                try
                {
                    // Enum.Parse also accepts numeric text, so a key such as "3" becomes that
                    // underlying value even if no member is defined for it.
                    itemId = (InventoryItemId)Enum.Parse(typeof(InventoryItemId), itemData.Key, true);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("Can't parse value '{0}' as item id. {1}", itemData.Key, ex);
                    continue;
                }

                InventoryItemBase item = Inventory.Instance.AllItems.Find(i => i.Id == itemId);
                // Mathf.RoundToInt sends halves to the even integer, so a count of 2.5 gives 2 and
                // 3.5 gives 4.
                int itemCount = Mathf.RoundToInt(itemData.Value);

                if (item != null)
                {
                    giftItems.Add(new GiftItem(item, itemCount));
                }
            }

            // This is called even when giftItems is empty, for example when no key matched an
            // item.
            GameProgress.Instance.AddGifts("promocode_inventory_items", giftItems.ToArray());
        }
    }
}

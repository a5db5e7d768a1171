/*
 * Dispatches promocode data. Each dictionary key selects a handler, which parses that key's value
 * and grants its items at once. Only the key "inventory_item" has a handler; any other key is
 * logged and skipped while the remaining entries are still processed.
 */
using System.Collections.Generic;
using Assets.Scripts.Promo.PromocodeHandlers;
using UnityEngine;


namespace Assets.Scripts.Promo
{
    internal class PromocodeManager
    {
        public static void ApplyPromocode(Dictionary<string, string> data)
        {
            foreach (KeyValuePair<string, string> promocodeParam in data)
            {
                BasePromocodeHandler handler = GetPromocodeHandler(promocodeParam);
                if (handler == null)
                {
                    Debug.LogErrorFormat("Can't get promocode handler for value '{0}'", promocodeParam.Key);
                    continue;
                }

                handler.GiveItems();
            }
        }

        private static BasePromocodeHandler GetPromocodeHandler(KeyValuePair<string, string> pair)
        {
            // The match is exact and case-sensitive.
            switch (pair.Key)
            {
                case "inventory_item":
                    return new InventoryItemPromocodeHandler(pair.Value);
            }

            return null;
        }
    }
}

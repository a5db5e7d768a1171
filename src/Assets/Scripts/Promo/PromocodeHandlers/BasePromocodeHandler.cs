/*
 * Parses a promocode value once, at construction, into a list of item-key and count pairs, and
 * leaves granting the items to subclasses through GiveItems. The value is split on commas and
 * spaces into entries. Each entry is either a bare key, which counts as 1, or key:count, where the
 * count is parsed as an invariant-culture float. Entries whose count fails to parse are logged and
 * dropped, and a null or empty value yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


namespace Assets.Scripts.Promo.PromocodeHandlers
{
    internal abstract class BasePromocodeHandler
    {
        private readonly char[] m_itemsSeparators = new char[] { ',', ' ' };

        private const string c_itemDataSeparator = ":";
        private const float c_defaultItemCount = 1f;

        protected BasePromocodeHandler(string promocodeValue)
        {
            // This runs in the base constructor, so ItemsData is already filled before any
            // subclass constructor body or GiveItems reads it.
            ItemsData = GetItemsData(promocodeValue);
        }

        protected List<KeyValuePair<string, float>> ItemsData { get; private set; }

        public abstract void GiveItems();


        private List<KeyValuePair<string, float>> GetItemsData(string promocodeValue)
        {
            var result = new List<KeyValuePair<string, float>>();

            if (string.IsNullOrEmpty(promocodeValue))
            {
                Debug.LogError("Null or empty promocode value");
                return result;
            }

            // Example: "gem:2.5, key" gives the entries "gem:2.5" and "key". Separators that
            // follow each other, such as ", ", produce no empty entries.
            string[] splittedItems = promocodeValue.Split(m_itemsSeparators, StringSplitOptions.RemoveEmptyEntries);
            foreach (string itemData in splittedItems)
            {
                string key = string.Empty;
                float value;

                if (itemData.Contains(c_itemDataSeparator))
                {
                    // Only the first colon splits the entry. So "a:1:2" gives key "a" and value
                    // text "1:2", which fails to parse and is skipped, and ":3" gives an empty key
                    // with count 3.
                    int splitIndex = itemData.IndexOf(c_itemDataSeparator, StringComparison.Ordinal);
                    key = itemData.Substring(0, splitIndex);
                    string valueString = itemData.Substring(splitIndex + 1);
                    if (!float.TryParse(valueString, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        Debug.LogErrorFormat("Can't parse value '{0}' as item count", valueString);
                        continue;
                    }
                }
                else
                {
                    key = itemData;
                    value = c_defaultItemCount;
                }

                result.Add(new KeyValuePair<string, float>(key, value));
            }

            return result;
        }
    }
}

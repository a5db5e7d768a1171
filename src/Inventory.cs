/*
 * Keeps inventory counts in PlayerPrefs, keyed by item id, so any two items with the same id share
 * one count. Inventory holds one item for each id except Unknown, and GiftItem pairs an item with
 * an amount that GameProgress.AddGifts adds to that item's count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum InventoryItemId
{
    Unknown,
    Ammo,
    Lives
}

/// <summary>
/// An item of the inventory; its count is kept in PlayerPrefs.
/// </summary>
public class InventoryItemBase
{
    private const string c_countKey = "Inventory.";

    public InventoryItemBase(InventoryItemId id)
    {
        Id = id;
    }

    public InventoryItemId Id { get; private set; }

    public int Count
    {
        // The key joins the enum's name, not its number, as in "Inventory.Ammo", so renaming a
        // member loses its saved count; a missing key reads 0.
        get { return PlayerPrefs.GetInt(c_countKey + Id, 0); }
        set { PlayerPrefs.SetInt(c_countKey + Id, value); }
    }
}

public class GiftItem
{
    public GiftItem(InventoryItemBase item, int count)
    {
        Item = item;
        Count = count;
    }

    public InventoryItemBase Item { get; private set; }
    public int Count { get; private set; }
}

public class Inventory : SingletonSimple<Inventory>
{
    /// <summary>
    /// One item for each id but Unknown.
    /// </summary>
    public List<InventoryItemBase> AllItems { get; private set; } = Enum.GetValues(typeof(InventoryItemId)).Cast<InventoryItemId>()
        .Where(id => id != InventoryItemId.Unknown).Select(id => new InventoryItemBase(id)).ToList();
}

/*
 * Covers promo code redemption into the shared inventory and the level-fail dialog. Codes arrive
 * as a dictionary whose inventory_item value lists id:count entries, and Count reads an item's
 * current amount. Redemption through Promo goes through the callback the splash registers, while
 * PromocodeManager is driven directly.
 */
using System.Collections.Generic;
using Assets.Scripts.Promo;
using HeroCraftSDK.API;
using UnityEngine;
using Xunit;

public class PromoTests : EngineTest
{
    private static int Count(InventoryItemId id)
    {
        return Inventory.Instance.AllItems.Find(i => i.Id == id).Count;
    }

    [Fact]
    public void RedeemedCodeGivesItemsThroughTheCallbackSplashRegistered()
    {
        // A main camera is present for the splash to read, and one frame lets the splash start and
        // register its callback.
        new GameObject("Main Camera").AddComponent<Camera>();
        StartupScene.CreateSplash(new GameObject("GameCanvas"));
        Engine.Frame();

        // Entries are separated by a comma and space here; an entry without a count, such as
        // lives, gives one item.
        Promo.RedeemCode(new Dictionary<string, string> { { "inventory_item", "ammo:5, lives" } });

        Assert.Equal(5, Count(InventoryItemId.Ammo));
        Assert.Equal(1, Count(InventoryItemId.Lives));
    }

    [Fact]
    public void CountsRoundToEvenAndBadEntriesAreLoggedAndSkipped()
    {
        // coins has no handler and is logged. 2.5 lives becomes 2 because counts round to even,
        // gems is no item id, and ammo:x has no valid count. Each bad entry is skipped while
        // ammo:4 still applies.
        PromocodeManager.ApplyPromocode(new Dictionary<string, string>
        {
            { "coins", "10" },
            { "inventory_item", "lives:2.5 gems:3 ammo:x ammo:4" }
        });

        Assert.Equal(2, Count(InventoryItemId.Lives));
        Assert.Equal(4, Count(InventoryItemId.Ammo));
        Assert.Contains("Can't get promocode handler for value 'coins'", Log);
        Assert.Contains("Can't parse value 'gems' as item id", Log);
        Assert.Contains("Can't parse value 'x' as item count", Log);
    }

    [Fact]
    public void LevelFailDialogShowsLivesAndCloses()
    {
        // Lives are set before opening so UpdateData has a known value to show.
        Inventory.Instance.AllItems.Find(i => i.Id == InventoryItemId.Lives).Count = 3;
        var dialogs = Spawn<DialogManager>(StartupScene.DialogsPrefab());
        var dialog = dialogs.GetDialog<DialogLevelFail>();
        bool closed = false;

        // The callback passed to Open runs when Close is called.
        dialog.Open(() => closed = true);
        dialog.UpdateData();
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("3", dialog.m_textLivesCount.text);

        dialog.Close();
        Assert.False(dialog.gameObject.activeSelf);
        Assert.True(closed);
    }
}

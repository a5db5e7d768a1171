/*
 * Checks the payment manager against a stubbed store holding two products. Product info is
 * requested when the manager wakes, and purchases report success or failure through
 * PurchaseCompleted. Paid purchases are logged to several analytics targets and remembered across
 * manager instances. The constructor sets up the store and spawns the analytics manager before any
 * test starts a payment manager.
 */
using System.Collections.Generic;
using HeroCraftSDK.API;
using UnityEngine;
using Xunit;

public class PaymentTests : EngineTest
{
    /// <summary>
    /// Every completed purchase as a product name and success flag, in the order reported.
    /// </summary>
    private readonly List<KeyValuePair<string, bool>> m_purchases = new List<KeyValuePair<string, bool>>();

    public PaymentTests()
    {
        Products.SetStore(
            new Products.Product { Id = 0, Name = "premium", Price = "4.99", Currency = "USD" },
            new Products.Product { Id = 1, Name = "ammo_pack", Price = "0.50", Currency = "EUR" });
        Spawn<AnalyticsManager>();
    }

    private PaymentManager StartPaymentManager()
    {
        PaymentManager manager = Spawn<PaymentManager>();
        manager.PurchaseCompleted += (name, success) => m_purchases.Add(new KeyValuePair<string, bool>(name, success));
        return manager;
    }

    [Fact]
    public void AwakeRequestsAndKeepsTheProductsWithParsedPrices()
    {
        var gameObject = new GameObject("PaymentManager");
        // The object stays inactive while the handler is attached, so the request made on
        // activation is caught.
        gameObject.SetActive(false);
        List<PaymentManager.ProductInfo> received = null;
        gameObject.AddComponent<PaymentManager>().ProductsInfoReceived += products => received = products;

        gameObject.SetActive(true);

        Assert.Equal(new[] { "premium", "ammo_pack" }, received.ConvertAll(p => p.ProductName));
        // The price text 4.99 is parsed into a number.
        Assert.Equal(4.99, received[0].Price);
        // PriceText loses the leading zero of 0.50.
        Assert.Equal(".50", received[1].PriceText);
        Assert.Equal("EUR", received[1].CurrencyCode);
    }

    [Fact]
    public void UnknownProductFailsAtOnce()
    {
        // gold is not in the store, so failure is reported at once and no purchase line is logged.
        StartPaymentManager().PurchaseProduct("gold", "consumable", "shop");

        Assert.Equal(new[] { new KeyValuePair<string, bool>("gold", false) }, m_purchases);
        Assert.DoesNotContain("purchase gold", Log);
    }

    [Fact]
    public void UnpaidPurchaseFailsAndPaidOneIsKeptAndTracked()
    {
        PaymentManager manager = StartPaymentManager();
        // The store stub answers unpaid until AnswerPaid is set, so this first attempt fails and
        // nothing counts as bought.
        manager.PurchaseProduct("premium", "non_consumable", "shop");
        Assert.False(m_purchases[0].Value);
        Assert.False(manager.IsAnyInAppBought);

        Products.AnswerPaid = true;
        manager.PurchaseProduct("premium", "non_consumable", "shop");

        Assert.Equal(new KeyValuePair<string, bool>("premium", true), m_purchases[1]);
        Assert.True(manager.IsAnyInAppBought);
        // Each analytics target logs the name, price and currency; the last one also records the
        // type and cart arguments.
        Assert.Contains("Herocraft: purchase premium, 4.99 USD", Log);
        Assert.Contains("MobileAppTracking: purchase premium, 4.99 USD", Log);
        Assert.Contains("GameAnalytics: purchase premium, 4.99 USD, type non_consumable, cart shop", Log);

        // A fresh manager still reports a purchase after the first is destroyed, so the bought
        // state outlives the instance.
        Object.Destroy(manager.gameObject);
        Assert.True(StartPaymentManager().IsAnyInAppBought);
    }
}

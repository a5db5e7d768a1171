/*
 * A single persistent MonoBehaviour wraps the HeroCraftSDK Products API. On Awake it registers the
 * purchase and product-info callbacks, loads the stored "any in-app bought" flag and requests
 * product info, then caches ProductInfo objects built from the latest reply. PurchaseProduct
 * writes the product type onto the cached info and stores the cart type in a field, then asks the
 * SDK to buy. The purchase callback raises PurchaseCompleted, persists the first-success flag and,
 * on success, sends the name, price and currency to three analytics trackers. The cart type is
 * state shared between PurchaseProduct and that callback, and it is cleared after every outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Utils;
using HeroCraftSDK.API;
using HeroCraftSDK.Extern;
using UnityEngine;

/// <summary>
/// Manager override api calls from HeroCraftSDK
/// Event for product purchase results
/// send purchases informations to analytics
/// </summary>
public class PaymentManager : MonoBehaviour
{
    /// <summary>
    /// Raised with the newly built list each time the SDK returns a non-null product array.
    /// </summary>
    public event Action<List<ProductInfo>> ProductsInfoReceived;

    // Event on purchase of any product.
    // string - product name
    // bool - purchase state
    public event Action<string, bool> PurchaseCompleted;

    /// <summary>
    /// Only the first Awake sets this; later instances log an error and register nothing.
    /// </summary>
    private static PaymentManager s_instance;

    private bool m_isAnyInAppBought;

    private const string c_isAnyInAppBoughtKey = "InApps.IsAnyInAppBought";
    private List<ProductInfo> m_productsInfo;
    /// <summary>
    /// Holds the cart type of the purchase in flight and is read by SendPurchaseToAnalytics. A
    /// second PurchaseProduct call made before the callback overwrites it.
    /// </summary>
    private string m_currentCartType = string.Empty;

    public static PaymentManager Instance
    {
        get { return s_instance; }
    }

    public bool IsAnyInAppBought
    {
        get { return m_isAnyInAppBought; }
        // The setter writes through to PlayerPrefs, so the flag persists across sessions. Awake
        // loads the backing field directly, which skips this write.
        private set
        {
            m_isAnyInAppBought = value;
            PlayerPrefsHelper.SetBool(c_isAnyInAppBoughtKey, m_isAnyInAppBought);
        }
    }

    public class ProductInfo
    {
        public ProductInfo(HeroCraftSDK.API.Products.Product product)
        {
            ProductName = product.Name;
            double price = 0.0;
            // Parses with the current culture. On failure the price stays 0 and only an error is
            // logged.
            if (!double.TryParse(product.Price, out price))
            {
                Debug.LogError("Can't parse product price. Parsing value: " + product.Price);
            }
            Price = price;
            // The format "#.00" drops the leading zero, so 0.99 becomes ".99" and 0 becomes ".00".
            // The decimal separator follows the current culture.
            PriceText = Price.ToString("#.00");
            CurrencyCode = product.Currency;

            // PurchaseProduct fills in Type later.
            Type = string.Empty;
        }

        public string ProductName { get; private set; }
        public double Price { get; private set; }
        public string PriceText { get; private set; }
        public string CurrencyCode { get; private set; }
        public string Type { get; set; }

        public override string ToString()
        {
            return string.Format("Id = {0}, Price = {1}, CurrencyCode = {2}",
                ProductName, Price, CurrencyCode);
        }
    }

    void Awake()
    {
        // Unity's bool test on an Object is false for a destroyed object, so a new instance can
        // take over if the earlier one was destroyed.
        if (s_instance)
        {
            Debug.LogError("Attempt to initialize singleton " + name + " second time.");
        }
        else
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);

            // The callbacks are registered before RequestProductsInfo so that the reply has
            // somewhere to go.
            Products.SetPurchaseCB(PurchaseCallback);
            Products.SetProductInfoCB(ProductsInfoCallback);

            // The empty list exists before any reply arrives, so the lookups in PurchaseProduct
            // and SendPurchaseToAnalytics run against an empty list rather than null.
            m_productsInfo = new List<ProductInfo>();

            m_isAnyInAppBought = PlayerPrefsHelper.GetBool(c_isAnyInAppBoughtKey, false);

            RequestProductsInfo();
        }
    }

    public void PurchaseProduct(string productName, string productType, string cartType)
    {
        Debug.Log("PurchaseProduct: productName = " + productName);

        // Save type for product
        ProductInfo product = m_productsInfo.FirstOrDefault(p => p.ProductName == productName);
        // The type is stored only if product info has already arrived; otherwise the analytics
        // event reports the empty default type.
        if (product != null)
        {
            product.Type = productType;
        }

        // The SDK index is resolved by name. A negative index is treated as not purchasable and is
        // reported at once as a failed purchase.
        int productIndex = Products.GetProductByName(productName).Id;
        Debug.Log("PurchaseProduct: productIndex = " + productIndex);

        // Set before Purchase so that the callback's analytics can read it.
        m_currentCartType = cartType;
        if (productIndex >= 0)
        {
            Products.Purchase(productIndex, null);
        }
        else
        {
            Debug.LogError("PurchaseProduct: can't purchase product by index = " + productIndex);
            RaisePurchaseCompleted(productName, false);
            m_currentCartType = string.Empty;
        }
    }

    public void RequestProductsInfo()
    {
        Debug.Log("PaymentManager - RequestProductsInfo");
        Products.RequestProductsInfo();
    }

    /// <summary>
    /// Called after purchase attempt completed
    /// It may be Purchased, Error or Restored
    /// </summary>
    private void PurchaseCallback(int productIndex, DataTypes.PurchaseStates state, Dictionary<string, string> additionalParams)
    {
        Debug.LogFormat("PurchaseCallback: product = {0}, state = {1}", productIndex, state);

        // Only Purchased counts as success. Every other state, Restored included, raises
        // PurchaseCompleted with false.
        bool success = state == DataTypes.PurchaseStates.Purchased;
        string productName = Products.GetProductByID(productIndex).Name;
        // Subscribers are notified before the flag and the analytics are updated.
        RaisePurchaseCompleted(productName, success);

        if (success)
        {
            // The guard limits the PlayerPrefs write to the first success.
            if (!IsAnyInAppBought)
            {
                IsAnyInAppBought = true;
            }

            SendPurchaseToAnalytics(productName);
        }

        // Cleared on every outcome. On success SendPurchaseToAnalytics has already cleared it.
        m_currentCartType = string.Empty;
    }

    private void ProductsInfoCallback(Products.Product[] products)
    {
        Debug.Log("PaymentManager - ProductsInfoCallback");
        if (products == null)
        {
            Debug.Log("PaymentManager - products collection is null");
            return;
        }

        // The whole list is replaced, so Type values set by earlier PurchaseProduct calls are
        // lost.
        m_productsInfo = new List<ProductInfo>(
            products.Select(p => new ProductInfo(p))
            );

        // The delegate is copied before the null check, so an unsubscribe made between the check
        // and the call cannot leave it null.
        Action<List<ProductInfo>> handler = ProductsInfoReceived;
        if (handler != null) handler(m_productsInfo);
    }

    /// <summary>
    /// Send all available purchase analytics
    /// </summary>
    private void SendPurchaseToAnalytics(string productName)
    {
        ProductInfo product = m_productsInfo.Find(p => p.ProductName == productName);
        if (product == null)
        {
            Debug.LogError("Can't find product info by product id " + productName);
            // Falls back to info built from a default Product so the analytics events still fire.
            // Their name, price and currency then come from whatever a default Product holds.
            product = new ProductInfo(new Products.Product());
        }

        AnalyticsManager.Instance.MobileAppTracking.PurchaseEvent(product.ProductName, product.Price, product.CurrencyCode);
        AnalyticsManager.Instance.Herocraft.PurchaseEvent(product.ProductName, product.Price, product.CurrencyCode);
        // Only GameAnalytics receives the product type and the cart type.
        AnalyticsManager.Instance.GameAnalytics.PurchaseEvent(product.ProductName, product.Price, product.CurrencyCode, product.Type, m_currentCartType);

        m_currentCartType = string.Empty;
    }

    private void RaisePurchaseCompleted(string productName, bool success)
    {
        Action<string, bool> handler = PurchaseCompleted;
        if (handler != null) handler(productName, success);
    }
}

// Stand-in for the maker's SDK (billing, sign-in, social network, promo codes and remote settings), which
// can't be had: a plain stand-in written from its callers. The start or a test gives it its products,
// remote settings and promo bonuses, and says whether the SDK starts and the login succeeds. Billing
// answers unpaid; only a test's own call (Products.AnswerPaid) makes it answer Purchased.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using HeroCraftSDK.Extern.DataTypes;

namespace HeroCraftSDK.Extern.DataTypes
{
    public enum ErrorCodes
    {
        All_OK,
        Failed
    }
}

namespace HeroCraftSDK.API
{
    public static class DataTypes
    {
        public enum PurchaseStates
        {
            Purchased,
            Error,
            Restored
        }
    }

    public enum SocialNetworks
    {
        Unknown,
        GooglePlay,
        GameCenter
    }

    public static class Core
    {
        private static Action<bool> s_initCallback;

        public static bool InitSucceeds { get; set; } = true;

        public static void RegisterInitCallback(Action<bool> callback)
        {
            s_initCallback = callback;
        }

        public static void Initialize(string appKey, bool debug, int arg0, int arg1, int arg2, bool flag0, bool flag1)
        {
            Debug.Log("SDK initialized: " + InitSucceeds);
            s_initCallback?.Invoke(InitSucceeds);
        }

        internal static void Reset()
        {
            s_initCallback = null;
            InitSucceeds = true;
            Promo.s_bonusesCallback = null;
            Properties.s_values.Clear();
            Products.Reset();
            SocialNetwork.Reset();
        }
    }

    public static class Promo
    {
        internal static Action<Dictionary<string, string>> s_bonusesCallback;

        public static void SetBonusesCB(Action<Dictionary<string, string>> callback)
        {
            s_bonusesCallback = callback;
        }

        // A redeemed code's bonuses, handed to the registered callback as the service would.
        public static void RedeemCode(Dictionary<string, string> bonuses)
        {
            s_bonusesCallback?.Invoke(bonuses);
        }
    }

    public static class Properties
    {
        internal static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();

        public static void Set(string key, string value)
        {
            s_values[key] = value;
        }

        public static string Get(string key, string defaultValue)
        {
            string value;
            return s_values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(Get(key, null), out value) ? value : defaultValue;
        }
    }

    public static class Products
    {
        public class Product
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Price { get; set; }
            public string Currency { get; set; }
        }

        private static Product[] s_store = new Product[0];
        private static Action<int, DataTypes.PurchaseStates, Dictionary<string, string>> s_purchaseCallback;
        private static Action<Product[]> s_productInfoCallback;

        internal static bool AnswerPaid { get; set; }

        public static void SetStore(params Product[] products)
        {
            s_store = products;
        }

        public static void SetPurchaseCB(Action<int, DataTypes.PurchaseStates, Dictionary<string, string>> callback)
        {
            s_purchaseCallback = callback;
        }

        public static void SetProductInfoCB(Action<Product[]> callback)
        {
            s_productInfoCallback = callback;
        }

        public static void RequestProductsInfo()
        {
            s_productInfoCallback?.Invoke(s_store.ToArray());
        }

        public static Product GetProductByName(string name)
        {
            return s_store.FirstOrDefault(p => p.Name == name) ?? new Product { Id = -1, Name = name };
        }

        public static Product GetProductByID(int id)
        {
            return s_store.FirstOrDefault(p => p.Id == id) ?? new Product { Id = -1 };
        }

        public static void Purchase(int id, byte[] tag)
        {
            DataTypes.PurchaseStates state = AnswerPaid ? DataTypes.PurchaseStates.Purchased : DataTypes.PurchaseStates.Error;
            Debug.Log("Store: purchase of product " + id + " answered " + state);
            s_purchaseCallback?.Invoke(id, state, new Dictionary<string, string>());
        }

        internal static void Reset()
        {
            s_store = new Product[0];
            s_purchaseCallback = null;
            s_productInfoCallback = null;
            AnswerPaid = false;
        }
    }

    // One player's account on each network; the login answers as LoginSucceeds says.
    public static class SocialNetwork
    {
        private static readonly Dictionary<SocialNetworks, Dictionary<int, int>> s_achievements = new Dictionary<SocialNetworks, Dictionary<int, int>>();
        private static readonly Dictionary<SocialNetworks, Dictionary<int, int>> s_scores = new Dictionary<SocialNetworks, Dictionary<int, int>>();
        private static readonly HashSet<SocialNetworks> s_loggedIn = new HashSet<SocialNetworks>();
        private static Action<ErrorCodes, byte[]> s_loginCallback;
        private static Action<ErrorCodes, Dictionary<int, int>, byte[]> s_syncCallback;

        public static bool LoginSucceeds { get; set; } = true;

        public static void SetLoginCB(Action<ErrorCodes, byte[]> callback)
        {
            s_loginCallback = callback;
        }

        public static void SetSyncAchievementsCB(Action<ErrorCodes, Dictionary<int, int>, byte[]> callback)
        {
            s_syncCallback = callback;
        }

        public static bool NetworkSupported(SocialNetworks network)
        {
            return network != SocialNetworks.Unknown;
        }

        public static void Login(SocialNetworks network, byte[] tag)
        {
            if (LoginSucceeds)
            {
                s_loggedIn.Add(network);
            }
            s_loginCallback?.Invoke(LoginSucceeds ? ErrorCodes.All_OK : ErrorCodes.Failed, tag);
        }

        // Keeps the progress sent, and answers with the network's whole table.
        public static void SyncAchievements(SocialNetworks network, Dictionary<int, int> achievements, byte[] tag)
        {
            if (!s_loggedIn.Contains(network))
            {
                s_syncCallback?.Invoke(ErrorCodes.Failed, null, tag);
                return;
            }
            Dictionary<int, int> table = Achievements(network);
            foreach (KeyValuePair<int, int> achievement in achievements)
            {
                table[achievement.Key] = achievement.Value;
            }
            s_syncCallback?.Invoke(ErrorCodes.All_OK, new Dictionary<int, int>(table), tag);
        }

        public static void SubmitScores(int table, int score, SocialNetworks network, byte[] tag)
        {
            if (s_loggedIn.Contains(network))
            {
                Scores(network)[table] = score;
            }
        }

        public static Dictionary<int, int> Achievements(SocialNetworks network)
        {
            return Table(s_achievements, network);
        }

        public static Dictionary<int, int> Scores(SocialNetworks network)
        {
            return Table(s_scores, network);
        }

        private static Dictionary<int, int> Table(Dictionary<SocialNetworks, Dictionary<int, int>> tables, SocialNetworks network)
        {
            if (!tables.ContainsKey(network))
            {
                tables[network] = new Dictionary<int, int>();
            }
            return tables[network];
        }

        internal static void Reset()
        {
            s_achievements.Clear();
            s_scores.Clear();
            s_loggedIn.Clear();
            s_loginCallback = null;
            s_syncCallback = null;
            LoginSucceeds = true;
        }
    }
}

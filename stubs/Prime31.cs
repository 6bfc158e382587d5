// Stand-in for the Prime31 plugins for the Google Play billing and games services. Billing never
// charges on this machine: a purchase answers unpaid, unless a test's own call sets testPays. The
// games service signs in at once and keeps each board's best score in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;
    }

    public class GoogleSkuInfo
    {
        public string productId;
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;

        internal static void reset()
        {
            billingSupportedEvent = null;
            queryInventorySucceededEvent = null;
            queryInventoryFailedEvent = null;
            purchaseSucceededEvent = null;
            purchaseFailedEvent = null;
        }

        internal static void billingSupported() => billingSupportedEvent?.Invoke();
        /// <summary>
        /// The owned-purchases list is always empty here; the plugin returns the player's owned
        /// purchases in it.
        /// </summary>
        internal static void inventory(List<GoogleSkuInfo> skus) => queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), skus);
        internal static void inventoryFailed(string error) => queryInventoryFailedEvent?.Invoke(error);
        internal static void purchased(GooglePurchase purchase) => purchaseSucceededEvent?.Invoke(purchase);
        internal static void purchaseFailed(string error, int response) => purchaseFailedEvent?.Invoke(error, response);
    }

    public static class GoogleIAB
    {
        /// <summary>Only a test's own call sets this; then a purchase is paid.</summary>
        public static bool testPays;
        static bool ready;

        internal static void reset()
        {
            testPays = ready = false;
            GoogleIABManager.reset();
        }

        /// <summary>The store answers on a later frame, as the plugin's messages do.</summary>
        public static void init(string publicKey) => Engine.post(() =>
        {
            ready = true;
            GoogleIABManager.billingSupported();
        });

        /// <summary>
        /// Each sku carries only its product id here; the plugin's sku info also has price, title
        /// and description.
        /// </summary>
        public static void queryInventory(string[] skus)
        {
            if (ready)
                GoogleIABManager.inventory(skus.Select(s => new GoogleSkuInfo { productId = s }).ToList());
            else
                GoogleIABManager.inventoryFailed("billing is not set up");
        }

        public static void purchaseProduct(string sku)
        {
            Debug.Log("billing purchase " + sku);
            if (ready && testPays)
                GoogleIABManager.purchased(new GooglePurchase { productId = sku });
            else
                GoogleIABManager.purchaseFailed("unpaid: no store on this machine", 1);
        }

        /// <summary>
        /// Only logs here; the plugin reports the consume back through consume events on its
        /// manager, which this stub lacks.
        /// </summary>
        public static void consumeProduct(string sku) => Debug.Log("billing consumed " + sku);
    }

    public static class GPGManager
    {
        public static event Action<string> authenticationSucceededEvent;
        public static event Action<string> authenticationFailedEvent;
        public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
        public static event Action<string, string> submitScoreFailedEvent;

        internal static void reset()
        {
            authenticationSucceededEvent = authenticationFailedEvent = null;
            submitScoreSucceededEvent = null;
            submitScoreFailedEvent = null;
        }

        internal static void authenticated(string player) => authenticationSucceededEvent?.Invoke(player);
        internal static void submitted(string board, Dictionary<string, object> report) => submitScoreSucceededEvent?.Invoke(board, report);
        internal static void submitFailed(string board, string error) => submitScoreFailedEvent?.Invoke(board, error);
    }

    public static class PlayGameServices
    {
        static bool signedIn;
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        internal static void reset()
        {
            signedIn = false;
            best.Clear();
            GPGManager.reset();
        }

        /// <summary>
        /// Sign-in never fails here, so authenticationFailedEvent is never raised, unlike the
        /// plugin, where sign-in can fail.
        /// </summary>
        public static void authenticate()
        {
            signedIn = true;
            GPGManager.authenticated("player");
        }

        public static bool isSignedIn() => signedIn;

        /// <summary>Only tests call it, to reach the signed-out path.</summary>
        public static void signOut() => signedIn = false;

        public static void submitScore(string leaderboardId, long score, string metadata)
        {
            if (!signedIn)
            {
                GPGManager.submitFailed(leaderboardId, "not signed in");
                return;
            }
            best.TryGetValue(leaderboardId, out long old);
            best[leaderboardId] = Math.Max(old, score);
            GPGManager.submitted(leaderboardId, new Dictionary<string, object> { { "score", best[leaderboardId] } });
        }

        /// <summary>
        /// Only logs the kept scores; the plugin opens the leaderboards screen.
        /// </summary>
        public static void showLeaderboards() =>
            Debug.Log("leaderboards " + string.Join(", ", best.Select(b => b.Key + " " + b.Value)));
    }
}

// Stand-in for the maker's helper SDK (not the SDK): ads, purchases, game-service sign-in,
// analytics, attribution and push. Nothing leaves the machine: each call prints what it would send
// or show. The store answers unpaid (Cancel) and nothing is owned; only a test's own call, through
// StoreAnswer or Got_NonConsumItemList, makes it answer Success or own an item.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class GOS_AppHelper : MonoBehaviour
{
    public enum PurchaseResult
    {
        Success,
        Cancel,
        Failed,
        SignatureInvalid,
        NotInitialized
    }

    static GOS_AppHelper instance;

    /// <summary>One helper a scene: a new scene gets a new one.</summary>
    public static GOS_AppHelper Instance
    {
        get
        {
            if (instance == null || instance.destroyed)
            {
                instance = new GameObject("GOS_AppHelper").AddComponent<GOS_AppHelper>();
            }
            return instance;
        }
    }

    public List<string> Got_NonConsumItemList = new List<string>();
    public PurchaseResult StoreAnswer = PurchaseResult.Cancel;
    public GoogleMobileAds.Api.BannerView bannerView;
    public bool isLoginGPGS_AGC { get; private set; }
    public bool isViewInterAdsAble { get; private set; }
    bool isStoreReady;

    static void Print(string line)
    {
        Console.WriteLine(line);
    }

    public void InitHelper(string appKey, Action onInitialized)
    {
        Print("Helper: initialised");
        onInitialized();
    }

    public void HomeButtonClick_AOS(bool quit)
    {
        Print("Helper: home button");
    }

    // Analytics and attribution
    public void AppsFlyer_SendInfo(string devKey, string appleAppId, string appId)
    {
        Print("AppsFlyer: started for " + appId);
    }

    public void FA_Init()
    {
        Print("FA: initialised");
    }

    public void FB_Init()
    {
        Print("FB: initialised");
    }

    public void FA_SetUserId(string userId)
    {
        Print("FA: user " + userId);
    }

    public void FA_SetUserProperty(string name, string value)
    {
        Print("FA: user property " + name + "=" + value);
    }

    public void FA_LogEvent(string eventName, Firebase.Analytics.Parameter[] parameters)
    {
        Print("FA " + eventName + string.Concat(parameters.Select(parameter => " " + parameter)));
    }

    public void FB_LogEvent(string eventName, Dictionary<string, object> parameters)
    {
        Print("FB " + eventName + string.Concat(parameters.Select(pair => " " + pair.Key + "=" + pair.Value)));
    }

    // Push
    public void Init_LocalPushUse()
    {
        Print("Push: permission asked");
    }

    public void LocalPushSend(long afterSeconds, int id, string title, string message)
    {
        Print("Push: '" + title + "' in " + afterSeconds + " s (id " + id + ")");
    }

    public void LocalPushCalcelAll()
    {
        Print("Push: all cancelled");
    }

    // Ads
    public void Init_AdMobRewardAds(string androidUnitId, string iosUnitId)
    {
        Print("Ads: reward ads initialised");
    }

    public void Init_AdMobInterstitialAds(string androidUnitId, string iosUnitId)
    {
        Print("Ads: interstitial ads initialised");
        isViewInterAdsAble = true;
    }

    public void Init_AdMobBannerAds(string androidUnitId, string iosUnitId, GoogleMobileAds.Api.AdSize size, GoogleMobileAds.Api.AdPosition position)
    {
        Print("Ads: banner initialised");
        bannerView = new GoogleMobileAds.Api.BannerView();
    }

    public void SetVisibleBannerAds(bool visible)
    {
        Print(visible ? "Ads: banner shown" : "Ads: banner hidden");
    }

    public void ShowInterAds(Action<bool> onClosed)
    {
        Print("Ads: interstitial shown");
        onClosed?.Invoke(true);
    }

    // Purchases
    public void IAP_Init(Dictionary<string, bool> products, Action<PurchaseResult, Product> onUnfinishedPurchase)
    {
        Print("IAP: store ready for " + string.Join(", ", products.Keys));
        isStoreReady = true;
    }

    public bool IsInitialized()
    {
        return isStoreReady;
    }

    public void IAP_BuyProductID(string productId, Action<PurchaseResult, Product> onResult)
    {
        PurchaseResult result = isStoreReady ? StoreAnswer : PurchaseResult.NotInitialized;
        Print("IAP: buy " + productId + " -> " + result);
        if (result == PurchaseResult.Success)
        {
            Got_NonConsumItemList.Add(productId);
            onResult(result, new Product(productId, "receipt-" + productId));
        }
        else
        {
            onResult(result, null);
        }
    }

    public void IAP_FinishPurchase(string productId)
    {
        Print("IAP: finished " + productId);
    }

    /// <summary>Answers Success for each owned item, else Cancel once.</summary>
    public void IAP_RestorePurchase(Action<PurchaseResult, Product> onResult)
    {
        Print("IAP: restore, " + Got_NonConsumItemList.Count + " owned");
        foreach (string productId in Got_NonConsumItemList.ToArray())
        {
            onResult(PurchaseResult.Success, new Product(productId, "receipt-" + productId));
        }
        if (Got_NonConsumItemList.Count == 0)
        {
            onResult(PurchaseResult.Cancel, null);
        }
    }

    // Game services
    public void Init_GPGS_AGC(Action<bool> onResult)
    {
        Print("GameService: signed in");
        isLoginGPGS_AGC = true;
        onResult?.Invoke(true);
    }

    public void GPGS_AGC_SendLeaderboardScore(long score, string leaderboardId)
    {
        Print("GameService: score " + score + " to " + leaderboardId);
    }

    public void GPGS_AGC_UnlockAchievement(string achievementId, float progress)
    {
        Print("GameService: achievement " + achievementId + " " + progress);
    }

    public void GPGS_AGC_ShowAchievementUI()
    {
        Print("GameService: achievements shown");
    }

    public void GPGS_AGC_ShowLeaderboardUI(string leaderboardId)
    {
        Print("GameService: leaderboard shown");
    }
}

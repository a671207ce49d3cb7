/*
 * Drives Tapjoy offers and videos for three player actions: free gold from the offer wall, opening
 * a chest, and watching a video to enter training. Results go to the game through EventManager
 * events and an error callback. Each tap entry point stores the caller's callback, checks the
 * network, records the pending action in userTapAction, and then either connects or shows a
 * placement at once. A successful connect requests the balance and creates both placements, and
 * the balance reply shows the placement for the pending action or, when detectChangeInBalance is
 * set, turns the growth in balance into a gold reward. Video completion and resuming the app
 * finish the chest, training and free-gold flows.
 */
using System;
using System.Collections.Generic;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TapjoyHandler : MonoBehaviour
{
    /// <summary>
    /// Set by GetCurrentBalance so that the next balance reply is treated as a reward check instead
    /// of the first fetch after connecting.
    /// </summary>
    private bool detectChangeInBalance;
    /// <summary>
    /// Becomes true after the first balance reply that is not a reward check; until then
    /// OnUserTapFreeGold fetches the balance instead of showing the offer wall.
    /// </summary>
    private bool balanceInited;
    /// <summary>
    /// Callback of the most recent tap entry point, reused by connect failure and by placements
    /// shown from the balance reply.
    /// </summary>
    private Action<Constants.Error> globalCallBack;
    private static TapjoyHandler ins;
    private bool isConnected;
    /// <summary>
    /// Placement whose content was available but not yet loaded when asked for;
    /// HandlePlacementContentReady shows it once that placement reports ready.
    /// </summary>
    private Constants.PlacementName requestViewWhenContentReady = Constants.PlacementName.None;
    /// <summary>
    /// Action the player started whose result is still pending; preUserTapAction keeps the value
    /// seen at the last balance reply so TryFetchReward can resume a free-gold check.
    /// </summary>
    private Constants.Tapjoy_UserTapAction userTapAction = Constants.Tapjoy_UserTapAction.None;
    private Constants.Tapjoy_UserTapAction preUserTapAction = Constants.Tapjoy_UserTapAction.None;

    private string androidSDKKey = "YOUR_ANDROID_SDK_KEY";
    private string iosSDKKey = "YOUR_IOS_SDK_KEY";
    /// <summary>
    /// Filled on a successful connection with the free-gold and chest placements, which
    /// FindPlacement looks up by name.
    /// </summary>
    List<TJPlacement> listPlacements = new List<TJPlacement>();
    public static TapjoyHandler Ins
    {
        get
        {
            return ins;
        }
    }

	

	private void Awake()
    {
        // Only the first instance is stored in the static field; later instances leave it
        // unchanged.
        if (ins == null)
        {
            ins = GetComponent<TapjoyHandler>();
        }
    }

    private void HandlePlatformConnect()
    {
        // Connects with androidSDKKey; the outcome arrives through HandleConnectSuccess or
        // HandleOnConnectFailure.
        Tapjoy.Connect(androidSDKKey);
    }

    private void GetCurrentBalance()
    {
        // The flag is set before the request so HandleBalanceResponseSuccess treats the reply as a
        // reward check.
        detectChangeInBalance = true;
        Tapjoy.GetCurrencyBalance();
    }

    void Start()
    {
        // Subscribes to the SDK's static events; every later step of the flows runs from these
        // handlers.
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        Tapjoy.OnConnectFailure += HandleOnConnectFailure;
        Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
        Tapjoy.OnGetCurrencyBalanceResponse += HandleBalanceResponseSuccess;
        Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleBalanceResponseFailed;
        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TJPlacement.OnContentReady += HandlePlacementContentReady;
        TJPlacement.OnContentShow += HandlePlacementContentShow;
        TJPlacement.OnVideoComplete += HandleVideoComplete;
    }

    private void HandleEarnedCurrency(string currencyName, int amount)
    {
        // Only positive amounts are passed on as an offer-wall reward.
        if(amount > 0)
        {
            EventManager.fire(Constants.ZCEvent.TapjoyOfferWallComplete.ToString(), amount);
        }
    }

    private void HandleVideoComplete(TJPlacement placement)
    {
        // The chest and training flows share the TapOpenChest placement, so the pending action
        // decides which completion event fires; this is the only place those two actions are reset
        // to None.
        if (userTapAction == Constants.Tapjoy_UserTapAction.TapOpenChest || userTapAction == Constants.Tapjoy_UserTapAction.TapWatchVideoForEnterTraining) 
        {
            if (userTapAction == Constants.Tapjoy_UserTapAction.TapOpenChest)
            {
                EventManager.fire(Constants.ZCEvent.TapjoyOpenChestComplete.ToString());
            }
            else
            {
                if (userTapAction == Constants.Tapjoy_UserTapAction.TapWatchVideoForEnterTraining)
                {
                    EventManager.fire(Constants.ZCEvent.TapjoyWatchVideoForTrainingComplete.ToString());
                }
            }

            userTapAction = Constants.Tapjoy_UserTapAction.None;
        }
    }

    private void HandleOnConnectFailure()
    {
        if(globalCallBack != null)
        {
            globalCallBack(Constants.Error.CanNotConnectToAdServer);
        }
    }

    private void HandleBalanceResponseFailed(string errorMessage)
    {
        GameUtils.Ins.ShowDialogCannotConnectToAdServer();
    }

    private void HandleBalanceResponseSuccess(string currencyName, int balance)
    {
        if (detectChangeInBalance)
        {
            detectChangeInBalance = false;
            // The reward is the growth since the saved balance, e.g. saved 100 and reply 150 gives
            // 50; it is reported only for a pending free-gold action, but the saved balance is
            // updated either way.
            var offerWallCompletedBalance = balance - PlayerSave.Ins.TapjoyBalance;

            if (userTapAction == Constants.Tapjoy_UserTapAction.TapFreeGold)
            {
                EventManager.fire(Constants.ZCEvent.TapjoyOfferWallComplete.ToString(), offerWallCompletedBalance);
            }

            PlayerSave.Ins.TapjoyBalance = balance;
        }
        else
        {
            // First balance after connecting: store it as the baseline, then continue the action
            // that triggered the connection.
            balanceInited = true;
            PlayerSave.Ins.TapjoyBalance = balance;

            if(userTapAction == Constants.Tapjoy_UserTapAction.TapFreeGold)
            {
                ShowPlacement(Constants.PlacementName.TapFreeGold, globalCallBack);
            }
            else
            {
                if(userTapAction == Constants.Tapjoy_UserTapAction.TapOpenChest || userTapAction == Constants.Tapjoy_UserTapAction.TapWatchVideoForEnterTraining)
                {
                    ShowPlacement(Constants.PlacementName.TapOpenChest, globalCallBack);
                }
            }
        }
        // Chest and training actions stay pending until HandleVideoComplete; any other action ends
        // here after being kept in preUserTapAction.
        preUserTapAction = userTapAction;
        if (userTapAction != Constants.Tapjoy_UserTapAction.TapOpenChest && userTapAction != Constants.Tapjoy_UserTapAction.TapWatchVideoForEnterTraining)
        {
            userTapAction = Constants.Tapjoy_UserTapAction.None;
        }
        // Schedules a save because TapjoyBalance may have changed.
        Controller.Ins.SchedulePlayerSave();
    }

    private void ShowPlacement(Constants.PlacementName placementToShow, Action<Constants.Error> callBack = null)
    {
        var p = FindPlacement(placementToShow);

        // Three outcomes: loaded content is shown now, available but unloaded content is queued in
        // requestViewWhenContentReady, and otherwise the callback receives
        // Tapjoy_ContentNotAvailable.
        if (p.IsContentAvailable())
        {
            if (p.IsContentReady())
            {
                p.ShowContent();
            }
            else
            {
                requestViewWhenContentReady = placementToShow;
            }
        }
        else
        {
            if(callBack != null)
            {
                callBack(Constants.Error.Tapjoy_ContentNotAvailable);
            }
        }
    }

    internal void OnUserTapOpenChest(Action<Constants.Error> callBack)
    {
        // Stored before the network check so that later SDK handlers report to this caller.
        globalCallBack = callBack;

        if (Utils.IsInternetReachable() == false)
        {
            callBack(Constants.Error.NoInternetConnection);
            return;
        }

        userTapAction = Constants.Tapjoy_UserTapAction.TapOpenChest;

        // When not yet connected, the placement is shown later by the balance reply that follows a
        // successful connection.
        if (isConnected == false)
        {
            HandlePlatformConnect();
        }
        else
        {
            if (isConnected == true)
            {
                ShowPlacement(Constants.PlacementName.TapOpenChest, callBack);
            }
        }
    }

    private void HandlePlacementContentShow(TJPlacement placement)
    {
        // Requests fresh content as soon as a placement shows, so the next tap can find it ready.
        placement.RequestContent();
    }

    private void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
    }

    private void HandlePlacementContentReady(TJPlacement placement)
    {
        // Matches by placement name so only the queued placement is shown, and clears the queue
        // after showing it.
        if (requestViewWhenContentReady != Constants.PlacementName.None && placement.GetName() == requestViewWhenContentReady.ToString())
        {
            placement.ShowContent();
            requestViewWhenContentReady = Constants.PlacementName.None;
        }
    }

    void HandleConnectSuccess()
    {
        isConnected = true;

        // The reply to this request is the first balance, which stores the baseline and resumes
        // the pending action.
        Tapjoy.GetCurrencyBalance();

        // Both placements are created and preloaded; the training flow reuses the TapOpenChest
        // one.
        TJPlacement p = TJPlacement.CreatePlacement(Constants.PlacementName.TapFreeGold.ToString());
        p.RequestContent();
        TJPlacement p2 = TJPlacement.CreatePlacement(Constants.PlacementName.TapOpenChest.ToString());
        p2.RequestContent();

        listPlacements.Add(p);
        listPlacements.Add(p2);
    }

    /// <summary>
    /// Linear search by name; logs an error and returns null when no placement matches.
    /// </summary>
    TJPlacement FindPlacement(Constants.PlacementName name)
    {
        foreach(var p in listPlacements)
        {
            if(p.GetName() == name.ToString())
            {
                return p;
            }
        }

        Debug.LogError("error");
        return null;
    }

    internal void OnUserTapFreeGold(Action<Constants.Error> callBack)
    {
        globalCallBack = callBack;

        if (Utils.IsInternetReachable() == false)
        {
            callBack(Constants.Error.NoInternetConnection);
            return;
        }

        userTapAction = Constants.Tapjoy_UserTapAction.TapFreeGold;

        if(isConnected == false)
        {
            HandlePlatformConnect();
        }
        else
        {
            if(isConnected == true)
            {
                // The offer wall is shown only after a baseline balance exists, so the reward
                // difference can be computed when the player returns.
                if (balanceInited == false)
                {
                    Tapjoy.GetCurrencyBalance();
                }
                else
                {
                    ShowPlacement(Constants.PlacementName.TapFreeGold, callBack);
                }
            }
        }
    }

    /// <summary>
    /// Pairs a placement with request, availability and ready flags.
    /// </summary>
    class TapjoyPlacement
    {
        public TJPlacement tjPlacement;
        public bool isRequestSuccess;
        public bool isAvailable;
        public bool isReady;

        public TapjoyPlacement(TJPlacement p)
        {
            tjPlacement = p;
        }
    }

    internal void TrackPurchaseGoogle(string receipt)
    {
        Tapjoy.TrackPurchaseInGooglePlayStore(receipt);
    }

    internal void TrackPurchaseApple(string productID, string isoCurrencyCode, double price, string transactionID)
    {
        Tapjoy.TrackPurchaseInAppleAppStore(productID, isoCurrencyCode, price, transactionID);
    }

    private void OnApplicationPause(bool pause)
    {
        // Only resuming matters; pausing does nothing.
        if (pause)
        {
            return;
        }

        if (userTapAction == Constants.Tapjoy_UserTapAction.None)
        {
            return;
        }

        // Returning from the offer wall: shows a waiting dialog and checks the balance five
        // seconds later, so earned currency shows up as a reward difference.
        if (userTapAction == Constants.Tapjoy_UserTapAction.TapFreeGold)
        {
            DialogMan.Ins.ShowWaiting(true, 10);

            Invoker.invoke(() =>
            {
                GetCurrentBalance();
            }, 5f);
        }
    }

    public void OnUserTapWatchVideoForTraining(Action<Constants.Error> callBack)
    {
        globalCallBack = callBack;

        if (Utils.IsInternetReachable() == false)
        {
            callBack(Constants.Error.NoInternetConnection);
            return;
        }

        userTapAction = Constants.Tapjoy_UserTapAction.TapWatchVideoForEnterTraining;

        if (isConnected == false)
        {
            HandlePlatformConnect();
        }
        else
        {
            if (isConnected == true)
            {
                ShowPlacement(Constants.PlacementName.TapOpenChest, callBack);
            }
        }
    }

    /// <summary>
    /// Repeats the free-gold balance check when the last action seen in a balance reply was free
    /// gold.
    /// </summary>
    internal void TryFetchReward()
    {
        if(preUserTapAction == Constants.Tapjoy_UserTapAction.TapFreeGold)
        {
            userTapAction = preUserTapAction;
            GetCurrentBalance();
        }
    }
}

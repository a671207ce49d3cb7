/*
 * Drives the world map screen. On Start it runs a daily-login streak check once per process run,
 * places a LevelChoose marker for each mission to show, and wires each button to fire a named
 * EventManager event or open a dialog. OnEnable refreshes the bouncing exclamation marks on the
 * quest, achievement and coupon buttons, then schedules remote-data and next-popup checks half a
 * second later. Start, the one-second countdown handler and the bought-sale handler all use
 * btnSale and hide it once the sale is over. Listeners added in Start are removed in OnDestroy,
 * and the RankUp listener added in OnEnable is removed in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WorldMapScene : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value when the scene reloads. The daily-login block runs at most
    /// once per process run, on the first Start where no tutorial is available.
    /// </summary>
    static bool processDailyLogin = true;

    /// <summary>
    /// Stored as a field because OnOneSecond and OnboughtSaleOffTesla hide it after Start has
    /// finished.
    /// </summary>
    Button btnSale;

    void Start ()
    {
        if (processDailyLogin && !TutorialHandler.Ins.IsTutorialAvailable())
        {
            processDailyLogin = false;

            // Reset daily login
            int currentDay = Utils.GetCurrentDayOfYear() - 1;
            // currentDay starts as yesterday's day of year (today 100 gives 99). It is then
            // passed, with the saved last login day, through TesterComp, and TesterComp's result
            // replaces it.
            currentDay = TesterComp.Ins.ForceShowDialogDailyBonus(currentDay, PlayerSave.Ins.LastLoginDay);

            // A last login of yesterday extends the streak by one. Once the streak goes past the
            // number of daily bonus entries, for example 8 with 7 entries, it wraps back to 1.
            if (PlayerSave.Ins.LastLoginDay == currentDay)
            {
                // Last login yesterday
                ++PlayerSave.Ins.LoginStreak;
				int dailyLen = Configurator.Ins.GetDailyBonusCfg().Count;
                if (PlayerSave.Ins.LoginStreak > dailyLen)
                {
                    PlayerSave.Ins.LoginStreak = 1; // reset month streak
                }
            }
            else if (PlayerSave.Ins.LastLoginDay < currentDay)
            {
                // Didn't login for more than 1 day
                PlayerSave.Ins.LoginStreak = 1; // reset streak
                // A gap of more than one day restarts the streak at 1 and clears the claimed
                // count. A last login of today leaves both values untouched.
                PlayerSave.Ins.ClaimedLoginStreak = 0;
            }

            // The dialog opens only when the saved day is not today, so restarting the app later
            // on the same day does not show it again.
            if (PlayerSave.Ins.LastLoginDay != Utils.GetCurrentDayOfYear ())
            {
                DialogDailyBonus dailyLogin = DialogMan.Ins.CreateDialogDailyLogin ();
            }

            // Today's day is saved and persisted straight away, and the top menu is refreshed so
            // it shows the new values.
            PlayerSave.Ins.LastLoginDay = Utils.GetCurrentDayOfYear();
            PlayerSave.Ins.Save();

            TopMenu.Ins.UpdateView();
        }

        // Placed before the button wiring so the level markers exist whatever happens to the
        // buttons afterwards.
        ShowMission();

        //--------------------------------------
        Button btnWeaponShop = Utils.FindDeepChild(transform, "btnWeaponShop").GetComponent<Button>();
        // Each button is looked up by name anywhere under this transform. A click fires an event
        // named by the enum's string, sometimes with a payload, such as "gold" for the store.
        btnWeaponShop.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.UI_Click_WeaponShop.ToString(), null); });

        Button btnStore = Utils.FindDeepChild(transform, "btnStore").GetComponent<Button>();
        btnStore.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "gold"); });

        Button btnMainBase = Utils.FindDeepChild(transform, "btnMainBase").GetComponent<Button>();
        btnMainBase.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.UI_ToMainBase.ToString(), null); });

        Button btnMainBaseDefense = Utils.FindDeepChild(transform, "btnMainBaseDefense").GetComponent<Button>();
        btnMainBaseDefense.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.UI_ToMainBaseDefense.ToString(), null); });

        Button btnQuest = Utils.FindDeepChild(transform, "btnQuest").GetComponent<Button>();
        btnQuest.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.UI_ToQuestScene.ToString(), null); });

        Button btnTraining = Utils.FindDeepChild(transform, "btnTraining").GetComponent<Button>();
        btnTraining.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.UI_ToTraining.ToString(), null); });

        // Starts the UpdateTrainingCount loop one second from now. That method then reschedules
        // itself every second.
        Invoke("UpdateTrainingCount", 1f);

        Button btnArchievement = Utils.FindDeepChild(transform, "btnArchievement").GetComponent<Button>();
        btnArchievement.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.ToArchievement.ToString(), null); });

        Button btnCoupon = Utils.FindDeepChild(transform, "btnCoupon").GetComponent<Button>();
        btnCoupon.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.ToCouponScene.ToString(), null); });

        Button btnInviteFriend = Utils.FindDeepChild(transform, "btnInviteFriend").GetComponent<Button>();
        btnInviteFriend.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.ToInviteFriendScene.ToString(), null); });

        Button btnEvent = Utils.FindDeepChild(transform, "btnEvent").GetComponent<Button>();
        // The event button starts hidden. Its listener is still attached, so it only does
        // something if other code shows the button.
        btnEvent.gameObject.SetActive(false);
        btnEvent.onClick.AddListener(() => { DialogFirstTimeCharge popup = DialogMan.Ins.CreateDialogFirstTimeCharge(); });

        Button btnTest = Utils.FindDeepChild(transform, "btnTest").GetComponent<Button>();
        btnTest.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.TestEvent.ToString(), null); });

        Button btnDailyLogin = Utils.FindDeepChild(transform, "btnDailyLogin").GetComponent<Button>();
        btnDailyLogin.onClick.AddListener(() => { DialogDailyBonus popup = DialogMan.Ins.CreateDialogDailyLogin(); });

        Button btnQuickPlay = Utils.FindDeepChild(transform, "btnQuickPlay").GetComponent<Button>();
        btnQuickPlay.onClick.AddListener(() =>
        {
            // Quick play uses the first index in the mission list. Indices start at 0 and levels
            // at 1, so index 0 becomes level 1 before TesterComp can adjust it. An empty list
            // makes the click do nothing.
            List<int> missionIdx = GameUtils.Ins.GetListMissionIdxToShow();
            if (missionIdx.Count > 0)
            {
                int level = missionIdx[0] + 1;
                level = TesterComp.Ins.MakeQuickPlayLevel(level);
                Controller.Ins.SetChooseMapLevel(level);
                EventManager.fire(Constants.ZCEvent.OnQuickPlay.ToString(), level);
            }
        });

        btnSale = Utils.FindDeepChild(transform, "btnSale").GetComponent<Button>();
        // The sale button is shown and pulses only while the sale is available; otherwise it is
        // hidden.
        if (Controller.Ins.IsTeslaSaleAvailable())
        {
            btnSale.gameObject.SetActive(true);
            btnSale.onClick.AddListener(() => { DialogMan.Ins.CreateDialogSaleOff(); });

            GameObject effectObj = Utils.FindDeepChild(transform, "SaleFx").gameObject;
            Fx.SetBounceRepeat(effectObj, 1.1f, 0.15f, 2f);
        }
        else
        {
            btnSale.gameObject.SetActive(false);
        }
        //--------------------------------------
        // Designer tool box
        Transform desigerToolBox = Utils.FindDeepChild(transform, "DesignerToolBox");
        // The designer tool box is hidden by default and shown only when TesterComp asks for it.
        desigerToolBox.gameObject.SetActive(false);
        if (TesterComp.Ins.IsShowDesignerTooBox())
        {
            desigerToolBox.gameObject.SetActive(true);
            var btnPlay = Utils.FindDeepChild(desigerToolBox, "btnPlay").GetComponent<Button>();
            btnPlay.onClick.AddListener(() =>
            {
                string levelStr = Utils.FindDeepChild(desigerToolBox, "LevelNum").GetComponent<Text>().text;
                // Empty level text is ignored. Any other text that is not a number makes int.Parse
                // throw.
                if (levelStr != string.Empty)
                {
                    int level = int.Parse(levelStr);
                    EventManager.fire(Constants.ZCEvent.OnChooseLevel.ToString(), level);
                }
            });

            var btnResetData = Utils.FindDeepChild(desigerToolBox, "btnResetData").GetComponent<Button>();
            btnResetData.onClick.AddListener(() =>
            {
                PlayerSave.Ins.Reset();
            });

            var btnAddMoney = Utils.FindDeepChild(desigerToolBox, "btnAddMoney").GetComponent<Button>();
            btnAddMoney.onClick.AddListener(() =>
            {
                Controller.Ins.AddMoney();
            });

            var btnShowDebug = Utils.FindDeepChild(desigerToolBox, "btnShowDebug").GetComponent<Button>();
            btnShowDebug.onClick.AddListener(() =>
            {
                ZDebug.Ins.Show();
            });
        }
        //--------------------------------------
        if (!TutorialHandler.Ins.IsTutorialAvailable())
        {
            // Outside the tutorial, the sale popup opens on its own only when Controller allows
            // it. The flag records that it has been shown.
            if (Controller.Ins.CanPopupTeslaSale())
            {
                DialogMan.Ins.CreateDialogSaleOff();
                Controller.Ins.showedPopupTeslaSale = true;
            }
        }

        if (TutorialHandler.Ins.IsTutorialAvailable())
        {
            EventManager.fire(Constants.ZCEvent.FirstTimePlay.ToString(), null);
        }
        // These two listeners stay registered until OnDestroy removes them.
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnOneSecond.ToString(), OnOneSecond);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnboughtSaleOffTesla.ToString(), OnboughtSaleOffTesla);
    }

    void OnboughtSaleOffTesla(object obj)
    {
        btnSale.gameObject.SetActive(false);
    }

    void OnOneSecond(object obj)
    {
        if (Controller.Ins.IsTeslaSaleAvailable())
        {
            // Remaining time is the sale length minus the seconds elapsed since the sale began.
            // For example, 86400 − 3600 = 82800, shown as 23 : 00 : 00. TimeSpan.Hours leaves out
            // whole days, so a duration of a day or more shows only the remainder.
            int remainSeconds = Configurator.Ins.GetMaxSaleOffTeslaTimeInSeconds() - (Utils.GetSecondSineEpoch() - PlayerSave.Ins.TimeStartToSaleOffTesla);

            System.TimeSpan time = new System.TimeSpan(0, 0, remainSeconds);
            Utils.FindDeepChild(transform, "SaleTime").GetComponent<CText>().SetText(Utils.PaddingZero(time.Hours, 2) + " : " + Utils.PaddingZero(time.Minutes, 2) + " : " + Utils.PaddingZero(time.Seconds, 2));
        }
        else
        {
            // Once the sale is no longer available, the countdown stops updating and the button is
            // hidden.
            btnSale.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.OnOneSecond.ToString(), OnOneSecond);
        EventManager.removeListener(Constants.ZCEvent.OnboughtSaleOffTesla.ToString(), OnboughtSaleOffTesla);
    }

    void OnEnable()
    {
        Button btnQuest = Utils.FindDeepChild(transform, "btnQuest").GetComponent<Button>();
        GameObject goQuestExcMark = Utils.FindDeepChild(btnQuest.transform, "ExclamationMark").gameObject;

        // Any tween still running on the mark is cancelled first. This includes the pending
        // delayed call from BounceExclamationMark, so re-enabling the screen does not stack bounce
        // loops.
        LeanTween.cancel(goQuestExcMark);
        if (IsQuestRedDotAvailable())
        {
            goQuestExcMark.SetActive(true);
            BounceExclamationMark(goQuestExcMark);
        }
        else
        {
            goQuestExcMark.SetActive(false);
        }

        //------------------
        Button btnArchievement = Utils.FindDeepChild(transform, "btnArchievement").GetComponent<Button>();
        GameObject goArchievementExcMark = Utils.FindDeepChild(btnArchievement.transform, "ExclamationMark").gameObject;

        LeanTween.cancel(goArchievementExcMark);
        if (IsArchievementRedDotAvailable())
        {
            goArchievementExcMark.SetActive(true);
            BounceExclamationMark(goArchievementExcMark);
        }
        else
        {
            goArchievementExcMark.SetActive(false);
        }

        //------------------
        Button btnCoupon = Utils.FindDeepChild(transform, "btnCoupon").GetComponent<Button>();
        GameObject goCouponExcMark = Utils.FindDeepChild(btnCoupon.transform, "btnCouponExclamationMark").gameObject;

        LeanTween.cancel (goCouponExcMark);
        if (IsCouponRedDotAvailable ())
        {
            goCouponExcMark.SetActive (true);
            BounceExclamationMark (goCouponExcMark);
        }
        else
        {
            goCouponExcMark.SetActive (false);
        }

        // Rank-up dialogs are only handled while this screen is enabled, because OnDisable removes
        // this listener.
        EventManager.registerIfNotRegister(Constants.ZCEvent.RankUp.ToString(), ShowRankUp);

        Invoker.invoke(() =>
            {
                // After half a second, pending remote settings are applied once. The flag is then
                // cleared so the update does not run again.
                if (ZCRemoteSettings.Ins != null
                && ZCRemoteSettings.Ins.IsDataAvailable())
                {
                    Controller.Ins.UpdateRemoteData();
                    ZCRemoteSettings.Ins.SetDataAvailable(false);
                }
            }, 0.5f
        );

        Invoker.invoke(() =>
        {
            // The next queued popup is requested only when no dialog is open.
            if (DialogMan.Ins.IsPopupActive() == false)
            {
                EventManager.fire(Constants.ZCEvent.NextPopup.ToString(), null);
            }
        }, 0.5f);
    }

    void OnDisable ()
    {
        EventManager.removeListener(Constants.ZCEvent.RankUp.ToString(), ShowRankUp);
    }

    void ShowRankUp(object data)
    {
        // The payload must be a boxed int; any other type makes this cast throw.
        int rank = (int)data;
        var okDialog = DialogMan.Ins.CreateOKDialog();
        okDialog.SetText("Congratulation you have reached rank {0}", new string [] { rank + ""});
    }

    /// <summary>
    /// Plays one bounce, then schedules itself again after 2 seconds on the same object. The chain
    /// stops when the object is null or inactive, or when LeanTween.cancel removes the pending
    /// call.
    /// </summary>
    void BounceExclamationMark (GameObject go)
    {
        if (go == null || go.activeSelf == false)
        {
            return;
        }

        Fx.SetBounce(go);
        LeanTween.delayedCall(go, 2, () =>
            {
                BounceExclamationMark (go);
            }
        );
    }

    /// <summary>
    /// For each mission index it loads the map for level idx + 1 and places a LevelChoose under
    /// "P_" plus the map name. A mission whose map name has no matching holder would fail here.
    /// </summary>
    void ShowMission ()
    {
        List<int> missionIdx = GameUtils.Ins.GetListMissionIdxToShow();
        foreach (var idx in missionIdx)
        {
            MapDataParser.Map map = Configurator.Ins.GetMapData(idx + 1);
            string mapName = map.mapName;
            Transform parent = Utils.FindDeepChild(transform, "P_" + mapName);
            GameObject go = (ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.LevelChoose.ToString()) as GameObject);
            LevelChoose lv = Instantiate(go).GetComponent<LevelChoose>();
            lv.Init(idx + 1);
            lv.transform.SetParent(parent);
            lv.transform.localScale = Vector3.one;
            lv.transform.position = Vector3.zero;
            // The local position, set last, decides where the marker finally sits: 26 units below
            // its holder.
            lv.GetComponent<RectTransform> ().localPosition = new Vector3 (0, -26, 0);
        }

        // An extra marker initialised with -1 goes under P_Massacre once at least one mission is
        // finished.
        if (PlayerSave.Ins.GetListFinishedMissionIdx().Count > 0)
        {
            Transform parent = Utils.FindDeepChild(transform, "P_Massacre");
            GameObject go = (ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.LevelChoose.ToString()) as GameObject);
            LevelChoose lv = Instantiate(go).GetComponent<LevelChoose>();
            lv.Init(-1);
            lv.transform.SetParent(parent);
            lv.transform.localScale = Vector3.one;
            lv.transform.position = Vector3.zero;
            lv.GetComponent<RectTransform> ().localPosition = new Vector3 (0, -26, 0);
        }
    }

    void UpdateTrainingCount ()
    {
        // Unity's overloaded null check is true once the component has been destroyed. This stops
        // the loop from touching the destroyed scene.
        if (this == null)
        {
            return;
        }
        // Remaining trainings are the maximum minus the milestones already recorded, for example 5
        // − 2 = 3.
        int count = Configurator.Ins.GetMaxTrainingCount() - PlayerSave.Ins.GetListTrainingMileStone().Count;
        Utils.FindDeepChild(transform, "TrainingCount").GetComponent<CText>().SetText(count + "", false);

        Invoke("UpdateTrainingCount", 1);
    }

    bool IsQuestRedDotAvailable ()
    {
        // Returns true on the first quest that is finished but not claimed. An empty quest list
        // gives false.
        List<QuestModel> listQuest = MissionHandler.Ins.GetPlayerQuest();
        foreach (var quest in listQuest)
        {
            if (GameUtils.Ins.IsQuestFinishedButNotClaimed(quest))
            {
                return true;
            }
        }

        return false;
    }

    bool IsArchievementRedDotAvailable ()
    {
        // Same early-exit scan as the quest check, applied to every achievement config.
        List<Configurator.ArchievementCfg> listArchievementCfg = Configurator.Ins.GetListArchievementCfg();
        foreach (var archievementCfg in listArchievementCfg)
        {
            if (GameUtils.Ins.IsArchievementCompleteAndNotClaimed(archievementCfg))
            {
                // Already completed but not claimed
                return true;
            }
        }

        return false;
    }

    bool IsCouponRedDotAvailable ()
    {
        // Amounts are added up across all coupon items, so the red dot shows whenever the total is
        // above zero, even if some items hold zero.
        var listPlayerCoupon = GameUtils.Ins.GetListPlayerCouponItems ();
        int amount = 0;
        foreach (var item in listPlayerCoupon)
        {
            amount += item.amount;
        }

        return amount > 0;
    }
}

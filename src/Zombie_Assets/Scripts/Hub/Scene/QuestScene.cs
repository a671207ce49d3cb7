/*
 * Builds the daily quest list each time the panel is enabled and handles its buttons. OnEnable
 * clears the container, orders quests as finished-but-unclaimed, then in-progress, then claimed,
 * and instantiates one QuestItem row per quest with a Claimed, Go or red claim button. Claiming
 * and a successful friend invite call OnEnable again, so the list is rebuilt from MissionHandler's
 * quests rather than patched. A separate claim-all button unlocks once enough quests carry today's
 * claim day and pays out once per day.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public class QuestScene : MonoBehaviour
{
    public Transform questContainer;
    public Button btnClaimAllQuest;
    public CText completeDailyQuestReward;
    void OnEnable()
    {
        // Destroy takes effect at the end of the frame, so the old rows disappear then rather than
        // before the new rows are added.
        foreach (Transform child in questContainer)
        {
            Destroy(child.gameObject);
        }

        completeDailyQuestReward.SetText(Configurator.Ins.GetClaimAllDailyQuestRewardGold() + "", false);
        List<QuestModel> questModelList = MissionHandler.Ins.GetPlayerQuest();
        // Works on a copy so the removals below leave MissionHandler's list untouched.
        List<QuestModel> questModelListSorted = new List<QuestModel>(questModelList);
        List<QuestModel> questModelWaitToClaim = new List<QuestModel>();
        List<QuestModel> questClaimed = new List<QuestModel>();

        // Iterates backwards so RemoveAt does not shift indices not yet visited; as a result both
        // pulled-out lists are in reverse of the original order, e.g. A,B,C with A and C finished
        // gives C, A, then B.
        for (int i = questModelListSorted.Count - 1; i >= 0;i--)
        {
            var questModel = questModelListSorted[i];
            if (GameUtils.Ins.IsQuestFinishedButNotClaimed(questModel))
            {
                questModelWaitToClaim.Add(questModel);
                questModelListSorted.RemoveAt(i);

            }
            else if (GameUtils.Ins.IsQuestClaimed(questModel))
            {
                questClaimed.Add(questModel);
                questModelListSorted.RemoveAt(i);
            }
        }

        // Final order: waiting-to-claim, then the quests left in the copy, then the claimed ones.
        questModelWaitToClaim.AddRange(questModelListSorted);
        questModelWaitToClaim.AddRange(questClaimed);

        for (var i = 0; i < questModelWaitToClaim.Count; i++)
        {

            // Declared inside the loop, so each click lambda below captures its own quest rather
            // than the last one.
            var iQuestModel = questModelWaitToClaim[i];
            var iTemplate = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/QuestItem")) as GameObject;
            iTemplate.transform.SetParent(questContainer);
            iTemplate.transform.localPosition = Vector3.zero;
            iTemplate.transform.localScale = Vector3.one;
            Utils.FindDeepChild(iTemplate.transform, "Title").GetComponent<CText>()
                .SetText(iQuestModel.questName, true);
            Utils.FindDeepChild(iTemplate.transform, "Count").GetComponent<CText>()
                .SetText("(" + iQuestModel.currentCount + "/" + iQuestModel.countRequire + ")", false);
            CText reward = Utils.FindDeepChild(iTemplate.transform, "Amount").GetComponent<CText>();
            Image rewardIcon = Utils.FindDeepChild(iTemplate.transform, "Icon").GetComponent<Image>();
            // Dollar wins when both rewards are positive; with neither, the prefab's amount and
            // icon stay as they are.
            if (iQuestModel.rewardDollar > 0)
            {
                reward.SetText(iQuestModel.rewardDollar + "", true);
                rewardIcon.sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + Mapping.GetMoneySpriteName(Constants.MoneyType.Cash));
            }
            else if (iQuestModel.rewardGold > 0)
            {
                reward.SetText(iQuestModel.rewardGold + "", true);
                rewardIcon.sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + Mapping.GetMoneySpriteName(Constants.MoneyType.Gold));
            }
            Button btnClaim = Utils.FindDeepChild(iTemplate.transform, "btnClaim").GetComponent<Button>();
            Button btnClaimRed = Utils.FindDeepChild(iTemplate.transform, "btnClaimRed").GetComponent<Button>();
            btnClaim.gameObject.SetActive(false);
            btnClaimRed.gameObject.SetActive(false);

            CText txt = Utils.FindDeepChild(btnClaim.transform, "CText").GetComponent<CText>();
            
            // The button state comes from claimDay and the counts: stamped today shows a disabled
            // Claimed, reaching countRequire shows the red claim button, anything else shows Go.
            if (iQuestModel.claimDay == Utils.GetCurrentDayOfYear())
            {
                btnClaim.gameObject.SetActive(true);
                txt.SetText("Claimed", true);
                btnClaim.interactable = false;
            }
            else if (iQuestModel.currentCount >= iQuestModel.countRequire)
            {
                btnClaimRed.gameObject.SetActive(true);
                // Clears any listeners already on the prefab's button before wiring this quest.
                btnClaimRed.onClick.RemoveAllListeners();
                btnClaimRed.onClick.AddListener(() => OnClickClaim(iQuestModel));
            }
            else
            {
                btnClaim.gameObject.SetActive(true);
                txt.SetText("Go", true);
                btnClaim.onClick.RemoveAllListeners();
                btnClaim.onClick.AddListener(() => OnClickGo(iQuestModel));
            }
        }

        CheckAllDailyQuestClaimable();
    }

    void OnClickGo(QuestModel iQuestModel)
    {
        // Quest types not listed in these branches do nothing when Go is pressed.
        if (iQuestModel.questType == Constants.QuestType.InviteFriends)
        {
            // Initialises the Facebook SDK on first use; both paths end in OnInitFBComplete, which
            // opens the app invite dialog.
            if (!FB.IsInitialized)
            {
                FB.Init(OnInitFBComplete);
            }
            else
            {
                OnInitFBComplete();
            }
        }
        else if (iQuestModel.questType == Constants.QuestType.WinMission
            || iQuestModel.questType == Constants.QuestType.DismemberLeg
            || iQuestModel.questType == Constants.QuestType.DismemberArm
            || iQuestModel.questType == Constants.QuestType.UseGrenade
            || iQuestModel.questType == Constants.QuestType.UseMedkit)
        {
            // Takes the first mission index and adds one, so index 0 becomes level 1; with an
            // empty list Go does nothing.
            List<int> levelList = GameUtils.Ins.GetListMissionIdxToShow();
            if (levelList.Count > 0)
            {
                Controller.Ins.SetChooseMapLevel(levelList[0] + 1);
                EventManager.fire(Constants.ZCEvent.OnChooseLevel.ToString(), levelList[0] + 1);
            }
        }
        else if (iQuestModel.questType == Constants.QuestType.PlayTraining)
        {
            EventManager.fire(Constants.ZCEvent.UI_ToTraining.ToString());
        }
        else if (iQuestModel.questType == Constants.QuestType.Charge)
        {
            EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "gold");
        }
        else if (iQuestModel.questType == Constants.QuestType.UpgradeWeapon)
        {
            EventManager.fire(Constants.ZCEvent.UI_Click_WeaponShop.ToString());
        }
    }

    void OnInitFBComplete()
    {
        FB.Mobile.AppInvite(
                        new Uri("https://fb.me/APP_LINK_ID"),
                        callback: AppInviteResult);
    }

    void AppInviteResult(IAppInviteResult result)
    {
        // Only a completed, non-cancelled invite counts, and it counts as exactly one friend
        // before the list is rebuilt.
        if (result.Error == null && !result.Cancelled)
        {
            MissionHandler.Ins.OnInviteFriend(1);
            OnEnable();
        }
    }

    void HandleResult(IAppRequestResult result)
    {
        if (result == null)
        {
            Debug.LogError("error result null");
            return;
        }
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.LogError(result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("user canceled : " + result.RawResult);
        }
        else
        {
            int count = 0;
            foreach (var friendId in result.To)
            {
                count++;
            }
            if (count > 0)
            {
                MissionHandler.Ins.OnInviteFriend(count);
                OnEnable();
            }
        }
    }

    void OnClickClaim(QuestModel questModel)
    {
        // Negative rewards are clamped to 0, so only positive amounts are added.
        PlayerSave.Ins.AddGold(questModel.rewardGold > 0 ? questModel.rewardGold : 0);
        PlayerSave.Ins.AddDollar(questModel.rewardDollar > 0 ? questModel.rewardDollar : 0);
        // Stamping claimDay before the rebuild is what makes the row show Claimed if the rebuilt
        // list holds this same model.
        questModel.claimDay = Utils.GetCurrentDayOfYear();

        TopMenu.Ins.UpdateView();

        // Saves after both currencies and the claim day have changed, then redraws the list.
        PlayerSave.Ins.Save();
        OnEnable();
    }

    /// <summary>
    /// Example: with a configured count of 3, two quests claimed today leave the button disabled
    /// and the third claim enables it; once paid, the stored claim-all day keeps it disabled for
    /// the rest of that day.
    /// </summary>
    private void CheckAllDailyQuestClaimable()
    {
        int curDay = Utils.GetCurrentDayOfYear();
        if (PlayerSave.Ins.GetClaimAllDailyQuest() == curDay)
        {
            btnClaimAllQuest.interactable = false;
            return;
        }
        List<QuestModel> questModelList = MissionHandler.Ins.GetPlayerQuest();
        int count = 0;
        foreach (var questModel in questModelList)
        {
            if (questModel.claimDay == curDay)
            {
                count++;
            }
        }
        if (count >= Configurator.Ins.GetDailyQuestClaimCount())
        {
            btnClaimAllQuest.interactable = true;
            btnClaimAllQuest.onClick.RemoveAllListeners();
            // curDay is the day captured when the panel was enabled, and that is what gets stored;
            // the button is disabled first so a second press cannot pay again.
            btnClaimAllQuest.onClick.AddListener(() =>
            {
                int rw = Configurator.Ins.GetClaimAllDailyQuestRewardGold();
                btnClaimAllQuest.interactable = false;
                PlayerSave.Ins.SetClaimAllDailyQuest(curDay);
                PlayerSave.Ins.AddGold(rw);
                PlayerSave.Ins.Save();
                TopMenu.Ins.UpdateView();
            });
        }
        else
        {
            btnClaimAllQuest.onClick.RemoveAllListeners();
            btnClaimAllQuest.interactable = false;
        }
    }
}

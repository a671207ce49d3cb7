/*
 * Drives a reward panel for sharing the game's store link on Facebook. On enable it labels each
 * target child with the friend count and gold of its share tier, sets the progress slider and
 * claim button, and allows sharing only while the last tier is unmet and no share was made today.
 * A successful share raises the share count, records the day, refreshes the panel and schedules a
 * save. Claiming pays the current tier's gold and advances the reward index. Invite-based
 * counterparts work the same way using the invite config list and invite counters.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class InviteFriendScene : MonoBehaviour
{
    public Transform targets;
    public Slider slider;
    public CText txtRewardGold;
    public Button btnClaim;
    public Button btnShare;

    /// <summary>
    /// There must be no more target children than share config entries, since child i is labelled
    /// from entry i.
    /// </summary>
    void OnEnable()
    {
        List<Configurator.InviteFriendCfg> listSFBCfg = Configurator.Ins.GetListShareFBCfg();
        for (int i = 0; i < targets.childCount; ++i)
        {
            SetInviteTarget(targets.GetChild(i), listSFBCfg[i]);
        }
        SetSliderAndClaimInfoForSharing();
        HandleEnableShareButton();

        btnShare.onClick.RemoveAllListeners();
        btnShare.onClick.AddListener(delegate {
            // Checked in order: no internet shows a dialog; an uninitialized SDK is initialized
            // with the share as its completion callback; otherwise the share starts at once.
            if (!Utils.IsInternetReachable())
            {
                GameUtils.Ins.ShowDialogNoInternetConnection();
                return;
            }

            if (!FB.IsInitialized)
            {
                FB.Init(this.OnInitFBComplete);
                return;
            }


            OnInitFBComplete();
        });

    }

    void HandleEnableInviteButton()
    {
        if (PlayerSave.Ins.InvitedFriendsCount >= Configurator.Ins.GetListInviteFriendCfg()[Configurator.Ins.GetListShareFBCfg().Count - 1].friendNum)
        {
            btnShare.interactable = false;
        }
        else
        {
            btnShare.interactable = true;
        }
    }

    private void OnInitFBComplete()
    {
        FB.ShareLink(new System.Uri("https://play.google.com/store/apps/details?id=com.solbevo.zc"),
              "This game is awsome. Check it out", "So f***ing scary!!", null,
              callback: ShareLinkResult);
    }

    void HandleEnableShareButton()
    {
        // The last tier's friendNum is the share total after which sharing stops for good.
        if (PlayerSave.Ins.ShareCount >= Configurator.Ins.GetListShareFBCfg()[Configurator.Ins.GetListShareFBCfg().Count - 1].friendNum)
        {
            btnShare.interactable = false;
        }
        else if (PlayerSave.Ins.LastShareDay == Utils.GetCurrentDayOfYear()) {
            btnShare.interactable = false;
        }
        else
        {
            btnShare.interactable = true;
        }
    }

    /// <summary>
    /// Cancelled shares and shares that fail leave every counter unchanged.
    /// </summary>
    private void ShareLinkResult(IShareResult result)
    {
        if (result.Cancelled)
        {
            return;
        }

        if (result.Error == null)
        {
            PlayerSave.Ins.ShareCount++;
            PlayerSave.Ins.LastShareDay = Utils.GetCurrentDayOfYear();
            HandleEnableShareButton();
            SetSliderAndClaimInfoForSharing();
            Controller.Ins.SchedulePlayerSave();
        }
    }

    private void SetSliderAndClaimInfoForSharing()
    {
        List<Configurator.InviteFriendCfg> listSFBCfg = Configurator.Ins.GetListShareFBCfg();
        // The claim index is clamped to the last tier. For example, with 3 tiers and a reward
        // index of 3, the last tier's gold is still shown, and maxPharse below disables claiming.
        int claimIdx = Mathf.Min(PlayerSave.Ins.RewardForShareIdx, listSFBCfg.Count - 1);

        // Progress is measured against the last tier: 4 shares against a last tier of 10 gives
        // 0.4, capped at 1.
        float sliderValue = Math.Min((float)PlayerSave.Ins.ShareCount / listSFBCfg[listSFBCfg.Count - 1].friendNum, 1);
        slider.value = sliderValue;
        txtRewardGold.SetText(listSFBCfg[claimIdx].rewardGold.GetUnsecureValue<int>() + "");

        bool maxPharse = PlayerSave.Ins.RewardForShareIdx >= listSFBCfg.Count;
        bool canClaim = PlayerSave.Ins.ShareCount >= listSFBCfg[claimIdx].friendNum;

        if (maxPharse)
        {
            btnClaim.onClick.RemoveAllListeners();
            btnClaim.interactable = false;
        }
        else if (canClaim)
        {
            btnClaim.interactable = true;
            btnClaim.onClick.RemoveAllListeners();
            // The listener keeps this call's claimIdx; after paying, the recursive call rebinds
            // the button with the next tier's index.
            btnClaim.onClick.AddListener(delegate
            {
                PlayerSave.Ins.RewardForShareIdx += 1;
                PlayerSave.Ins.AddGold(listSFBCfg[claimIdx].rewardGold.GetSecureValue<int>());
                TopMenu.Ins.UpdateView();

                Controller.Ins.SchedulePlayerSave();
                SetSliderAndClaimInfoForSharing();
            });
        }
        else
        {
            btnClaim.interactable = false;
        }

    }

    private void AppInviteResult(IAppInviteResult result)
    {
        if (result.Error == null && !result.Cancelled)
        {
            MissionHandler.Ins.OnInviteFriend(1);
            SetSliderAndClaimInfo();
            HandleEnableShareButton();
        }
    }

    private void HandleResult(IAppRequestResult result)
    {
        if (result == null)
        {
            Debug.LogError("error result null");
            return;
        }

        if (!String.IsNullOrEmpty(result.Error))
        {
            Debug.LogError(result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("user canceled : " + result.RawResult);
        }
        else
        {
            // Counts the recipients in result.To and reports them to the mission system only when
            // there is at least one.
            int invitedCount = 0;
            foreach (string to in result.To)
            {
                invitedCount++;
            }
            if (invitedCount > 0)
            {
                MissionHandler.Ins.OnInviteFriend(invitedCount);
                SetSliderAndClaimInfo();
            }
        }
    }

    private void SetSliderAndClaimInfo()
    {
        List<Configurator.InviteFriendCfg> listIFCfg = Configurator.Ins.GetListInviteFriendCfg();
        int claimIdx = Mathf.Min(PlayerSave.Ins.ClaimedInviteFriendsCount, listIFCfg.Count - 1);

        float sliderValue = Math.Min((float)PlayerSave.Ins.InvitedFriendsCount / listIFCfg[listIFCfg.Count - 1].friendNum, 1);
        slider.value = sliderValue;
        txtRewardGold.SetText(listIFCfg[claimIdx].rewardGold.GetUnsecureValue<int>() + "");

        bool maxPharse = PlayerSave.Ins.ClaimedInviteFriendsCount >= listIFCfg.Count;
        bool canClaim = PlayerSave.Ins.InvitedFriendsCount >= listIFCfg[claimIdx].friendNum;

        if (maxPharse)
        {
            btnClaim.onClick.RemoveAllListeners();
            btnClaim.interactable = false;
        }
        else if (canClaim)
        {
            btnClaim.interactable = true;
            btnClaim.onClick.RemoveAllListeners();
            btnClaim.onClick.AddListener(delegate
            {
                PlayerSave.Ins.ClaimedInviteFriendsCount += 1;
                PlayerSave.Ins.AddGold(listIFCfg[claimIdx].rewardGold.GetSecureValue<int>());
                TopMenu.Ins.UpdateView();

                Controller.Ins.SchedulePlayerSave();
                SetSliderAndClaimInfo();
            });
        }
        else
        {
            btnClaim.interactable = false;
        }

    }

    /// <summary>
    /// Writes one tier's friend count and gold reward into a target's labels.
    /// </summary>
    private void SetInviteTarget(Transform target, Configurator.InviteFriendCfg inviteFriendCfg)
    {
        Utils.FindDeepChild(target, "FriendAmount").GetComponent<CText>().SetText(inviteFriendCfg.friendNum + "");
        Utils.FindDeepChild(target, "GoldReward").GetComponent<CText>().SetText(inviteFriendCfg.rewardGold.GetUnsecureValue<int>() + "");
    }
}

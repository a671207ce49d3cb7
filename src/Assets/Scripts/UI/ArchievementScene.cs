/*
 * Rebuilds the achievement list each time the panel is enabled, destroying old items and creating
 * one ArchievementItem per configured achievement. Claimable achievements come first, then those
 * in progress, then fully claimed ones. SetArchievementInfo fills an item from the player's
 * progress and wires its claim button, which pays the current tier's reward and redraws the same
 * item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class ArchievementScene : MonoBehaviour {

    public Transform archievementContainer;

    public class Archievement
    {
        public LanString title;
        public int rewardDollar;
        public int curLevelNum = 1;
      
    }
    void OnEnable()
    {
        foreach (Transform tr in archievementContainer)
        {
            Destroy(tr.gameObject);
        }

        var listArchievement = Configurator.Ins.GetListArchievementCfg();

        List<Configurator.ArchievementCfg> originalListArchievement =
            new List<Configurator.ArchievementCfg>(listArchievement);

        List<Configurator.ArchievementCfg> achievementComplete =
            new List<Configurator.ArchievementCfg>();

        List<Configurator.ArchievementCfg> achievementClaimedAll = new List<Configurator.ArchievementCfg>();

        // Walks backwards so RemoveAt never shifts an index not yet visited. This also reverses
        // order inside the claimable and claimed groups: config A, B, C with A and C claimable
        // lists C then A, while in-progress entries keep config order.
        for (int i = originalListArchievement.Count - 1; i >= 0; i--)
        {
            var archievement = originalListArchievement[i];

            if (GameUtils.Ins.IsArchievementCompleteAndNotClaimed(archievement))
            {
                achievementComplete.Add(archievement);
                originalListArchievement.RemoveAt(i);
            }else if (GameUtils.Ins.IsArchievementClaimed(archievement))
            {
                achievementClaimedAll.Add(archievement);
                originalListArchievement.RemoveAt(i);
            }
        }

        achievementComplete.AddRange(originalListArchievement);
        achievementComplete.AddRange(achievementClaimedAll);

        var go = ResourceLoader.Ins.Load<UnityEngine.Object>("UI/ArchievementItem", false);

        foreach (var archievement in achievementComplete)
        {
            var archievementGO = Instantiate(go) as GameObject;

            archievementGO.transform.SetParent(archievementContainer);
            archievementGO.transform.localPosition = Vector3.zero;
            archievementGO.transform.localScale = Vector3.one;

            SetArchievementInfo(archievementGO.transform, archievement);
        }
    }

    void SetArchievementInfo(Transform ar, Configurator.ArchievementCfg cfg)
    {
        var playerArchieve = GameUtils.Ins.GetPlayerArchievement(cfg);

        // Lights one skull per claimed tier plus one, e.g. claimedCount 1 lights two skulls; the
        // loop stops at that count or at the last child.
        var claimedCount = playerArchieve.claimedCount + 1;

        var accCount = 0;
        var yeloContainer = Utils.FindDeepChild(ar, "YelloSkullContainer").transform;

        foreach (Transform tr in yeloContainer)
        {
            if (accCount < claimedCount)
            {
                accCount++;
                tr.gameObject.SetActive(true);
            }
            else
            {
                break;
            }
        }

        // The tier index is capped at 2, so after the third claim the item keeps showing the last
        // target and reward.
        var rewardClaimedIndex = Mathf.Min(playerArchieve.claimedCount, 2);
        Utils.FindDeepChild(ar, "Title").GetComponent<CText>().SetText(cfg.title, cfg.targets[rewardClaimedIndex] + "");
        Utils.FindDeepChild(ar, "Price").GetComponent<CText>().SetText(cfg.rewardDollar[rewardClaimedIndex].GetUnsecureValue<int>() + "", true);
        // Progress fraction toward the current target, e.g. process 30 of target 50 gives 0.6.
        float sliderVal = (float)playerArchieve.process / cfg.targets[rewardClaimedIndex];
        Utils.FindDeepChild(ar, "Slider").GetComponent<Slider>().value = sliderVal;
        var btnClaim = Utils.FindDeepChild(ar, "btnClaim").GetComponent<Button>();
        var btnClaimRed = Utils.FindDeepChild(ar, "btnClaimRed").GetComponent<Button>();

        // Three claims exhaust the achievement, so neither claim button is shown.
        if (playerArchieve.claimedCount >= 3)
        {
            btnClaim.gameObject.SetActive(false);
            btnClaimRed.gameObject.SetActive(false);
            return;
        }

        var ableClaim = GameUtils.Ins.IsArchievementCompleteAndNotClaimed(cfg);
        // Exactly one of the two buttons is visible, and the red one is the active claim button.
        btnClaim.gameObject.SetActive(!ableClaim);
        btnClaimRed.gameObject.SetActive(ableClaim);
        btnClaimRed.interactable = ableClaim;

        if (btnClaimRed.interactable)
        {
            // Listeners are cleared first because each claim redraws the item, which would
            // otherwise add another handler.
            btnClaimRed.onClick.RemoveAllListeners();

            btnClaimRed.onClick.AddListener(() =>
            {
                // Pays the tier at claimedCount before incrementing it, then redraws so the next
                // tier's target and button state appear.
                PlayerSave.Ins.AddDollar(cfg.rewardDollar[playerArchieve.claimedCount].GetSecureValue<int>());
                playerArchieve.claimedCount++;
                Controller.Ins.SchedulePlayerSave();
                TopMenu.Ins.UpdateView();
                SetArchievementInfo(ar, cfg);
            });
        }
    }
}

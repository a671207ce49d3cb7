using UnityEngine;
using System.Collections.Generic;
using System;

public class GameUtils : MonoBehaviour
{
    static GameUtils ins = null;

    public static GameUtils Ins
    {
        get
        {
            return ins;
        }
    }

    void Awake()
    {
        if (ins == null)
        {
            // Only the first GameUtils to awake becomes the instance; later ones leave it
            // unchanged.
            ins = GetComponent<GameUtils>();
        }      
    }

	public void HandleTapjoyCallBack(Constants.Error error) {
		if (error == Constants.Error.NoInternetConnection) {
			Ins.ShowDialogNoInternetConnection();
		} else if (error == Constants.Error.CanNotConnectToAdServer) {
			Ins.ShowDialogCannotConnectToAdServer ();
		} else if (error == Constants.Error.Tapjoy_ContentNotAvailable) {
			Ins.ShowDialogContentIsNotAvailable();
		}
	}

	public void ShowDialogNoInternetConnection ()
	{
		var dialog = DialogMan.Ins.CreateOKDialog ();
		dialog.SetText ("Please check your internet connection");
	}

	internal void ShowDialogContentIsNotAvailable ()
	{
		var dialog = DialogMan.Ins.CreateOKDialog ();
		dialog.SetText ("Content is not avaiable right now. Please come back later.");
	}

	internal void ShowDialogCannotConnectToAdServer ()
	{
		var dialog = DialogMan.Ins.CreateOKDialog ();
		dialog.SetText ("Can not connect to ad server. Please come back later.");
	}

	internal void ShowDialogChargeError (string reason = "")
	{
		var dialog = DialogMan.Ins.CreateOKDialog ();
		if (reason == string.Empty) {
			dialog.SetText ("An Error occurred during processing. Please try again.");
		} else {
			dialog.SetText (reason);
		}
	}

	/// <summary>
	/// Scans missions from index 0 and stops at the first index with no map data or after 3
	/// unfinished missions. Only the first unfinished mission per map name is kept. Example: with
	/// mission 0 finished, missions 1 and 2 on map A and 3 on map B, the result is [1, 3]. Indices
	/// are 0-based; map data uses index + 1.
	/// </summary>
	public List<int> GetListMissionIdxToShow() {
		List<int> result = new List<int>();
		List<string> mapLoaded = new List<string>();
		int mapIdx = 0;
		int count = 0;
		while (true) {
			if (count >= 3) {
				break;
			}
			if (Configurator.Ins.GetMapData (mapIdx + 1) == null) {
				break;
			}
			if (PlayerSave.Ins.GetListFinishedMissionIdx ().Contains (mapIdx) == false) {	
				count++;
				var map = Configurator.Ins.GetMapData (mapIdx + 1);
				if (!mapLoaded.Contains (map.mapName)) {
					mapLoaded.Add (map.mapName);
					result.Add (mapIdx);
				}
			}
			mapIdx++;
		}
		return result;
	}

	/// <summary>
	/// Returns null when the player has no saved achievement of that type.
	/// </summary>
	public PlayerSave.ArchievementSave GetPlayerArchievement(Configurator.ArchievementCfg archievemtCfg) {
		foreach (var archieveSave in PlayerSave.Ins.GetListArchievement()) {
			if (archieveSave.type == archievemtCfg.type) {
				return archieveSave;
			}
		}
		return null;
	}

	public bool IsArchievementCompleteAndNotClaimed(Configurator.ArchievementCfg archieveCfg) {
		var archieveSave = GetPlayerArchievement(archieveCfg);
		// claimedCount counts claimed tiers, at most 3, and also indexes targets, so targets needs
		// at least 3 entries. Example: claimedCount 1, process 50, targets [10, 50, 100] gives
		// true.
		return (archieveSave.claimedCount < 3) && (archieveSave.process >= archieveCfg.targets[archieveSave.claimedCount]);
	}

	public bool IsQuestFinishedButNotClaimed(QuestModel questModel) {
		// A quest claimed on some earlier day becomes claimable again once its count meets the
		// requirement.
		if (questModel.currentCount >= questModel.countRequire && questModel.claimDay != Utils.GetCurrentDayOfYear()) {
			return true;
		}
		return false;
	}

	public bool IsQuestClaimed(QuestModel questModel) {
		return questModel.claimDay == Utils.GetCurrentDayOfYear();
	}

	internal bool IsArchievementClaimed (Configurator.ArchievementCfg archievementCfg)
	{		
		var savedArchie = GetPlayerArchievement(archievementCfg);
		return (savedArchie.claimedCount >= 3);
	}

	internal void ShowDialogInsufficientMoney (bool useDollar)
	{
		var dialog = DialogMan.Ins.CreateDialogYesNo ();
		string storeName = useDollar ? "cash" : "gold";
		if (useDollar) {
			dialog.SetText(new LanString("Insufficient dollar. Do you want to charge now ?"));
		} else {
			dialog.SetText(new LanString("Insufficient gold. Do you want to charge now ?"));
		}
		dialog.SetYesAction(() => {
			EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), storeName, false);
		});
	}

	internal List<PlayerSave.PlayerItem> GetListPlayerCouponItems ()
	{
		List<PlayerSave.PlayerItem> result = new List<PlayerSave.PlayerItem> ();
		var listCouponID = Ins.GetListCouponItemID ();
		foreach (var couponID in listCouponID) {
			var playerItem = PlayerSave.Ins.GetPlayerItem(couponID);
			if (playerItem != null) {
				result.Add(playerItem);
			}
		}
		return result;
	}

	internal List<Constants.ItemID> GetListCouponItemID ()
	{
		List<Constants.ItemID> result = new List<Constants.ItemID>();
		// Any ItemID whose name contains "Coupon" is treated as a coupon item.
		foreach (Constants.ItemID itemID in Enum.GetValues(typeof(Constants.ItemID))) {
			if (itemID.ToString().Contains("Coupon")) {
				result.Add(itemID);
			}
		}
		return result;
	}

	public string GetCouponBonus (Constants.ItemID couponItem)
	{
		// The bonus is read from the name's suffix; GetCouponBonusAmount must use the same
		// suffixes. Example: a name ending in "20" gives "+20%" here and 0.2 there.
		if (couponItem.ToString().EndsWith("10")) {
			return "+10%";
		}
		if (couponItem.ToString().EndsWith("20")) {
			return "+20%";
		}
		if (couponItem.ToString().EndsWith("30")) {
			return "+30%";
		}
		return string.Empty;
	}

	public float GetCouponBonusAmount (Constants.ItemID couponItem)
	{
		if (couponItem.ToString().EndsWith("10")) {
			return 0.1f;
		}
		if (couponItem.ToString().EndsWith("20")) {
			return 0.2f;
		}
		if (couponItem.ToString().EndsWith("30")) {
			return 0.3f;
		}
		return 0f;
	}

	public bool IsReachedDestination (UnityEngine.AI.NavMeshAgent agent, float stopingDst)
	{
		// Unity's == reports a destroyed component as null.
		if (this == null) {
            return false;
        }
		if (!agent.isActiveAndEnabled) {
            return false;
        }

        // remainingDistance is only meaningful once the path is no longer pending.
        if (!agent.pathPending)
        {					
            if (agent.remainingDistance <= stopingDst)
            {                
                // Arrival needs the agent within stopingDst and either without a path or fully
                // stopped.
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {
                    // Done
                    return true;
                }
            }
        }
        return false;
	}

	/// <summary>
	/// Returns true only when the action was deferred until IAP finishes initialising. It returns
	/// false both with no internet and when the action already ran. A new init starts only if none
	/// is in progress.
	/// </summary>
	public bool InitIAPBeforeAction (System.Action action)
	{		
		if (!Utils.IsInternetReachable()) {
			Ins.ShowDialogNoInternetConnection ();
			return false;
		}

		if (!IAP.Ins.getIsInited ()) {
			IAP.Ins.SetActionOnInitSuccess (action);
			IAP.Ins.setOnInitFailed ((reason) => {
				DialogMan.Ins.ShowWaiting (false);
			});
			if (!IAP.Ins.IsIniting()) {
				IAP.Ins.init (Configurator.Ins.GetListProductInapp (string.Empty));
			}
			return true;
        } else {
            action.Invoke();
            return false;
        }
	}

    public void RemoveAllHiredGunAndRestorePreviousGun ()
    {
        int hiredCount = 0;
        bool haveGunSaveHiredRemoved = false;
        List<GunSave> listGunSave = PlayerSave.Ins.GetListGuns();
        // Iterate backwards so that RemoveAt does not skip the next element.
        for (int i = listGunSave.Count - 1; i >= 0; i--) {
            GunSave curGunSave = listGunSave[i];
            if (curGunSave.equipped && curGunSave.isHired) {
                listGunSave.RemoveAt(i);
                hiredCount++;
                haveGunSaveHiredRemoved = true;
                var history = PlayerSave.Ins.GetEquipGunHistory();
                // Only the newest history entry is used before the break. The hired gun's slot
                // goes to the player's current save of that gun if one exists, otherwise to the
                // history entry itself.
                for (int j = (history.Count - 1); j >= 0; j--) {
                    var h = PlayerSave.Ins.GetPlayerWeapon(history[j].name) ?? history[j];
                    h.equipped = true;
                    h.equipSlot = curGunSave.equipSlot;
                    history.RemoveAt(j);
                    break;
                }
            }
        }
        if (haveGunSaveHiredRemoved) {
            Controller.Ins.SchedulePlayerSave();
        }
    }

	/// <summary>
	/// Without a collider the HitInfo stays empty, with no ray, damage or gun. hitZombie holds
	/// either a BaseZombie or the tagged parent GameObject, so readers must handle both types. Only
	/// KSG (× 100) and Tesla (× 20) add a bullet force.
	/// </summary>
	public static HitInfo CreateHitInfoFrom (GunProperties gunProp)
	{
		var result = new HitInfo ();
		var collider = gunProp.rayCastHit.collider;
		if (collider != null) {
			var zombie = collider.transform.root.GetComponent<BaseZombie> ();
			GameObject zombieParent = null;
			if (zombie == null) {
				zombieParent = Utils.FindSpecialParentTag (collider.gameObject, Constants.Tag_Zombie);
			}
			result.ray = gunProp.ray;
			result.rayCastInfo = gunProp.rayCastHit;
			result.damage = gunProp.dmg;
			result.hitGun = gunProp.gun;
			if (zombie != null || zombieParent != null) {
				if (result.tagData == null) {
					result.tagData = new Dictionary<string, object> ();
				}
				if (zombie != null) {
					result.tagData.Add (HitInfo.hitZombie, zombie);
				} else {
					result.tagData.Add (HitInfo.hitZombie, zombieParent);
				}
				if (result.hitGun == Constants.ZCWeapon.KSG) {
					result.tagData.Add (HitInfo.bulletForce, result.ray.direction * 100);
				} else if (result.hitGun == Constants.ZCWeapon.Tesla) {
					result.tagData.Add (HitInfo.bulletForce, result.ray.direction * 20);
				}
			}
		}
		
		return result;
	}
}

/*
 * Acts as the single game controller that lives across scenes. Awake claims the static instance,
 * or destroys a later copy, and subscribes handlers on EventManager for hits, mission end, ammo,
 * items, pause, training and purchase events. Start sets up periodic saving and keeps the object
 * alive across scene loads. Most handlers change PlayerSave and only raise the saveData flag, and
 * the repeating SaveData call writes to disk when that flag is set. Each non-menu scene load
 * re-finds the canvas and Player before in-mission handlers use them, and the per-mission headshot
 * and kill counters feed the result data written when a mission succeeds or fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Controller : MonoBehaviour
{
    //ins, load once
    private RectTransform canvasRect;
    private Player player;
    /// <summary>
    /// Set by the first Awake and never cleared here, so the first Controller created stays the one
    /// returned by Ins.
    /// </summary>
    private static Controller ins;

    /// <summary>
    /// Set through SetChooseMapLevel or SetChooseMap. It must be set before a mission ends, a
    /// zombie is configured or Fight is clicked, since those paths read its level, reward and
    /// spawnData.
    /// </summary>
    private MapDataParser.Map chooseMap;
    public bool DebugEnable { get; internal set; } 
    public static Controller Ins
    {
        get { return Controller.ins; }
    }

    /// <summary>
    /// Dirty flag raised by SchedulePlayerSave and by handlers; SaveData clears it when it writes,
    /// so several changes between two save ticks cost one write.
    /// </summary>
    private bool saveData;
    /// <summary>
    /// Makes the success and failure handlers act once per mission: whichever runs first sets it,
    /// and it is cleared only in the delayed callback that loads the menu.
    /// </summary>
    private bool missionFinished;
    /// <summary>
    /// This and zombieDiedCount are reset on each mission scene load (not Training or Menu) and
    /// copied into MissionResultData when the mission ends.
    /// </summary>
    private int bulletHitHeadCount;
    private int zombieDiedCount;
    public bool showedFirstTimeChargePromotion;
    /// <summary>
    /// Read by CanPopupTeslaSale; once set to true, that method returns false however long the sale
    /// lasts.
    /// </summary>
    public bool showedPopupTeslaSale;
    void Awake()
    {
        // A later Controller destroys its own GameObject and returns before registering anything,
        // so the handlers below belong only to the surviving instance.
        if (Controller.ins == null)
        {
            Controller.ins = this.GetComponent<Controller>();//this is Singleton
        }
        else
        {
            GameObject.Destroy(this.gameObject);
            return;
        }
        // OnOneSecond first runs after 0.1 seconds, then once per second, pruning training
        // milestones and firing OnOneSecond.
        InvokeRepeating("OnOneSecond", 0.1f, 1);
        EventManager.registerIfNotRegister(Constants.ZCEvent.PlayerGetHit.ToString(), delegate(object playerGetHitInfo)
        {
            PlayerGetHitInfo playerHitInfo = playerGetHitInfo as PlayerGetHitInfo;
            // A hit with a non-empty targetName is ignored here; only hits with an empty
            // targetName damage the player.
            if (playerHitInfo.targetName != string.Empty)
            {
                return;
            }
            // Boomer and Nemesis hits draw blood on the camera; only Nemesis also shakes it.
            if (playerHitInfo.zombie == Constants.ZCZombie.Boomer || playerHitInfo.zombie == Constants.ZCZombie.Nemesis)
            {
                IngameHUD.Ins.DrawCameraBlood();//special zombie will draw camera blood when hit player
                if (playerHitInfo.zombie == Constants.ZCZombie.Nemesis)
                {
                    Camera.main.gameObject.GetComponent<CameraShake>().ShakeCamera(1.5f, 0.05f);
                }
            }
            if (player.IsAlive())
            {
                // The ratio is read before damage so a threshold crossing can be found. With max
                // HP 100, going from 80 to 70 crosses 0.75 and moves to medium music; going from
                // 30 to 20 crosses 0.25 and moves to hard music. A single hit from 80 to 20
                // crosses both, and the first branch picks hard.
                float prevHpRatio = player.GetHPRatio();
                bool hitArmor = false;
                // TakeDamaged reports death as its result and whether armor took the hit through
                // the out value.
                bool isDead = player.TakeDamaged((int)playerHitInfo.dmg, out hitArmor);//player lost his health point
                IngameHUD.Ins.OnPlayerGetHit();
                // When armor took the hit, a save is flagged and the music check below is skipped.
                if (hitArmor)
                {
                    SchedulePlayerSave();
                }

                //lose if player is dead
                if (isDead)
                {
                    // The failure screen is shown here, and the fired OnMissionFailed event runs
                    // the failure handler below, which missionFinished keeps from running twice.
                    IngameHUD.Ins.ShowMissionFailed(string.Empty);
                    EventManager.fire(Constants.ZCEvent.OnMissionFailed.ToString(), null);
                }
                else if (!hitArmor) //health point dont changed because time between hits is too short
                {
                    if (prevHpRatio > 0.25f && player.GetHPRatio() <= 0.25f)
                    {
                        //out of 25% hp
                        SoundPlayer.Ins.TransitionToMusic(Constants.ZCSound.Intensity_Hard.ToString(), 2);
                    }
                    else if (prevHpRatio > 0.75f && player.GetHPRatio() <= 0.75f)
                    {
                        //out of 75% hp
                        SoundPlayer.Ins.TransitionToMusic(Constants.ZCSound.Intensity_Medium.ToString(), 2);
                    }
                }
            }
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.ResourceLoaded.ToString(), delegate(object u)
        {
            // Five blood effects are pooled once resources exist; DrawZombieHitBlood takes from
            // and returns to this pool.
            Pool.initPool(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Fx_BulletHitBlood.ToString()), 5);//prepare pool of 5 after load resource
        });

        EventManager.registerIfNotRegister(Constants.ZCEvent.OnMissionSuccess.ToString(), delegate(object data)
        {
            if (missionFinished)
            {
                return;
            }
            missionFinished = true;
            // Hired guns are removed and the previous gun restored before any result is recorded.
            GameUtils.Ins.RemoveAllHiredGunAndRestorePreviousGun();
            ZCAnalytics.LogUserCompleteMission(ins.GetChooseMapLevel());
            List<int> listFinishedMissionIdx = PlayerSave.Ins.GetListFinishedMissionIdx();
            MapDataParser.Map mapData = chooseMap;
            if (mapData != null)
            {
                // Finished missions are stored zero-based, so clearing level 3 stores index 2. A
                // first clear adds it and marks the run as not a redo; a repeat clear only sets
                // isMissionRedo to true.
                if (listFinishedMissionIdx.Contains(mapData.level - 1) == false)
                {
                    listFinishedMissionIdx.Add(mapData.level - 1);

                    OpenChestScene.isMissionRedo = false;
                    SchedulePlayerSave();
                }
                else
                {
                    OpenChestScene.isMissionRedo = true;
                }
            }
            MissionHandler.Ins.OnCompleteMission();
            MissionResultData.Ins.isWin = true;
            MissionResultData.Ins.missionNum = chooseMap.level;
            MissionResultData.Ins.zombieKilled = zombieDiedCount;
            MissionResultData.Ins.headShots = bulletHitHeadCount;
            MissionResultData.Ins.rewardDollar = chooseMap.reward.dollar;
            MissionResultData.Ins.rewardExp = chooseMap.reward.exp;
            MissionResultData.Ins.rewardGold = chooseMap.reward.gold;

            // On success, dollars and exp are multiplied by the boosts and truncated, while gold
            // is not boosted. With a dollar reward of 150 and a boost of 1.5 the total is 225;
            // with exp 45 and a boost of 1.1, 49.5 becomes 49.
            MissionResultData.Ins.totalRewardDollar = (int)(chooseMap.reward.dollar * Boosts.Ins.GetBoostDollar());
            MissionResultData.Ins.totalRewardGold = chooseMap.reward.gold;
            MissionResultData.Ins.totalRewardExp = (int)(chooseMap.reward.exp * Boosts.Ins.GetBoostExp());
            // Rewards are granted and written to disk at once, not left to the periodic save.
            PlayerSave.Ins.AddGold(MissionResultData.Ins.totalRewardGold);
            PlayerSave.Ins.AddDollar(MissionResultData.Ins.totalRewardDollar);
            PlayerSave.Ins.AddExp(MissionResultData.Ins.totalRewardExp);
            PlayerSave.Ins.Save();
             
            // After 6 seconds the menu loads and missionFinished is cleared, so a second end event
            // inside that window is dropped.
            Invoker.invoke(delegate() 
            {
                //back to menu
                MissionResultData.Ins.missionType = Constants.MissionType.ShootZombie;
                SceneManager.LoadScene("Menu");
                missionFinished = false;
            }, 6f);
            Invoker.invoke(delegate()
            {
                SoundPlayer.Ins.playSound(Constants.ZCSound.MissionAccomplished.ToString(), false);
            }, 0.8f);
        });

       
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnMissionFailed.ToString(), delegate(object data)
        {
            if (missionFinished)
            {
                return;
            }
            missionFinished = true;
            GameUtils.Ins.RemoveAllHiredGunAndRestorePreviousGun();
            MissionResultData.Ins.isWin = false;
            MissionResultData.Ins.missionNum = chooseMap.level;
            MissionResultData.Ins.zombieKilled = zombieDiedCount;
            MissionResultData.Ins.headShots = bulletHitHeadCount;
            // On failure, the base rewards are first scaled by the configured failure multipliers
            // and truncated, then boosted and truncated again, and gold is zero. With a dollar
            // reward of 200, a multiplier of 0.3 and a boost of 2: 200 becomes 60, which becomes
            // 120.
            MissionResultData.Ins.rewardDollar = (int)(chooseMap.reward.dollar * Configurator.Ins.GetFailedMissionRewardDollarMul());
            MissionResultData.Ins.rewardExp = (int)(chooseMap.reward.exp*Configurator.Ins.GetFailedMissionRewardEXPMul());
            MissionResultData.Ins.rewardGold = 0;
            MissionResultData.Ins.totalRewardDollar = (int)(MissionResultData.Ins.rewardDollar * Boosts.Ins.GetBoostDollar());
            MissionResultData.Ins.totalRewardGold = 0;
            MissionResultData.Ins.totalRewardExp = (int)(MissionResultData.Ins.rewardExp * Boosts.Ins.GetBoostExp());
            PlayerSave.Ins.AddGold(MissionResultData.Ins.totalRewardGold);
            PlayerSave.Ins.AddDollar(MissionResultData.Ins.totalRewardDollar);
            PlayerSave.Ins.AddExp(MissionResultData.Ins.totalRewardExp);
            PlayerSave.Ins.Save();

            Invoker.invoke(delegate()
            {
                //back to menu
                MissionResultData.Ins.missionType = Constants.MissionType.ShootZombie;
                SceneManager.LoadScene("Menu");
                missionFinished = false;
            }, 6f);
            Invoker.invoke(delegate()
            {
                SoundPlayer.Ins.playSound(Constants.ZCSound.MissionFailed.ToString(), false);

            }, 0.8f);
        });

        // The payload is an int array whose element 1 is the number of bullets actually reloaded,
        // and that number is taken from the saved reserve of the weapon in use. The whole handler
        // is skipped while bullets are infinite.
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnGunReloaded.ToString(), delegate(object remainNCount)
        {
            if (Boosts.Ins.isInfinitedBullet)
            {
                return;
            }
            int[] remainMagazineAndCanReload = remainNCount as int[];
            int actualReloadBullet = remainMagazineAndCanReload[1];
            GunSave gunData = PlayerSave.Ins.GetPlayerWeapon(player.GetUsingWeapon().GetWeaponName());
            gunData.currentBullet -= actualReloadBullet;
            saveData = true;
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.ThrowGrenade.ToString(), delegate(object u)
        {
            // A grenade is thrown only if at least one is owned. The count drops by one and is
            // saved at once, and the HUD button is disabled for 3 seconds.
            if (PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Grenade).amount > 0)
            {
                IngameHUD.Ins.DisableThrowGrenadeFor(3);//disable for 3 seconds
                PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Grenade).amount--;
                PlayerSave.Ins.Save();
                IngameHUD.Ins.UpdatePlayerItem();
                player.ThrowGrenade();
                MissionHandler.Ins.UseGrenade();
            }
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.UseMedKit.ToString(), delegate(object u)
        {
            PlayerSave.PlayerItem medKitItem = PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Medkit);
            // Each medkit restores HP to the full maximum, whatever the current HP, and the
            // reduced count is saved at once.
            if (medKitItem.amount > 0)
            {
                medKitItem.amount--;
                player.SetCurHP((int)player.GetMaxHP());
                PlayerSave.Ins.Save();
                IngameHUD.Ins.UpdatePlayerHealth();
                IngameHUD.Ins.UpdatePlayerItem();
                MissionHandler.Ins.UseMedkit();
            }
        });
        EventManager.registerIfNotRegister(Constants.ZCEvent.BuyAmmo.ToString(), delegate(object u)
        {
            // While bullets are infinite, no ammo is bought and no dollars are spent.
            if (Boosts.Ins.isInfinitedBullet)
            {
                return;
            }
            GunConfigurator weaponCfg = Configurator.Ins.GetWeaponConfig(player.GetUsingWeapon().GetWeaponName());
            // The price is checked before anything changes. On success the price is deducted, one
            // bulletPack is added to the saved reserve, and the HUD shows the new count.
            if (PlayerSave.Ins.AffordableDollar(weaponCfg.bulletPrice))
            {
                GunSave gunData = PlayerSave.Ins.GetPlayerWeapon(weaponCfg.weaponName);
                PlayerSave.Ins.SubDollar(weaponCfg.bulletPrice);

                gunData.currentBullet += weaponCfg.bulletPack;
                IngameHUD.Ins.UpdateGunCurrentAmmo(gunData.currentBullet);
                saveData = true;

                //show effect
                GameObject goCost = GameObject.Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/PriceCost", true)) as GameObject;
                // A price popup showing the negative cost is parented to the canvas at the local
                // position of the HUD's gun object.
                Transform priceCost = goCost.transform.FindDeepChild("PriceCost");
                goCost.transform.FindDeepChild("IconDollar").gameObject.SetActive(true);
                goCost.transform.FindDeepChild("Amount").GetComponent<CText>().SetText(needToTranslate: false, key: "-" + weaponCfg.bulletPrice);
                goCost.transform.SetParent(canvasRect);
                Transform gunObj = IngameHUD.Ins.transform.FindDeepChild("Gun");
                goCost.transform.localPosition = gunObj.transform.localPosition;
                goCost.transform.localScale = Vector3.one;
                // The inner PriceCost object rises 200 units in 1 second, and then the whole popup
                // is destroyed.
                LeanTween.moveLocalY(priceCost.gameObject, 200, 1).setOnComplete(delegate()
                {
                    GameObject.Destroy(goCost);
                });

                // AmmoSufficent is fired only after a purchase that succeeded.
                EventManager.fire(Constants.ZCEvent.AmmoSufficent.ToString(), null);
            }

        });

        // The payload is a bool telling whether the hit killed. The headshot sound plays only on a
        // kill, but every head hit is counted and reported to MissionHandler.
        EventManager.registerIfNotRegister(Constants.ZCEvent.BulletHitHead.ToString(), delegate(object isDead)
        {
            if ((bool)isDead)
            {
                SoundPlayer.Ins.playSound(Constants.ZCSound.HeadShot.ToString(), false);
            }
            bulletHitHeadCount++;
            MissionHandler.Ins.OnHeadShot();
        });

        EventManager.registerIfNotRegister(Constants.ZCEvent.ZombieDie.ToString(), delegate(object u)
        {
            zombieDiedCount++;
        });

        EventManager.registerIfNotRegister(Constants.ZCEvent.OnPressPause.ToString(), delegate(object u)
        {
            // Time is slowed to a near-zero scale and input is turned off; both are restored only
            // when the settings dialog is closed.
            Time.timeScale = 0.0001f;
            IngameHUD.Ins.EnableInput(false);
            DialogSetting dialog = DialogMan.Ins.CreateDialogSeting();
            dialog.SetOnCloseAction(delegate()
            {
                Time.timeScale = 1f;
                IngameHUD.Ins.EnableInput(true);
            });
        });

        EventManager.registerIfNotRegister(Constants.ZCEvent.OnPressSetting.ToString(), delegate(object u)
        {
            // Unlike pause, this opens the same settings dialog without changing time scale or
            // input.
            DialogMan.Ins.CreateDialogSeting();
        });

        // The payload is the int amount granted by the offer wall. A positive amount is added as
        // gold, the top menu is refreshed and the gold is saved at once; zero or less shows the
        // failure dialog.
        EventManager.registerIfNotRegister(Constants.ZCEvent.TapjoyOfferWallComplete.ToString(), delegate (object amount) {
            int amountInt = (int)amount;
            DialogMan.Ins.ShowWaiting(false, 10);
            if (amountInt > 0)
            {
                PlayerSave.Ins.AddGold(amountInt);
                TopMenu.Ins.UpdateView();
                PlayerSave.Ins.Save();
                DialogOK dialog = DialogMan.Ins.CreateOKDialog();
                dialog.SetText("You have received {0} gold", amountInt + string.Empty);
            }
            else
            {
                DialogMan.Ins.CreateDialogOfferWallFailed();
            }           
        });

        EventManager.registerIfNotRegister(Constants.ZCEvent.TapjoyOpenChestComplete.ToString(), delegate (object u) {
            MissionHandler.Ins.OnWatchVideo();
        });

        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_ToTraining.ToString(), delegate (object u) {
            // The milestone list holds the expiry time, in epoch seconds, of each recent training.
            // Entering training appends now plus the interval, and only while fewer than the
            // maximum are pending. With a maximum of 3 and an interval of 3600, a fourth entry
            // waits until OnOneSecond removes the earliest one.
            if (PlayerSave.Ins.GetListTrainingMileStone().Count < Configurator.Ins.GetMaxTrainingCount())
            {
                PlayerSave.Ins.GetListTrainingMileStone().Add(Utils.GetSecondSineEpoch() + Configurator.Ins.GetTrainingIntervalSec());
                SceneHandler.ToTraining();
                SchedulePlayerSave();
            }
            else
            {
                DialogTrainingCountDown dialogTrainingCountDown = DialogMan.Ins.CreateDialogTrainingCountDown();
            }
        });

        EventManager.registerIfNotRegister(Constants.ZCEvent.RewardFirstTimeCharge.ToString(), delegate (object u) {
            // ChargedFirstTime makes this reward a one-time grant: the VIP gun is added to the
            // list once and the flag is saved with it.
            if (!PlayerSave.Ins.ChargedFirstTime)
            {
                PlayerSave.Ins.ChargedFirstTime = true;
                GunSave newGun = new GunSave(Constants.ZCWeapon.M4A1VIP, false, 0, 100, 1);
                PlayerSave.Ins.GetListGuns().Add(newGun);
                DialogOK dialog = DialogMan.Ins.CreateOKDialog();
                dialog.SetText("You have been rewarded with a VIP weapon. Please check your inventory");
                SchedulePlayerSave();
            }
        });

        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_Fight.ToString(), OnUserClickFight);
        // Because the object survives scene changes, this subscription keeps running
        // OnLevelFinishedLoading on every later load.
        SceneManager.sceneLoaded += this.OnLevelFinishedLoading;
    }

    /// <summary>
    /// Checks whether the chosen level is already finished, matching each stored zero-based index
    /// plus one against the level. For a level that is already finished, it counts one more play in
    /// that level's redo data.
    /// </summary>
    void OnUserClickFight(object obj)
    {
        var listFinishedMission = PlayerSave.Ins.GetListFinishedMissionIdx();
        bool missionAlreadyCompleted = false;
        foreach (int missionIdx in listFinishedMission)
        {
            if (chooseMap.level == missionIdx + 1)
            {
                missionAlreadyCompleted = true;
                break;
            }
        }

        if (missionAlreadyCompleted)
        {
            PlayerSave.MissionRedoData dataEvent = PlayerSave.Ins.GetOrCreateMissionRedoData(chooseMap.level);
            dataEvent.doTime++;
            SchedulePlayerSave();
        }
    }

    /// <summary>
    /// The sale is available only while Tesla is not owned and no more than the configured window
    /// has passed since the stored start. With a window of 86400, a start of 1000 and now at 50000,
    /// the gap of 49000 is inside the window. A start of 0 makes the gap as large as the current
    /// epoch seconds, so it falls outside any shorter window.
    /// </summary>
    public bool IsTeslaSaleAvailable()
    {
        if (PlayerSave.Ins.GetPlayerWeapon(Constants.ZCWeapon.Tesla) != null)
        {
            return false; //player had bought Tesla, no need show sale off offer
        }

        int secNow = Utils.GetSecondSineEpoch();
        int secStart = PlayerSave.Ins.TimeStartToSaleOffTesla;

        if (secNow - secStart <= Configurator.Ins.GetMaxSaleOffTeslaTimeInSeconds())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when the popup has not been shown yet and the sale is still available.
    /// </summary>
    public bool CanPopupTeslaSale()
    {
        if (showedPopupTeslaSale)
        {
            return false;
        }

        if (!IsTeslaSaleAvailable())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs once from Start. If Tesla is not owned, a start time of 0 starts the sale now.
    /// Otherwise, when CanResetSaleDay is true the sale restarts at once. Else an expired window
    /// restarts only on a later day, as counted by GetOffsetDayFromSec.
    /// </summary>
    private void StartSaleOffTesla()
    {
        if(PlayerSave.Ins.GetPlayerWeapon(Constants.ZCWeapon.Tesla) != null)
        {
            return; //player had bought Tesla, no need reset sale off
        }

        int secNow = Utils.GetSecondSineEpoch();
        int secStart = PlayerSave.Ins.TimeStartToSaleOffTesla;
        if (secStart == 0)
        {
            PlayerSave.Ins.TimeStartToSaleOffTesla = secNow;
            SchedulePlayerSave();
        }
        else
        {
            if (TesterComp.Ins.CanResetSaleDay())
            {
                PlayerSave.Ins.TimeStartToSaleOffTesla = secNow;
                SchedulePlayerSave();
                return;
            }

            if (secNow - secStart <= Configurator.Ins.GetMaxSaleOffTeslaTimeInSeconds())
            {
                //not yet
            }
            else
            {
                //get day difference     
                if(Utils.GetOffsetDayFromSec(secNow) <= Utils.GetOffsetDayFromSec(secStart))
                {
                    //dont reset
                }
                else //next day
                {
                    PlayerSave.Ins.TimeStartToSaleOffTesla = secNow;
                    SchedulePlayerSave();
                }
               
            }
        }    
    }

    /// <summary>
    /// Takes the map JSON and its version from remote settings, stores both in PlayerSave and
    /// parses them into Configurator. It then does the same for the other config, which is parsed
    /// by MapDataParser before being handed to Configurator.
    /// </summary>
    internal void UpdateRemoteData()
    {
        int outDataFileVersion = -1;
        string currentMissionFoundRemote = ZCRemoteSettings.Ins.GetMapDataJson(out outDataFileVersion);

        PlayerSave.Ins.SetInt(Constants.KEY_MISSON_CONFIG_FILE_VERSION, outDataFileVersion);
        PlayerSave.Ins.SetString(Constants.KEY_MISSON_CONFIG_FILE_JSON, currentMissionFoundRemote);
        Configurator.Ins.ParseMapData(currentMissionFoundRemote);

        int otherConfigJsonDataVersion = -1;
        string missionOtherConfigJsonRemote = ZCRemoteSettings.Ins.GetOtherConfigJson(out otherConfigJsonDataVersion);
        var otherConfigData = MapDataParser.ParseOtherConfig(missionOtherConfigJsonRemote);
        Configurator.Ins.SetOtherConfig(otherConfigData);
        PlayerSave.Ins.SetInt(Constants.KEY_OTHERCONFIG_FILE_VERSION, otherConfigJsonDataVersion);
        PlayerSave.Ins.SetString(Constants.KEY_OTHERCONFIG_FILE_JSON, missionOtherConfigJsonRemote);

    }

    void Start()
    {
        // The dirty flag is checked 1 second after start and then every TIME_SAVE_DATA seconds.
        InvokeRepeating("SaveData", 1, Configurator.Ins.TIME_SAVE_DATA);
        if (Utils.IsInternetReachable())
        {
            // In-app purchases are set up only when the internet is reachable at start.
            IAP.Ins.init(Configurator.Ins.GetListProductInapp());
        }

        StartSaleOffTesla();
        // The controller is kept across scene loads, so its handlers, repeating calls and
        // sceneLoaded subscription stay active for the whole session.
        DontDestroyOnLoad(this);
        ApplyUserSetting();
        InitZDebug();
    }

    private void InitZDebug()
    {
        // FindObjectsOfTypeAll also returns inactive objects, so this can switch on a ZDebug
        // object that starts out disabled.
        Resources.FindObjectsOfTypeAll<ZDebug>()[0].gameObject.SetActive(true);
    }

    void ApplyUserSetting()
    {
        // The saved music and sound settings, as passed through TesterComp, are applied one frame
        // later; music is silenced at once rather than faded.
        Invoker.invokeLaterFrame(delegate() {
            bool actuallyPlayMusic = TesterComp.Ins.GetMusicOn(PlayerSave.Ins.MusicOn);
            bool actuallyPlaySound = TesterComp.Ins.GetSounOn(PlayerSave.Ins.SoundOn);
            SoundPlayer.Ins.muteMusic(!actuallyPlayMusic, silenceInstantly: true);
            SoundPlayer.Ins.muteSound(!actuallyPlaySound);
        });
    }
    internal void SchedulePlayerSave()
    {
        saveData = true;
    }

    /// <summary>
    /// HP is a fixed base for each kind times the map's hitPointMul, and damage is fixed. A Walker
    /// with a multiplier of 1.5 gets 150 HP and 30 damage. Nemesis, WhiteWidow and None match no
    /// branch and are left unchanged.
    /// </summary>
    internal void SetZombieInfo(BaseZombie baseZombie,Constants.ZCZombie zombieName)
    {
        MapDataParser.SpawnData spawnData = chooseMap.spawnData;
        if (zombieName == Constants.ZCZombie.Walker)
        {
            baseZombie.SetInitHP(100 * spawnData.hitPointMul);
            baseZombie.SetDmg(30);
        }
        else if (zombieName == Constants.ZCZombie.Skinner)
        {
            baseZombie.SetInitHP(50 * spawnData.hitPointMul);
            baseZombie.SetDmg(10);
        }
        else if (zombieName == Constants.ZCZombie.Swat)
        {
            baseZombie.SetInitHP(200 * spawnData.hitPointMul);
            baseZombie.SetDmg(50);
        }
        else if (zombieName == Constants.ZCZombie.Creeper)
        {
            baseZombie.SetInitHP(300 * spawnData.hitPointMul);
            baseZombie.SetDmg(50);
        }
        else if (zombieName == Constants.ZCZombie.Boomer)
        {
            baseZombie.SetInitHP(265 * spawnData.hitPointMul);
            baseZombie.SetDmg(30);
        }
        else if (zombieName == Constants.ZCZombie.Bat)
        {
            Debug.Log("Bat HP : " + 10 * spawnData.hitPointMul);
            baseZombie.SetInitHP(10 * spawnData.hitPointMul);
            baseZombie.SetDmg(10);
        }
    }

    internal int GetUsingGunAvailableBullets()
    {
        GunSave gunData = PlayerSave.Ins.GetPlayerWeapon(player.GetUsingWeapon().GetWeaponName());
        return gunData.currentBullet;
    }

    /// <summary>
    /// Called repeatedly from Start; it writes only when something raised the flag, and clears the
    /// flag before saving.
    /// </summary>
    void SaveData()
    {
        if (!saveData)
        {
            return;
        }
        saveData = false;
        PlayerSave.Ins.Save();
    }
    internal void SetChooseMapLevel(int level)
    {
        chooseMap = Configurator.Ins.GetMapData(level);
    }

    internal void SetChooseMap(MapDataParser.Map map)
    {
        chooseMap = map;
    }

    internal int GetChooseMapLevel()
    {
        return chooseMap.level;
    }

    internal MapDataParser.Map GetChooseMap()
    {
        return chooseMap;
    }   
    
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // The setup runs for every scene whose name is not the Menu name, Training and
        // TestRendering included. It sets the aim sensitivity, finds the canvas and player, and
        // builds the player's weapons from save slots 1 and 2.
        if (scene.name == "Training" || scene.name != Constants.ZCSceneName.Menu.ToString() || scene.name == "TestRendering")
        {
            Resources.FindObjectsOfTypeAll<FPSAimInput>()[0].SetSensitive(PlayerSave.Ins.Sensitive);
            //initialize values
            canvasRect = GameObject.Find("Canvas").GetComponent<RectTransform>();
            player = GameObject.Find("PlayerContainer").GetComponent<Player>();
            player.CreateWeapon(firstWeapon: PlayerSave.Ins.GetGunAtSlot(1), secondWeapon: PlayerSave.Ins.GetGunAtSlot(2));
        }

        // Training only switches the HUD to training mode. Other non-menu scenes also reset the
        // mission counters and start the Director if the scene has one.
        if (scene.name == "Training")
        {
            IngameHUD.Ins.OnTrainingMap(true);
        }
        else if (scene.name != Constants.ZCSceneName.Menu.ToString())
        {
            IngameHUD.Ins.OnTrainingMap(false);
            ResetValueWhenNewMissionLoaded();
            GameObject dirObj = GameObject.Find("Director");
            if(dirObj != null)
            {
                GameObject.Find("Director").GetComponent<Director>().Action();
            } 
        }
        else
        {
            // In the menu, the dialog and loading layers are switched on and the main theme starts
            // one frame later.
            Transform canvas = GameObject.Find("Canvas").transform;
            canvas.FindDeepChild("DialogLayer").gameObject.SetActive(true);
            canvas.FindDeepChild("LoadingLayer").gameObject.SetActive(true);

            Invoker.invokeLaterFrame(delegate() {
                SoundPlayer.Ins.playMusic(Constants.ZCSound.MainTheme.ToString(), true);
            });
        }
        // OnSceneLoaded is fired one frame later for every scene, after the setup above has run.
        Invoker.invokeLaterFrame(delegate() {
            EventManager.fire(Constants.ZCEvent.OnSceneLoaded.ToString(), scene);
        });
    }

    void ResetValueWhenNewMissionLoaded()
    {
        bulletHitHeadCount = 0;
        zombieDiedCount = 0;
    }
    public RectTransform getCanvasRect()
    {
        return canvasRect;
    }

    /// <summary>
    /// Matches by substring in a fixed order, and the first match wins. "Walker_02" gives Walker, a
    /// name holding both Creeper and Walker gives Creeper, and a name matching none gives None.
    /// </summary>
    public Constants.ZCZombie GetZombie(string zombieName)
    {
        if(zombieName.Contains(Constants.ZCZombie.Creeper.ToString()))
        {
            return Constants.ZCZombie.Creeper;
        } else if (zombieName.Contains(Constants.ZCZombie.Walker.ToString()))
        {
            return Constants.ZCZombie.Walker;
        }
        else if (zombieName.Contains(Constants.ZCZombie.Skinner.ToString()))
        {
            return Constants.ZCZombie.Skinner;
        }
        else if (zombieName.Contains(Constants.ZCZombie.Swat.ToString()))
        {
            return Constants.ZCZombie.Swat;
        }
        else if (zombieName.Contains(Constants.ZCZombie.Boomer.ToString()))
        {
            return Constants.ZCZombie.Boomer;
        }
        else if (zombieName.Contains(Constants.ZCZombie.Nemesis.ToString()))
        {
            return Constants.ZCZombie.Nemesis;
        }
        else if (zombieName.Contains(Constants.ZCZombie.WhiteWidow.ToString()))
        {
            return Constants.ZCZombie.WhiteWidow;
        }
        return Constants.ZCZombie.None;
    }

    /// <summary>
    /// Takes a blood effect from the pool set up on ResourceLoaded, places it at the hit point, and
    /// returns that same object to the pool 1 second later.
    /// </summary>
    internal void DrawZombieHitBlood(Vector3 position)
    {
        GameObject fxBlood = Pool.getGameObject(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Fx_BulletHitBlood.ToString()));//spawn blood
        fxBlood.transform.position = position;
        Invoker.invoke(delegate (object gameObj)
        {
            GameObject fxObj = gameObj as GameObject;
            Pool.putBackInPool(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Fx_BulletHitBlood.ToString()), fxObj);
        }, 1f, fxBlood);
    }

    /// <summary>
    /// Tesla hits never trigger it. Any other hit does only when it left the zombie at exactly 0
    /// HP, a spawner exists, Nemesis has spawned and this is the last zombie of the mission.
    /// </summary>
    public bool CanPerformSlowMo(BaseZombie zombieHit, HitInfo hitInfo)
    {
        if (hitInfo.hitGun == Constants.ZCWeapon.Tesla)
        {
            return false;
        }
        return zombieHit.GetCurrentHP() == 0 && WalkerSpawner.Ins != null && WalkerSpawner.Ins.IsSpawnedNemesis() && WalkerSpawner.Ins.IsLastZombieOnMission();
    }

    /// <summary>
    /// Takes the properties for the star level the player owns, then scales damage and fire rate by
    /// the boosts. A damage of 40 with a boost of 1.25 gives 50.
    /// </summary>
    public GunTechnicalProperties CreatePlayerGunProperties(GunConfigurator weaponCfg)
    {
        var playerGunData = PlayerSave.Ins.GetPlayerWeapon(weaponCfg.weaponName);
        var properties = weaponCfg.GetWeaponProperties(playerGunData.currentStarIdx);
        properties.dmg = properties.dmg * Boosts.Ins.GetBoostDmg();
        properties.fRate = properties.fRate * Boosts.Ins.GetBoostFireRate();
        return properties;
    }

    /// <summary>
    /// Plays the final-kill slow motion only when the last zombie remains, and returns false
    /// without doing anything otherwise. Input and the HUD are turned off, and a bullet flies from
    /// the barrel to the hit point while time runs at 0.01.
    /// </summary>
    public bool PerformSlowMo(BaseZombie zombieGetHit, HitInfo hitInfo, System.Action actionFinishSlowMo)
    {
        if (WalkerSpawner.Ins.IsLastZombieOnMission())
        {
            player.ZoomOut();//stop zooming
            Transform barrel = player.GetUsingWeapon().transform.FindDeepChild("Barrel");
     
            GameObject fxMuzzle = GameObject.Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("Fx/GunSpark", true)) as GameObject;
            fxMuzzle.transform.position = barrel.position;
            fxMuzzle.transform.forward = barrel.forward;

            Invoker.invoke(delegate () {
                SoundPlayer.Ins.playSound(Constants.ZCSound.SlowMo_1.ToString(), false);
            }, 2);
            Invoker.invoke(delegate () {
                SoundPlayer.Ins.playSound(Constants.ZCSound.SlowMo_2.ToString(), false);
            }, 4);
            IngameHUD.Ins.EnableInput(false);
            IngameHUD.Ins.Hide(true);
            Invoker.invokeLaterFrame(delegate () {
                IngameHUD.Ins.ClearCameraBlood();
            });
            var gun = player.GetUsingWeapon();
            gun.TurnOffFxWhileSlowMo();


            // The bullet tween ignores time scale, so it takes SLOWMO_BULLET_FLYTIME unscaled
            // seconds even though the game runs at 1% speed.
            Time.timeScale = 0.01f;
            GameObject goBullet = GameObject.Instantiate(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Bullet.ToString())) as GameObject;
            SlowMoBullet smBullet = goBullet.GetComponent<SlowMoBullet>();
            smBullet.Begin(player.GetBarrelPosition());
            goBullet.transform.position = player.GetBarrelPosition();

            goBullet.transform.LookAt(hitInfo.rayCastInfo.point);

            LeanTween.move(goBullet, hitInfo.rayCastInfo.point, Configurator.Ins.SLOWMO_BULLET_FLYTIME).setEase(LeanTweenType.easeInOutQuad).setIgnoreTimeScale(true);
            SlowMoCam slowMoCam = Camera.main.GetComponent<SlowMoCam>();
            slowMoCam.SlowMo(hitInfo.rayCastInfo.point, goBullet.transform);
            //start updating fx bullet
            smBullet.SetUpdateAction(delegate() {
                // The trail offset is 0.02 times (1 minus the camera's T), so a T of 0.5 gives
                // 0.01.
                smBullet.SetTrailOffset(0.02f * (1f - slowMoCam.GetT()));
            });
            // At the end of the flight the camera stops, the bullet is destroyed, time returns to
            // 1 and the caller's callback runs. Hits 4 or more units away also turn the camera
            // toward the hit collider.
            Invoker.invoke(delegate () {
                slowMoCam.StopSlowMo();
                GameObject.Destroy(goBullet);
                Time.timeScale = 1;
                actionFinishSlowMo();
                if (hitInfo.rayCastInfo.distance >= 4f)
                {
                    slowMoCam.StopSlowMoAndLookAt(hitInfo.rayCastInfo.collider.transform);
                }
                //wait until destroying finish
                Invoker.invoke(delegate () {
                    // This runs after the configured destroy-body time minus 1 second; with 3
                    // seconds configured, the camera snaps back and the HUD returns after 2.
                    slowMoCam.SnapBack();
                    IngameHUD.Ins.Hide(false);
                }, Configurator.Ins.GetDestroyBodySec() - 1f);
            }, Configurator.Ins.SLOWMO_BULLET_FLYTIME);
            return true;
        }
        return false;
    }

    internal Player GetPlayer()
    {
        return player;
    }

    void Update()
    {
        // T turns debug keys on, and nothing here turns them off. Once they are on, R resets the
        // save, A adds money and S sets gold and dollars to zero.
        if (DebugEnable && Input.GetKeyDown(KeyCode.R))
        {
            PlayerSave.Ins.Reset();
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            DebugEnable = true;
        }

        if (DebugEnable && Input.GetKeyDown(KeyCode.A))
        {
            AddMoney();
        }
        if (DebugEnable && Input.GetKeyDown(KeyCode.S))
        {
            SubMoney();
        }        
    }

    private void SubMoney()
    {
        PlayerSave.Ins.SetGold(0);
        PlayerSave.Ins.SetDollar(0);
        TopMenu.Ins.UpdateView();
        SchedulePlayerSave();
    }

    public void AddMoney()
    {
        // Each press adds 1000 gold and 5000 dollars, refreshes the top menu and flags a save.
        PlayerSave.Ins.AddGold(1000);
        PlayerSave.Ins.AddDollar(5000);
        TopMenu.Ins.UpdateView();
        SchedulePlayerSave();
    }

    void OnOneSecond()
    {
        //remove expired milestone
        long now = Utils.GetSecondSineEpoch();
        // Expired milestones are removed from the front and the loop stops at the first one not
        // yet due. This works because entries are appended in time order, so an earlier expired
        // entry is never left behind a later one.
        while (PlayerSave.Ins.GetListTrainingMileStone().Count > 0)
        {
            long timeToRemove = PlayerSave.Ins.GetListTrainingMileStone()[0];
            if (timeToRemove <= now)
            {
                PlayerSave.Ins.GetListTrainingMileStone().RemoveAt(0);
                SchedulePlayerSave();
            }
            else
            {
                break;
            }
        }
        EventManager.fire(Constants.ZCEvent.OnOneSecond.ToString(), null);
    }

    /// <summary>
    /// Returns how many bullets the magazine gets. With infinite bullets it grants all missing
    /// bullets and leaves the reserve alone. Otherwise it takes the smaller of reserve and missing:
    /// a reserve of 12 with 30 missing gives 12 and leaves 0, and a reserve of 50 gives 30 and
    /// leaves 20.
    /// </summary>
    public int ReloadPlayerGun(Constants.ZCWeapon gun, int missingBullet)
    {
        if (Boosts.Ins.isInfinitedBullet)
        {
            return missingBullet;
        }

        GunSave playerGun = PlayerSave.Ins.GetPlayerWeapon(gun);

        if (playerGun.currentBullet == 0)
        {
            return 0;
        }

        int takenBullet = Mathf.Min(playerGun.currentBullet, missingBullet);
        playerGun.currentBullet -= takenBullet;
        SchedulePlayerSave();
        return takenBullet;
    }
}

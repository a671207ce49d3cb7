/*
 * Drives menu navigation by switching between UI panels under the Canvas, each an object whose
 * name contains "Scene", rather than loading Unity scenes; gameplay, training and main base
 * defense are the cases that call SceneManager.LoadScene. Start registers handlers for menu
 * events. Most handlers call TransitionToScene, which pushes the current panel onto a static
 * history and swaps panels behind a black fade, while the back event pops that history. When the
 * Menu scene loads, the panel references are looked up again and the starting panel is chosen from
 * the last mission result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneHandler : MonoBehaviour {
	/// <summary>
	/// Static, so the back stack outlives this component and scene reloads; only ClearSceneHistory
	/// empties it.
	/// </summary>
	static List<Transform> sceneHistory = new List<Transform>();
	WorldMapScene worldMapScene;
	WeaponShopScene weaponShopScene;
	MissionInfoScene missionInfoScene;
	InventoryScene inventoryScene;
	StoreScene storeScene;
	MissionResultScene missionResultScene;
	QuestScene questScene;
	OpenChestScene openChestScene;
	ArchievementScene archievementScene;
	InviteFriendScene inviteFriendScene;
	ZombieMassacreScene zombieMassacreScene;
	CouponScene couponScene;
	MainBaseScene mainBaseScene;

	Image black;
	Transform tCanvas;
	Transform staticLayer;

	// Use this for initialization
	void Start () {

		EventManager.registerIfNotRegister(Constants.ZCEvent.ToCouponScene.ToString(), delegate(object u) {
			TransitionToScene(couponScene.transform);
		});
		EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_WeaponShop.ToString(), delegate(object u) {
			TransitionToScene(weaponShopScene.transform);
		});
		// A null payload reuses the map already chosen; otherwise the payload must be a boxed int
		// level, which also becomes the chosen level.
		EventManager.registerIfNotRegister(Constants.ZCEvent.OnChooseLevel.ToString(), delegate(object intLevel) {
            MapDataParser.Map map = null;
            if (intLevel == null)
            {
                map = Controller.Ins.GetChooseMap();
            }
            else
            {
                int level = (int)intLevel;
                map = Configurator.Ins.GetMapData(level);
                Controller.Ins.SetChooseMapLevel(level);
            }
			missionInfoScene.Init(map);
			TransitionToScene(missionInfoScene.transform);
		});

		EventManager.registerIfNotRegister(Constants.ZCEvent.OnQuickPlay.ToString(), delegate(object intLevel) {
            int level = (int)intLevel;
			Controller.Ins.SetChooseMapLevel(level);
			TransitionToScene(inventoryScene.transform);
		});

		// The current panel is found before popping. Going back never pushes onto the history, and
		// an empty history asks whether to quit instead of switching panels.
		EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_TopMenuBack.ToString(), delegate(object u) {
            Transform curScene = FindActiveScene();
			Transform lastScene = PopLastScene();
			if(lastScene == null) {
				DialogYesNo d = DialogMan.Ins.CreateDialogYesNo();
				d.SetText(new LanString("Are you sure want to quit ?"));
				d.SetYesAction(delegate() {
					Application.Quit();
				});
				return;
			}
            BlackOut(() => {
                curScene.gameObject.SetActive(false);
                if(curScene == mainBaseScene.transform) {
                    mainBaseScene.ShowTopLayerUI(false);
                }
                lastScene.gameObject.SetActive(true);
                if (lastScene == mainBaseScene.transform) {
                    mainBaseScene.ShowTopLayerUI(true);
                }
            });
		});

		EventManager.registerIfNotRegister(Constants.ZCEvent.OnSceneLoaded.ToString(), delegate(object scene) {
			// The lookup must come before SetDefaultScene, which uses the panel references it
			// fills.
			if( (scene as Scene?).Value.name == "Menu") {
				FindAllScene();
				SetDefaultScene();
			}
		});

		EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_MissionInfo_Accept.ToString(), delegate(object o) {
			TransitionToScene(inventoryScene.transform);
		});

		EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_Inventory_Change.ToString(), delegate(object o) {
			TransitionToScene(weaponShopScene.transform);
		});

		EventManager.registerIfNotRegister(Constants.ZCEvent.UI_ToStoreScene.ToString(),delegate (object storeName) {
            TransitionToScene(storeScene.transform, () => { storeScene.ToStore(storeName as string); });
		});

		EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_Fight.ToString(), delegate(object arg0) {
			// Hides the whole canvas and shows the loading screen before the gameplay scene named
			// by the chosen map loads.
			ShowTut(true);
			MapDataParser.Map mapInfo = Configurator.Ins.GetMapData(Controller.Ins.GetChooseMapLevel());
			SceneManager.LoadScene(mapInfo.mapName);
		});

		// Switches straight to the world map with no fade and without recording history.
		EventManager.registerIfNotRegister(Constants.ZCEvent.ToWordMapScene.ToString(), delegate (object o) {
			Transform activeScene = FindActiveScene();
			activeScene.gameObject.SetActive(false);
			worldMapScene.gameObject.SetActive(true);
			staticLayer.gameObject.SetActive(true);
		});

		EventManager.registerIfNotRegister(Constants.ZCEvent.UI_ToQuestScene.ToString(), delegate (object u) {
			TransitionToScene(questScene.transform);
		});

		EventManager.registerIfNotRegister(Constants.ZCEvent.ToArchievement.ToString(), delegate (object u) {
			TransitionToScene(archievementScene.transform);
		});


		EventManager.registerIfNotRegister(Constants.ZCEvent.ToInviteFriendScene.ToString(), delegate (object u) {
			TransitionToScene(inviteFriendScene.transform);
		});

		EventManager.registerIfNotRegister(Constants.ZCEvent.OnSelectZombieMassacre.ToString(), delegate(object arg0) {
			TransitionToScene(zombieMassacreScene.transform);
		});

		EventManager.registerIfNotRegister(Constants.ZCEvent.UI_ToMainBase.ToString(), delegate(object arg0) {
			TransitionToScene(mainBaseScene.transform);
		});

		EventManager.registerIfNotRegister(Constants.ZCEvent.UI_ToMainBaseDefense.ToString(), delegate(object arg0) {
			SceneManager.LoadScene("MainBase");
		});
	}

	void ShowTut(bool show) {
		tCanvas.gameObject.SetActive(false);
        LoadingHandler.Ins.ShowLoading();
	}

	/// <summary>
	/// Picks the starting panel from MissionResultData. After a zombie mission the result panel
	/// shows, and its OK button leads to the chest panel on a win or to the world map on a loss.
	/// After a dummy mission, OK leads to the world map. Otherwise the world map shows at once. The
	/// static layer stays hidden while a result is shown.
	/// </summary>
	void SetDefaultScene() {
		staticLayer = GameObject.Find("Canvas").transform.Find("StaticLayer");
		worldMapScene.gameObject.SetActive(false);
		missionResultScene.gameObject.SetActive(false);
		if (MissionResultData.Ins.missionType == Constants.MissionType.ShootZombie) {
			missionResultScene.gameObject.SetActive(true);
			missionResultScene.SetKillZombieInfo(MissionResultData.Ins.isWin, MissionResultData.Ins.missionNum,
				MissionResultData.Ins.zombieKilled, MissionResultData.Ins.headShots, MissionResultData.Ins.rewardGold,
				MissionResultData.Ins.rewardDollar, MissionResultData.Ins.rewardExp, 
				MissionResultData.Ins.totalRewardGold, 
				MissionResultData.Ins.totalRewardDollar, MissionResultData.Ins.totalRewardExp);
			missionResultScene.SetOKAction(delegate() {
				Transform activeScene = FindActiveScene();
				activeScene.gameObject.SetActive(false);
				staticLayer.gameObject.SetActive(true);
				if(MissionResultData.Ins.isWin) {
					openChestScene.gameObject.SetActive(true);
				} else {
					worldMapScene.gameObject.SetActive(true);
				}
			});
			staticLayer.gameObject.SetActive(false);
		} else if (MissionResultData.Ins.missionType == Constants.MissionType.ShootDummy) {
			missionResultScene.gameObject.SetActive(true);
			missionResultScene.SetKillDummyInfo(MissionResultData.Ins.dummyShoted,
				Configurator.Ins.GetRewardDollarForShotDummy(MissionResultData.Ins.dummyShoted));
			missionResultScene.SetOKAction(delegate() {
				Transform activeScene = FindActiveScene();
				activeScene.gameObject.SetActive(false);
				staticLayer.gameObject.SetActive(true);
				worldMapScene.gameObject.SetActive(true);
			});

			staticLayer.gameObject.SetActive(false);
		} else {
			worldMapScene.gameObject.SetActive(true);
			staticLayer.gameObject.SetActive(true);
		}
		// Resetting the type keeps the same result from showing again the next time Menu loads.
		MissionResultData.Ins.missionType = Constants.MissionType.None;
	}

	public static void ClearSceneHistory() {
		sceneHistory.Clear();
	}

	/// <summary>
	/// Returns null rather than throwing when the history is empty.
	/// </summary>
	Transform PopLastScene() {
		if(sceneHistory.Count == 0){
			return null;
		}
		Transform lastScene = sceneHistory[sceneHistory.Count - 1];
		sceneHistory.RemoveAt(sceneHistory.Count - 1);
		return lastScene;
	}

	/// <summary>
	/// FindObjectsOfTypeAll also returns inactive objects, so hidden panels are found; each lookup
	/// takes the first match and throws if none exists. GameObject.Find only finds active objects,
	/// so Canvas and BlackImage must be active.
	/// </summary>
	void FindAllScene() {
		tCanvas = GameObject.Find("Canvas").transform;
		worldMapScene = Resources.FindObjectsOfTypeAll<WorldMapScene>()[0];
		weaponShopScene = Resources.FindObjectsOfTypeAll<WeaponShopScene>()[0];
		missionInfoScene = Resources.FindObjectsOfTypeAll<MissionInfoScene>()[0];
		inventoryScene = Resources.FindObjectsOfTypeAll<InventoryScene>()[0];
		storeScene = Resources.FindObjectsOfTypeAll<StoreScene>()[0];
		missionResultScene = Resources.FindObjectsOfTypeAll<MissionResultScene>()[0];
		questScene = Resources.FindObjectsOfTypeAll<QuestScene>()[0];
		openChestScene = Resources.FindObjectsOfTypeAll<OpenChestScene>()[0];
		archievementScene = Resources.FindObjectsOfTypeAll<ArchievementScene>()[0];
		inviteFriendScene = Resources.FindObjectsOfTypeAll<InviteFriendScene>()[0];
		zombieMassacreScene = Resources.FindObjectsOfTypeAll<ZombieMassacreScene>()[0];
		couponScene = Resources.FindObjectsOfTypeAll<CouponScene>()[0];
		mainBaseScene = Resources.FindObjectsOfTypeAll<MainBaseScene>()[0];
		black = GameObject.Find("BlackImage").GetComponent<Image>();
	}

	/// <summary>
	/// Checks Canvas children whose names contain "Scene", from the last sibling to the first, and
	/// returns the first active one, so the lowest active panel in the hierarchy wins. Logs an
	/// error and returns null if none is active.
	/// </summary>
	Transform FindActiveScene() {
		List<Transform> allScenes = new List<Transform>();
		foreach(Transform t in tCanvas) {
			if(t.gameObject.name.Contains("Scene")) {
				allScenes.Add(t);
			}
		}

		for(int i = allScenes.Count - 1; i >= 0 ; i--) {
            if (allScenes[i].gameObject.activeSelf) {
                return allScenes[i];
            }
		}

		Debug.LogError("error");
		return null;
	}

	internal static void ToTraining() {
		MissionHandler.Ins.OnPlayTraining();
		SceneManager.LoadScene("Training");
	}

	/// <summary>
	/// Fades the black image in over 0.3 seconds, runs onComplete while the screen is fully black,
	/// then fades out over 0.3 seconds. raycastTarget stays on through both fades, so clicks are
	/// blocked until the fade-out ends.
	/// </summary>
	void BlackOut(Action onComplete) {
		black.raycastTarget = true;
		Color transparentColor = new Color(0,0,0,0);
		Color blackColor = new Color(0,0,0,1);
		LeanTween.value(black.gameObject, transparentColor, blackColor, 0.3f).setOnUpdate((Color newColor) => {
			black.color = newColor;
        }).setOnComplete(() => {
			onComplete();
			LeanTween.value(black.gameObject, blackColor, transparentColor, 0.3f).setOnUpdate((Color newColor) => {
				black.color = newColor;
			}).setOnComplete(() => {
				black.raycastTarget = false;
			});
		});
    }

    /// <summary>
    /// Names are compared so that re-entering the panel already shown adds no duplicate history
    /// entry. The swap and the main base top-layer toggling happen at full black, and onComplete
    /// runs after the next panel is active.
    /// </summary>
    void TransitionToScene(Transform nextScene, Action onComplete = null) {
        Transform curActiveScene = FindActiveScene();
        if(curActiveScene.gameObject.name != nextScene.gameObject.name) {
            sceneHistory.Add(curActiveScene);
        }
        BlackOut(() => {
            curActiveScene.gameObject.SetActive(false);
            if(curActiveScene == mainBaseScene.transform) {
                mainBaseScene.ShowTopLayerUI(false);
            }
            nextScene.gameObject.SetActive(true);
            if(nextScene == mainBaseScene.transform) {
                mainBaseScene.ShowTopLayerUI(true);
            }
            if(onComplete != null) {
                onComplete();
            }
        });
    }
}

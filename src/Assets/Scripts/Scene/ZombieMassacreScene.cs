/*
 * Rebuilds the redo-mission list each time the screen is enabled. Old items are cleared, and
 * per-mission redo counts are reset on the first opening of a new day. One item is added per
 * finished mission, with rewards scaled to 20% of the originals and at least 1 each. An item's
 * button selects the scaled map and fires OnChooseLevel until that mission's redo count reaches 3,
 * after which the button is disabled. The count also lights that many skull icons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZombieMassacreScene : MonoBehaviour
{
    public Transform missionItemContainer;
    float redoRewardRatio = 0.2f; // 20%

    void OnEnable ()
    {
        ResetRedoMission ();

        // Remove old items
        foreach (Transform t in missionItemContainer)
        {
            // Destroy takes effect at the end of the frame, so the old items still exist while the
            // new ones are being added.
            Destroy (t.gameObject);
        }
            
        Object resource = ResourceLoader.Ins.Load<Object>("UI/MissionItem");

        List<int> listIdx = PlayerSave.Ins.GetListFinishedMissionIdx();
        for (int i = 0; i < listIdx.Count; i++)
        {
            int mapIdx = listIdx[i];
            GameObject go = Instantiate(resource) as GameObject;
            go.transform.SetParent(missionItemContainer);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            var mapData = Configurator.Ins.GetMapData(mapIdx + 1);
            // The scaled rewards are written to the clone, and the clone is what the Go button
            // passes to Controller.
            var redoMap = mapData.Clone () as MapDataParser.Map;

            // Rewards are truncated after scaling: 37 × 0.2 = 7.4 gives 7. A small reward such as
            // 3 × 0.2 = 0.6 truncates to 0 and is raised to 1.
            redoMap.reward.exp = Mathf.Max (1, (int) (mapData.reward.exp * redoRewardRatio));
            redoMap.reward.dollar = Mathf.Max (1, (int) (mapData.reward.dollar * redoRewardRatio));
            redoMap.reward.gold = Mathf.Max (1, (int) (mapData.reward.gold * redoRewardRatio));

            SetMissionItemValue (go.transform, redoMap, PlayerSave.Ins.GetOrCreateMissionRedoData (mapIdx + 1));
        }
    }

    void ResetRedoMission ()
    {
        int currDay = Utils.GetCurrentDayOfYear ();
        // Runs once per day of year. Repeat openings on the same day keep the redo counts.
        if (currDay == PlayerSave.Ins.LastRedoMissionDay)
        {
            return;
        }

        foreach (var missionData in PlayerSave.Ins.ListMissionRedoData)
        {
            missionData.doTime = 0;
        }

        PlayerSave.Ins.LastRedoMissionDay = currDay;
        Controller.Ins.SchedulePlayerSave ();
    }

    void SetMissionItemValue (Transform missionItemGO, MapDataParser.Map map, PlayerSave.MissionRedoData redoData)
    {
        Button btn = Utils.FindDeepChild (missionItemGO, "btnGo").GetComponent<Button> ();
        // Three redos per mission per day. Once the count reaches 3, the button stays visible but
        // cannot be pressed.
        if (redoData.doTime >= 3)
        {
            btn.interactable = false;
        }
        else
        {
            btn.onClick.AddListener (() =>
                {
                    Controller.Ins.SetChooseMap (map);
                    EventManager.fire (Constants.ZCEvent.OnChooseLevel.ToString(), null);
                });
        }

        Utils.FindDeepChild(missionItemGO, "Mission").GetComponent<CText>().SetText("Mission : " + map.level);
        Utils.FindDeepChild(missionItemGO, "Title").GetComponent<CText>().SetText(map.mapDesc);

        // Dollar reward
        Transform moneyDollar = Utils.FindDeepChild(missionItemGO, "PriceDollar");
        Utils.FindDeepChild(moneyDollar, "Amount").GetComponent<CText>().SetText(map.reward.dollar.ToString());

        // Gold reward
        Transform moneyGold = Utils.FindDeepChild(missionItemGO, "PriceGold");
        Utils.FindDeepChild(moneyGold, "Amount").GetComponent<CText>().SetText(map.reward.gold.ToString());

        // star rank
        var doTime = redoData.doTime;
        int j = 0;

        Transform yellowSkullContainer = Utils.FindDeepChild(missionItemGO, "YelloSkullContainer").transform;
        // Lights the first doTime skull children in order and leaves the rest as the prefab has
        // them.
        foreach (Transform item in yellowSkullContainer)
        {
            if (j < doTime)
            {
                item.gameObject.SetActive(true);
                j++;
            }
            else
            {
                break; // finished setting star
            }
        }
    }
}

/*
 * Releases spawn entries from a timeline as play time passes, handing each batch that comes due to
 * the callback. Init must run before Play, since Update reads the list that Init builds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpawnTimeLineReader : MonoBehaviour {
    ModelSpawnTimeline timeLine;
    Action<List<ModelSpawnTimeline.SpawnInfo>> callBack;
    bool started = false;
    float elapsed;
    List<ModelSpawnTimeline.SpawnInfo> listSpawn;

    public void Play() {
        started = true;
    }

    public void Init(ModelSpawnTimeline timeLine, Action<List<ModelSpawnTimeline.SpawnInfo>> callBack) {
        this.timeLine = timeLine;
        // A copy, so removing fired entries does not change the timeline's own list.
        listSpawn = new List<ModelSpawnTimeline.SpawnInfo>(timeLine.listSpawnInfo);
        this.callBack = callBack;
    }
	
	void Update () {
        if(!started) {
            return;
        }
        elapsed += Time.deltaTime;
        if(listSpawn.Count == 0) {
            return;
        }
        List<ModelSpawnTimeline.SpawnInfo> spawnList = null;
        // Each interval is measured from Play, not from the previous entry: intervals 1 and 3 fire
        // at about 1 and 3 seconds. Walking backward keeps RemoveAt from skipping items, and the
        // batch comes out in reverse list order.
        for(int i = listSpawn.Count - 1; i >= 0; i--) {
            ModelSpawnTimeline.SpawnInfo r = listSpawn[i];
            if(r.interval <= elapsed) {
                if(spawnList == null) {
                    spawnList = new List<ModelSpawnTimeline.SpawnInfo>();
                }
                spawnList.Add(r);
                listSpawn.RemoveAt(i);
            }
        }
        if(spawnList != null) {
            callBack(spawnList);
        }
	}
}

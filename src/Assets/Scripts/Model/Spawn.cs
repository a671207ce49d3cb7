/*
 * Describes a zombie spawn timeline: an HP multiplier plus a list of entries. Each entry gives a
 * group ID, zombie type, count, interval and its own HP multiplier. CreateSample returns a
 * timeline with one Skinner entry in group 1 at interval 3.
 */
using System.Collections.Generic;


public class ModelSpawnTimeline {

    public float overridHPMul = 1f;
	public List<SpawnInfo> listSpawnInfo = new List<SpawnInfo>();

    public static ModelSpawnTimeline CreateSample()
    {
        SpawnInfo sampleModel = new SpawnInfo();
        sampleModel.spawnGroupID = 1;
        sampleModel.interval = 3;
        sampleModel.zombieType = Constants.ZCZombie.Skinner;
        sampleModel.count = 1;

        ModelSpawnTimeline ret = new ModelSpawnTimeline();
        ret.listSpawnInfo.Add(sampleModel);
        ret.overridHPMul = 1;

        return ret;
    }

    public class SpawnInfo
	{
		public int spawnGroupID = 0;		
		public Constants.ZCZombie zombieType;		
		public int count;
        public float interval = 1;
        public float overridHPMul = 1f;
	}
}

/*
 * Turns JSON text into map, config and chest data through Unity's JsonUtility, and declares that
 * data as nested serializable classes whose public field names must match the JSON keys. Parse
 * unwraps the top-level maps list, while the other parsers return their root object as is.
 * OpenChest and ItemInChest keep private caches that JsonUtility does not fill; these are built on
 * first access from the parsed strings and amounts.
 */
using System.Collections.Generic;
using System;

public class MapDataParser {

	internal static List<Map> Parse (string jsonString)
	{
        var res = UnityEngine.JsonUtility.FromJson<MapData>(jsonString);
		return res.maps;
	}

    public static DataConfigFile ParseDataConfigFile(string jsonString){
		return UnityEngine.JsonUtility.FromJson<DataConfigFile>(jsonString);
	}

	public static SpecialCase ParseSpecicalCase(string jsonString){
		return UnityEngine.JsonUtility.FromJson<SpecialCase>(jsonString);
	}

	internal static OtherConfig ParseOtherConfig (string jsonString)
	{
        return UnityEngine.JsonUtility.FromJson<OtherConfig>(jsonString);
	}


    //Json Parse Data Mapping
    [Serializable]
    public class Reward:ICloneable {
        public int dollar;
        public int gold;
        public int exp;

        #region ICloneable implementation

        public object Clone ()
        {
            // All fields are ints, so this shallow copy is already fully independent of the
            // source.
            return MemberwiseClone();
        }

        #endregion
    }

    [Serializable]
    public class Wave
    {
        public string spawnTime;
        public int walker;
        public int skinner;
        public int boomer;
        public int swat;
        public int creeper;
        public int witcher;
        public int nemesis;
        public int bat;
    }
    [Serializable]
    public class SpawnData
    {
        public float hitPointMul;
        public List<Wave> waves;
    }

    [Serializable]
    public class Map: ICloneable {
        public int level;
        public string recommendWeapon;
        public Reward reward;
        public string mapName;
        public SpawnData spawnData;
        public string mapDesc;

        #region ICloneable implementation

        public object Clone ()
        {
            // The shallow copy shares spawnData and its waves list with the source. Only reward
            // gets its own copy, so reward must be non-null here.
            var res = MemberwiseClone() as Map;
            res.reward = reward.Clone() as Reward;
            return res;
        }

        #endregion
    }

    [Serializable]
    public class MapData
    {
        public List<Map> maps;
    }

    [Serializable]
    public class DataConfigFile
    {
        public string path;
        public int version;
    }

	[Serializable]
	public class OpenChest{
		public int mission;
		public int amount;
		public string rewardItem;
        /// <summary>
        /// This field is private, so JsonUtility leaves it alone; GetItem fills it from rewardItem.
        /// </summary>
        private Constants.ItemID itemID;
        public Constants.ItemID GetItem()
        {
            // Parses on the first call and caches the result. A rewardItem that is not an ItemID
            // name makes Enum.Parse throw, and a value that parses to None is parsed again on
            // every call.
            if (itemID == Constants.ItemID.None)
            {
                itemID = (Constants.ItemID)Enum.Parse(typeof(Constants.ItemID), rewardItem);
            }
            return itemID;
        }

	}

	[Serializable]
	public class SpecialCase{
		public List<OpenChest> listOpenChest;

		public SpecialCase(){
			listOpenChest = new List<OpenChest> ();
		}
	}

	[Serializable]
	public class OtherConfig{
		public List<ItemInChest> listChestItemconfig;
		public List<ItemInChest> listChestItemConfigRedo;
		public SpecialCase specialCase;
		/// <summary>
		/// True only when both chest item lists are non-null and non-empty and specialCase exists;
		/// the contents of specialCase's own list are not checked.
		/// </summary>
		public bool IsIntegrity(){
			return listChestItemconfig != null && listChestItemconfig.Count > 0
				&& listChestItemConfigRedo != null && listChestItemConfigRedo.Count > 0
				&& specialCase != null;
		}
	}

	[Serializable]
	public class ItemInChest{
		public string itemID;
		public int amount;
		public float chance;
		Constants.ItemID item;
		public Constants.ItemID GetItem(){
			if (item == Constants.ItemID.None) {
				item = (Constants.ItemID)Enum.Parse (typeof(Constants.ItemID), itemID);
			}
			return item;
		}
		ACValue acvAmount;
		public ACValue GetACVAmount_Int(){
			// Wrapped once from amount on the first call, so later changes to amount do not reach
			// the cached value.
			if (acvAmount == null) {
				acvAmount = ACValue.Create (amount);
			}
			return acvAmount;
		}
	}
}

/*
 * Holds upgrade configuration: per-level costs and percentage bonuses, cloneable base stats, and
 * an outpost entry that combines them. GetInfo turns a level number into stats by scaling a copy
 * of the base, so the stored base values never change.
 */
using System.Collections.Generic;
using System;

public class BaseUpgradeCfg
{
    public object upgradeName;
    public List<UpgradeLevelUpInfo> listUpgradeInfo;
    public int unlockByGoldCost;
    public int unlockByDollarCost;
    public object baseInfo;

    public class UpgradeLevelUpInfo
    {
        public int upgradeDollarCost;
        public int rankRequire;
        public float dmgPercent, fireRatePercent, hpPercent;

        /// <summary>
        /// Damage and fire-rate entry; hpPercent stays 0, so applying it leaves hp alone.
        /// </summary>
        public UpgradeLevelUpInfo(float dmgAddPercent, float fireRateAddPercent, int upgradeDollarCost)
        {
            this.dmgPercent = dmgAddPercent;
            this.fireRatePercent = fireRateAddPercent;
            this.upgradeDollarCost = upgradeDollarCost;
        }

        public UpgradeLevelUpInfo(float hpPercent, int upgradeDollarCost)
        {            
            this.hpPercent = hpPercent;
            this.upgradeDollarCost = upgradeDollarCost;
        }
    }

    public class BasicInfo: ICloneable
    {
        public float dmg, fireRate;
        public int hp;

        public BasicInfo(float dmg, float fireRate)
        {
            this.dmg = dmg;
            this.fireRate = fireRate;
        }

        public BasicInfo(int hp)
        {
            this.hp = hp;
        }

        /// <summary>
        /// A shallow copy is enough because every field is a value type.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class OutPostUpgradeCfg
    {
        public Constants.OutPostUpgradeID upgradeID;
        public BasicInfo basicInfo;
        public List<UpgradeLevelUpInfo> listUpgradeInfo;
        public int unlockByGoldCost;
        public string desc;

        public OutPostUpgradeCfg(Constants.OutPostUpgradeID upgradeID, int unlockByGoldCost, string desc, BasicInfo basicInfo, List<UpgradeLevelUpInfo> listUpgradeLevelUpInfo)
        {
            this.upgradeID = upgradeID;
            this.basicInfo = basicInfo;
            this.desc = desc;
            this.listUpgradeInfo = listUpgradeLevelUpInfo;
            this.unlockByGoldCost = unlockByGoldCost;
        }

        /// <summary>
        /// Level 0 returns the stored base instance itself, not a copy. For a level n above 0,
        /// entry n - 1 is applied to the base alone, so each entry holds the total bonus for its
        /// level; level 3 reads listUpgradeInfo[2], and negative levels read entry 0.
        /// </summary>
        public BasicInfo GetInfo(int startIdx)
        {
            if (startIdx == 0)
            {
                return basicInfo;
            }
            else
            {
                int idx = (startIdx > 0) ? (startIdx - 1) : 0;
                UpgradeLevelUpInfo info = listUpgradeInfo[idx];
                BasicInfo clone = basicInfo.Clone() as BasicInfo;

                clone.dmg += clone.dmg * info.dmgPercent;
                clone.fireRate += clone.fireRate * info.fireRatePercent;
                // hp is truncated: hp 7 with hpPercent 0.5 adds (int)3.5 = 3, giving 10.
                clone.hp += (int)(clone.hp * info.hpPercent);
                return clone;
            }
        }
    }
}

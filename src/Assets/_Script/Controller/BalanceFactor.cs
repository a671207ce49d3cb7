using UnityEngine;

public class BalanceFactor : MonoBehaviour {
    public class BalanceInfo {
        public bool spawnNemesis;
        public bool spawnWitcher;
        public float nemesisHPTakenRequire;
        public int numOfGrenadeToKillNemesis;
        public int teslaShotRequireToKillNemesis;
    }

    //a Nemesis only comes from this mission level on, and only to a player whose guns outgrow the mission
    public int nemesisFromLevel = 3;
    public int witcherFromLevel = 6;
    //damage per second of the best equipped weapon a mission asks for: base + perLevel x level
    public float baseDPSRequire = 70f;
    public float dpsRequirePerLevel = 5f;
    //HP the Nemesis takes before it flees
    public float baseNemesisHPTaken = 100f;
    public int baseTeslaShotToKillNemesis = 4;
    public int maxGrenadeToKillNemesis = 3;

    BalanceInfo balanceInfo;

    void Start() {
        if (Controller.Ins == null) {
            return;
        }
        int level = Controller.Ins.GetChooseMapLevel();
        float strength = GetEquippedDPS() / (baseDPSRequire + dpsRequirePerLevel * level);
        if (level < nemesisFromLevel || strength < 1f) {
            return;
        }
        balanceInfo = new BalanceInfo();
        balanceInfo.spawnNemesis = true;
        balanceInfo.spawnWitcher = level >= witcherFromLevel;
        balanceInfo.nemesisHPTakenRequire = baseNemesisHPTaken;
        balanceInfo.numOfGrenadeToKillNemesis = Mathf.Clamp(PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Grenade).amount, 1, maxGrenadeToKillNemesis);
        balanceInfo.teslaShotRequireToKillNemesis = baseTeslaShotToKillNemesis;
    }

    //fired once every Start of the scene has run, so the WalkerSpawner is listening
    void Update() {
        if (balanceInfo != null) {
            EventManager.fire(Constants.ZCEvent.OnBalanceInfo.ToString(), balanceInfo, false);
            balanceInfo = null;
        }
        enabled = false;
    }

    float GetEquippedDPS() {
        float best = 0f;
        for (int slot = 1; slot <= 2; slot++) {
            GunSave gun = PlayerSave.Ins.GetGunSaveAtSlot(slot);
            if (gun == null) {
                continue;
            }
            GunConfigurator cfg = Configurator.Ins.GetWeaponConfig(gun.name);
            if (cfg == null) {
                continue;
            }
            GunTechnicalProperties prop = cfg.GetWeaponProperties(gun.currentStarIdx);
            if (prop != null && prop.fRate > 0f && prop.dmg / prop.fRate > best) {
                best = prop.dmg / prop.fRate;
            }
        }
        return best;
    }
}

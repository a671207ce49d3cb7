/*
 * Serializable save entry for one weapon: its id, whether it is equipped and in which slot (1 by
 * default), its star index, its bullet count and a hired flag.
 */
using UnityEngine;
using System;

[Serializable]
public class GunSave
{
    public Constants.ZCWeapon name;
    public bool equipped;
    public int equipSlot = 1;

    public int currentStarIdx = 0;
    public int currentBullet = 0;
    public bool isHired = false;

    public GunSave(Constants.ZCWeapon gunName, bool equipped, int currentStar, int currentBullet, int equipSlot)
    {
        this.name = gunName;
        this.equipped = equipped;
        this.currentStarIdx = currentStar;
        this.currentBullet = currentBullet;
        this.equipSlot = equipSlot;
    }

    public GunSave(){}
}

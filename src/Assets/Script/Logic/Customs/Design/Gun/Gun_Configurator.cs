/*
 * Holds the shop and upgrade data for one weapon and turns a star level into its effective
 * properties. It counts as ranged until CreateMeleeBaseProperties switches it to melee, after
 * which the melee base and meleeUpgradeProp are used instead of baseGunProperties and
 * upgradeProperties. Each upgrade entry is combined with the base through Mul.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GunConfigurator
{
    Constants.WeaponType weaponType = Constants.WeaponType.Range;
    public List<GunTechnicalProperties> meleeUpgradeProp = new List<GunTechnicalProperties>();
    GunTechnicalProperties baseMeeleeWeaponProp;

    public GunTechnicalProperties baseGunProperties;
    public List<GunTechnicalProperties> upgradeProperties = new List<GunTechnicalProperties>();
    public int clipSize;
    public int maxBullet;
    public int bulletPrice;
    public int bulletPack;
    public int rankRequire;
    public Int64 buyNowGold;
    public Int64 buyDollar;
    public Constants.ZCWeapon weaponName;
    public String description;

    public void CreateMeleeBaseProperties(float dmg, float atkRate)
    {
        weaponType = Constants.WeaponType.Melee;
        // Damage and attack rate come from the caller; the other constructor arguments are fixed
        // at 20 and zeros.
        baseMeeleeWeaponProp = new GunTechnicalProperties(dmg, 20, atkRate, 0, 0, 0);
    }

    public GunTechnicalProperties GetUpgrade(int currentStar)
    {
        if (weaponType == Constants.WeaponType.Range)
            return upgradeProperties[currentStar];
        else if (weaponType == Constants.WeaponType.Melee)
            return meleeUpgradeProp[currentStar];

        return null;
    }

    public GunTechnicalProperties GetMaxUpgrade()
    {
        if (weaponType == Constants.WeaponType.Range)
            return upgradeProperties[upgradeProperties.Count - 1].Mul(baseGunProperties);
        else if (weaponType == Constants.WeaponType.Melee)
            return meleeUpgradeProp[meleeUpgradeProp.Count - 1].Mul(baseMeeleeWeaponProp);

        return null;
    }

    public GunTechnicalProperties GetWeaponProperties(int star)
    {
        List<GunTechnicalProperties> tempUpgradeProp = upgradeProperties;
        GunTechnicalProperties tempBaseProp = baseGunProperties;

        if (weaponType == Constants.WeaponType.Melee)
        {
            tempUpgradeProp = meleeUpgradeProp;
            tempBaseProp = baseMeeleeWeaponProp;
        }

        // Star 0 is the base and star n uses upgrade n - 1; negative stars give the base and stars
        // past the end clamp, e.g. star 7 with 5 upgrades uses index 4.
        int tempStar = Mathf.Clamp(star, 0, tempUpgradeProp.Count);

        if (tempStar == 0)
            return tempBaseProp;

        // GetUpgrade checks weaponType again, so it reads the same list chosen above.
        return GetUpgrade(tempStar - 1).Mul(tempBaseProp);
    }

    public int GetMaxStarNum()
    {
        if (weaponType == Constants.WeaponType.Range)
            return upgradeProperties.Count;
        else if (weaponType == Constants.WeaponType.Melee)
            return meleeUpgradeProp.Count;

        return 0;
    }

    public GunTechnicalProperties GetBaseProp()
    {
        if (weaponType == Constants.WeaponType.Range)
            return baseGunProperties;
        else if (weaponType == Constants.WeaponType.Melee)
            return baseMeeleeWeaponProp;

        return null;
    }

    public Constants.WeaponType GetWeaponType()
    {
        return weaponType;
    }
}

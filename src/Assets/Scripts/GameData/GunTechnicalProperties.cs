/*
 * Bundles a gun's numeric stats and an upgrade price. Instances are built from values, copied
 * field by field, or combined through Mul, where this object's stats act as fractional bonuses on
 * a base set.
 */
using UnityEngine;

public class GunTechnicalProperties
{
    public float dmg = 0;
    public float acc = 0;
    public float fRate = 0;
    public float reloadTime = 0;
    public float reCoil = 0;
    public long upgradeDollar = 0;

    public GunTechnicalProperties(){}

    public GunTechnicalProperties(float dmg, float acc, float fRate, float reload, float reCoil, long upgradeDollar = 0)
    {
        this.dmg = dmg;
        this.acc = acc;
        this.fRate = fRate;
        this.reloadTime = reload;
        this.reCoil = reCoil;
        this.upgradeDollar = upgradeDollar;
    }

    public GunTechnicalProperties(GunTechnicalProperties other)
    {
        this.dmg = other.dmg;
        this.acc = other.acc;
        this.fRate = other.fRate;
        this.reloadTime = other.reloadTime;
        this.reCoil = other.reCoil;
        this.upgradeDollar = other.upgradeDollar;
    }

    //result = base * (1 + this)
    public GunTechnicalProperties Mul(GunTechnicalProperties baseProp)
    {
        // Each stat becomes base + base × bonus: a base damage of 40 with dmg 0.25 gives 40 + 10 =
        // 50. upgradeDollar is not assigned here, so the result keeps 0.
        return new GunTechnicalProperties()
        {
            dmg = baseProp.dmg + (baseProp.dmg * this.dmg),
            acc = baseProp.acc + (baseProp.acc * this.acc),
            fRate = baseProp.fRate + (baseProp.fRate * this.fRate),
            reCoil = baseProp.reCoil + (baseProp.reCoil*this.reCoil),
            reloadTime = baseProp.reloadTime + (baseProp.reloadTime * this.reloadTime)
        };
    }
}

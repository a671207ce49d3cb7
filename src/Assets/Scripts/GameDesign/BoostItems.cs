/*
 * Store data for boost items, plus a lazily created global holder of the active boost multipliers.
 * Each multiplier is 1 when its boost is off and takes the matching Configurator value when on, so
 * callers can multiply by it unconditionally.
 */
using UnityEngine;

public class BoostItemInfo
{
    public Constants.BoostItem name;
    public string storeName;
    public LanString description;
    public int goldPrice, amount;
    public BoostItemInfo(Constants.BoostItem name, int goldPrice, int amount, string storeName, LanString desc)
    {
        this.name = name;
        this.goldPrice = goldPrice;
        this.amount = amount;
        this.storeName = storeName;
        description = desc;
    }
}


public class Boosts
{
    public bool isInfinitedBullet = false, isNoReload = false;

    /// <summary>
    /// The neutral value 1 keeps damage, fire rate, dollars and experience unchanged until a boost
    /// is switched on.
    /// </summary>
    float boostDmg = 1f, boostFrate = 1f, boostDollar = 1f, boostExp = 1f;

    /// <summary>
    /// Configurator is read only when this runs, so a later change to BOOST_DOLLAR takes effect
    /// only on the next call.
    /// </summary>
    public void SetBoostDollar(bool boost)
    {
        if (boost)
        {
            boostDollar = Configurator.Ins.BOOST_DOLLAR;
        } else
        {
            boostDollar = 1f;
        }
    }

    public void SetBoostExp(bool boost)
    {        
        if (boost)
        {
            boostExp = Configurator.Ins.BOOST_EXP;
        }
        else
        {
            boostExp = 1f;
        }
    }

    public void SetBoostDmg(bool boost)
    {
        if (boost)
        {
            boostDmg = Configurator.Ins.BOOST_DMG;
        }
        else
        {
            boostDmg = 1f;
        }
    }

    public void SetBoostFireRate(bool boost)
    {
        if (boost)
        {
            boostFrate = Configurator.Ins.BOOST_FIRE_RATE;
        }
        else
        {
            boostFrate = 1f;
        }
    }

    internal float GetBoostDmg()
    {
        return boostDmg;
    }

    internal float GetBoostFireRate()
    {
        return boostFrate;
    }

    public float GetBoostDollar()
    {
        return boostDollar;
    }

    public float GetBoostExp()
    {
        return boostExp;
    }

    static Boosts ins;

    /// <summary>
    /// Created on first access; the same instance is returned afterwards.
    /// </summary>
    public static Boosts Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new Boosts();
            }

            return ins;
        }
    }
}

/*
 * Translates game enums into the strings and numbers the UI and loaders need: sprite names,
 * display names, coupon texts, resource paths, preview frame counts and weapon categories. Each
 * lookup is an if/else chain with a fallback for unlisted values. The fallback differs by method
 * (empty string, placeholder text or a default sprite name), so callers cannot assume a miss
 * yields empty. GetGunFrom inverts GetGunName by scanning every ZCWeapon value, so the two agree
 * only while the display names stay distinct.
 */
using System;


public class Mapping {

	/// <summary>
	/// Unlisted weapons, None included, get an empty string rather than a placeholder sprite.
	/// </summary>
	public static string GetWeaponSprite(Constants.ZCWeapon weapon){
		if (weapon == Constants.ZCWeapon.Glock) {
			return "glock";
		} else if (weapon == Constants.ZCWeapon.M4A1) {
			return "m4a1";
		} else if (weapon == Constants.ZCWeapon.M4A1VIP) {
			return "m4a1_VIP";
		} else if (weapon == Constants.ZCWeapon.KSG) {
			return "ksg";
		} else if (weapon == Constants.ZCWeapon.P90) {
			return "p90";
		} else if (weapon == Constants.ZCWeapon.AK47) {
			return "ak47";
		} else if (weapon == Constants.ZCWeapon.P90VIP) {
			return "p90_vip";
		} else if (weapon == Constants.ZCWeapon.AK47VIP) {
			return "ak47_VIP";
		} else if (weapon == Constants.ZCWeapon.Tesla) {
			return "tesla";
        } else if (weapon == Constants.ZCWeapon.Katana) {
            return "katana";
        }
		return string.Empty;
	}

	internal static Constants.ZCWeapon GetGunFrom (string name)
	{
		// Compares exactly and case-sensitively against each value's display name, in the order
		// Enum.GetValues returns them. For example, "M4A1 VIP" yields M4A1VIP, while "m4a1 vip"
		// matches nothing and gives None.
		foreach (Constants.ZCWeapon t in Enum.GetValues(typeof(Constants.ZCWeapon))) {
			if (name == GetGunName (t))
				return t;
		}
		return Constants.ZCWeapon.None;
	}

	/// <summary>
	/// A new weapon needs a branch here as well, or GetGunFrom can never return it.
	/// </summary>
	internal static string GetGunName (Constants.ZCWeapon gun)
	{
		if (gun == Constants.ZCWeapon.Glock) {
			return "Glock";
		}else if (gun == Constants.ZCWeapon.M4A1) {
			return "M4A1";
		}else if (gun == Constants.ZCWeapon.M4A1VIP) {
			return "M4A1 VIP";
		}else if (gun == Constants.ZCWeapon.KSG) {
			return "KSG";
		}else if (gun == Constants.ZCWeapon.P90) {
			return "P90";
		}else if (gun == Constants.ZCWeapon.P90VIP) {
			return "P90 VIP";
        }else if (gun == Constants.ZCWeapon.AK47VIP) {
            return "AK47 VIP";
        }else if (gun == Constants.ZCWeapon.AK47) {
			return "AK47";
		}else if (gun == Constants.ZCWeapon.Tesla) {
			return "Tesla";
        }else if (gun == Constants.ZCWeapon.Katana) {
            return "Katana";
        }
		return "Unkown";
	}

	/// <summary>
	/// Dispatches on itemType and unboxes subType to that category's enum, so subType must hold the
	/// BoostItem, Item or MoneyType value matching itemType. Other item types log an error and
	/// return empty.
	/// </summary>
	internal static string GetItemSpriteName(Constants.ItemType itemType, object subType)
    {
        if (itemType == Constants.ItemType.Boost)
        {
            return GetBoostSpriteName((Constants.BoostItem)subType);
        }
        else if (itemType == Constants.ItemType.Item)
        {
            return GetItemSpriteName((Constants.Item)subType);
        }
        else if (itemType == Constants.ItemType.Money)
        {
            return GetMoneySpriteName((Constants.MoneyType)subType);
        }
        UnityEngine.Debug.LogError("Can not get GetItemSpriteName : " + itemType.ToString());
        return string.Empty;
    }

    /// <summary>
    /// Covers boosts, consumables, currencies and money coupons by ItemID. The names must match
    /// those the BoostItem, Item and MoneyType overloads give for the same items; for example,
    /// BoostDamage and BoostItem.Damage both give iconGlock. IDs without a branch, such as the
    /// weapon coupons, log an error and return empty.
    /// </summary>
    internal static string GetItemSpriteName(Constants.ItemID item)
    {
        if (item == Constants.ItemID.BoostDamage) {
            return "iconGlock";
        }else if (item == Constants.ItemID.BoostFireRate) {
            return "toc-do-ban";
        }else if (item == Constants.ItemID.DoubleDollar) {
            return "MONEY_icon";
        }else if (item == Constants.ItemID.DoubleExp) {
            return "iconSkull";
        }else if (item == Constants.ItemID.InfiniteBullet) {
            return "thung_dan";
        }else if (item == Constants.ItemID.NoReload) {
            return "bang-dan";
        }else if (item == Constants.ItemID.Grenade) {
            return "luu-dan";
        }else if (item == Constants.ItemID.Medkit) {
            return "hoi-mau";
        }else if (item == Constants.ItemID.Dollar) {
            return "tien-1";
		}else if (item == Constants.ItemID.Gold) {
			return "gold_1";
		}else if (item == Constants.ItemID.CouponMoney10) {
			return "CouponSkiner";
		}else if (item == Constants.ItemID.CouponMoney20) {
			return "CouponCreeper";
		}else if (item == Constants.ItemID.CouponMoney30) {
			return "CouponBoomer";
		}
		UnityEngine.Debug.LogError("Can not get GetItemSpriteName : " + item.ToString());
        return string.Empty;
    }

    /// <summary>
    /// An unmatched boost logs an error but still returns iconGlock, so the caller always gets a
    /// non-empty name.
    /// </summary>
    internal static string GetBoostSpriteName(Constants.BoostItem boost)
    {
        if (boost == Constants.BoostItem.Damage) {
            return "iconGlock";
        } else if (boost == Constants.BoostItem.FireRate) {
            return "toc-do-ban";
        }else if (boost == Constants.BoostItem.X2Dollar) {
            return "MONEY_icon";
        } else if (boost == Constants.BoostItem.X2Exp) {
            return "iconSkull";
        } else if (boost == Constants.BoostItem.InfiniteBullet) {
            return "thung_dan";
        } else if (boost == Constants.BoostItem.NoReload) {
            return "bang-dan";
        }
        UnityEngine.Debug.LogError("Can not get sprite : " + boost.ToString());
        return "iconGlock";
    }

    internal static string GetItemSpriteName(Constants.Item itemName)
    {
        if (itemName == Constants.Item.Grenade) {
            return "luu-dan";
        }else if (itemName == Constants.Item.Medkit) {
            return "hoi-mau";
        }
        UnityEngine.Debug.LogError("Can not get sprite : " + itemName.ToString());
        return string.Empty;
    }

    /// <summary>
    /// An unmatched money type logs an error and falls back to the name dollar instead of empty.
    /// </summary>
    internal static string GetMoneySpriteName(Constants.MoneyType money)
    {
        if (money == Constants.MoneyType.Cash) {
			return "tien-1";
        }else if (money == Constants.MoneyType.Gold) {
			return "gold_1";
        }
        UnityEngine.Debug.LogError("Can not get MoneyType : " + money.ToString());
		return "dollar";
    }

	/// <summary>
	/// Only the six coupon IDs have text and any other ID returns empty; GetItemName covers the
	/// same six IDs.
	/// </summary>
	public static string GetItemDescription(Constants.ItemID itemID){
		if (itemID == Constants.ItemID.CouponMoney10) {
			return "You get additional 10% more when buying gold or cash in the store.";
		} else if (itemID == Constants.ItemID.CouponMoney20) {
			return "You get additional 20% more when buying gold or cash in the store.";
		} else if (itemID == Constants.ItemID.CouponMoney30) {
			return "You get additional 30% more when buying gold or cash in the store.";
		}
		else if (itemID == Constants.ItemID.CouponWeapon10) {
			return "You get 10% disscount when buying weapon at the store.";
		} else if (itemID == Constants.ItemID.CouponWeapon20) {
			return "You get 20% disscount when buying weapon at the store.";
		} else if (itemID == Constants.ItemID.CouponWeapon30) {
			return "You get 30% disscount when buying weapon at the store.";
		}
		return string.Empty;
	}

	public static string GetItemName(Constants.ItemID itemID){
		if (itemID == Constants.ItemID.CouponMoney10) {
			return "10% Money Coupon";
		} else if (itemID == Constants.ItemID.CouponMoney20) {
			return "20% Money Coupon";
		} else if (itemID == Constants.ItemID.CouponMoney30) {
			return "30% Money Coupon";
		}
		else if (itemID == Constants.ItemID.CouponWeapon10) {
			return "10% Weapon Coupon";
		} else if (itemID == Constants.ItemID.CouponWeapon20) {
			return "20% Weapon Coupon";
		} else if (itemID == Constants.ItemID.CouponWeapon30) {
			return "30% Weapon Coupon";
		}
		return string.Empty;	
	}

	/// <summary>
	/// Tesla gives 41 and six other listed weapons give 21. Unlisted weapons, such as Glock, P90
	/// and Katana, give 0.
	/// </summary>
	public static int GetGunPreviewFrameCount(Constants.ZCWeapon gun){
		if (gun == Constants.ZCWeapon.P90VIP) {
			return 21;
		} else if (gun == Constants.ZCWeapon.KSG) {
			return 21;
		} else if (gun == Constants.ZCWeapon.M4A1) {
			return 21;
		} else if (gun == Constants.ZCWeapon.M4A1VIP) {
			return 21;
		} else if (gun == Constants.ZCWeapon.AK47) {
			return 21;
		} else if (gun == Constants.ZCWeapon.AK47VIP) {
			return 21;
		} else if (gun == Constants.ZCWeapon.Tesla) {
			return 41;
		}
		return 0;
	}

	/// <summary>
	/// Builds the path from the enum member name, so an ID named X gives BaseDefense/X.
	/// MainBaseHandler.RenderUpgradeAtSlotAndDestroyOldOne builds the same path inline, so both
	/// must change together.
	/// </summary>
	public static string GetUpgradeResPathFrom(Constants.OutPostUpgradeID upgradeID){
		return "BaseDefense/" + upgradeID.ToString();
	}

    /// <summary>
    /// Katana is the only melee weapon; every other value, None included, counts as ranged.
    /// </summary>
    public static Constants.WeaponType GetWeaponType(Constants.ZCWeapon zcWeapon)
    {
        if (zcWeapon == Constants.ZCWeapon.Katana)
        {
            return Constants.WeaponType.Melee;
        }
        return Constants.WeaponType.Range;
    }
}

using UnityEngine;

/// <summary>
/// Prop for various purpose
/// </summary>
public class Prop
{
	
	/// <summary>
	/// Created on first access, and every caller shares this one instance.
	/// </summary>
	private static Prop ins;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static Prop Ins {
		get {
			if (ins == null) {
				ins = new Prop ();
			}
			return ins;
		}
	}

	/// <summary>
	/// Gets the name of the resource.
	/// </summary>
	/// <returns>The resource name.</returns>
	/// <param name="zombie">Zombie.</param>
	public Constants.ZCResName GetResourceName(Constants.ZCZombie zombie)
	{
		// Each listed zombie maps to the resource of the same name. Any other value, including
		// types added later, gets None, which callers must handle.
		if (zombie == Constants.ZCZombie.Walker) {
			return Constants.ZCResName.Walker;
		} else if (zombie == Constants.ZCZombie.Skinner) {
			return Constants.ZCResName.Skinner;
		} else if (zombie == Constants.ZCZombie.Swat) {
			return Constants.ZCResName.Swat;
		} else if (zombie == Constants.ZCZombie.Creeper) {
			return Constants.ZCResName.Creeper;
		} else if (zombie == Constants.ZCZombie.Boomer) {
			return Constants.ZCResName.Boomer;
		} else if (zombie == Constants.ZCZombie.Witcher) {
			return Constants.ZCResName.Witcher;
		} else if (zombie == Constants.ZCZombie.Nemesis) {
			return Constants.ZCResName.Nemesis;
		} else if (zombie == Constants.ZCZombie.Bat) {
			return Constants.ZCResName.Bat;
		}

		return Constants.ZCResName.None;
	}
}

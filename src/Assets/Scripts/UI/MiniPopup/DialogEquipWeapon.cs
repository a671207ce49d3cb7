/*
 * Lets the player put a chosen gun into one of two equip slots. Clicking a slot swaps the
 * candidate gun with the gun in that slot. OK saves the result unless manual mode is on, then
 * passes the new and initial slot guns to an optional callback. Slot state is static so the static
 * EquipGunLogic can commit it, and it holds whatever the last opened dialog set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogEquipWeapon : MonoBehaviour
{
	public Transform slot1;
	public Transform slot2;
	public Button btnOK;

	private Button btnSlot1;
	private Button btnSlot2;
	private Constants.ZCWeapon equipGun;

	/// <summary>
	/// Static, so every instance shares these; opening a new dialog overwrites them.
	/// </summary>
	private static Constants.ZCWeapon gunToChangeAtSlot1;
	private static Constants.ZCWeapon gunToChangeAtSlot2;
	private static Constants.ZCWeapon initGunSlot1;
	private static Constants.ZCWeapon initGunSlot2;
	private bool manual = false;

	void Start ()
	{
		gunToChangeAtSlot1 = PlayerSave.Ins.GetGunAtSlot (1);
		gunToChangeAtSlot2 = PlayerSave.Ins.GetGunAtSlot (2);

		initGunSlot1 = gunToChangeAtSlot1;
		initGunSlot2 = gunToChangeAtSlot2;

		btnSlot1 = Utils.FindDeepChild (slot1, "btnChange").GetComponent<Button> ();
		btnSlot2 = Utils.FindDeepChild (slot2, "btnChange").GetComponent<Button> ();
		btnSlot1.onClick.AddListener (() => OnClickChangeWeapon (1));
		btnSlot2.onClick.AddListener (() => OnClickChangeWeapon (2));
		btnOK.onClick.AddListener (() => {
			if(!manual)
				EquipGunLogic();
			// Arguments are new slot 1, new slot 2, initial slot 1, initial slot 2.
			if(okAction != null){
				okAction(gunToChangeAtSlot1, gunToChangeAtSlot2, initGunSlot1, initGunSlot2);
			}
			Destroy (gameObject);
		});
		ChangeSlot (slot1, PlayerSave.Ins.GetGunAtSlot (1));
		ChangeSlot (slot2, PlayerSave.Ins.GetGunAtSlot (2));
	}

	public void SetManualEquipWeapon(bool manual)
	{
		this.manual = manual;
	}

	void ChangeSlot (Transform slot, Constants.ZCWeapon gunToChange)
	{
		Utils.FindDeepChild (slot, "GunName").GetComponent<CText> ().SetText (Mapping.GetGunName (gunToChange), false);
		Utils.FindDeepChild (slot, "IconGun").GetComponent<Image> ().sprite = ResourceLoader.Ins.Load<Sprite> ("UI/WeaponInShop/" + Mapping.GetWeaponSprite (gunToChange));
	}

	System.Action<Constants.ZCWeapon, Constants.ZCWeapon, Constants.ZCWeapon, Constants.ZCWeapon> okAction;

	internal void SetOkAction (System.Action<Constants.ZCWeapon, Constants.ZCWeapon, Constants.ZCWeapon, Constants.ZCWeapon> action)
	{
		this.okAction = action;
	}

	internal void SetAboutToEquipGunName (Constants.ZCWeapon selectedGun)
	{
		// Must be set before a slot is clicked, because it is the gun swapped in.
		this.equipGun = selectedGun;
	}

	void OnClickChangeWeapon (int slotNum)
	{
		// Example: slots A and B with candidate C. Clicking slot 1 gives slots C, B and candidate
		// A; then clicking slot 2 gives C, A and candidate B.
		var temp = Constants.ZCWeapon.None;
		if (slotNum == 1) {
			temp = gunToChangeAtSlot1;
			gunToChangeAtSlot1 = equipGun;
			equipGun = temp;
			ChangeSlot(slot1, gunToChangeAtSlot1);
		}
		else if (slotNum == 2) {
			temp = gunToChangeAtSlot2;
			gunToChangeAtSlot2 = equipGun;
			equipGun = temp;
			ChangeSlot(slot2, gunToChangeAtSlot2);
		}
	}

	/// <summary>
	/// Unequipping the initial guns before equipping the new ones matters: a gun that stays in
	/// place is cleared and then set again, which leaves it equipped. An empty initial slot 2 is
	/// skipped, and a missing slot 2 gun is not equipped.
	/// </summary>
	public static void EquipGunLogic(){		
		//unequip gun
		PlayerSave.Ins.GetPlayerWeapon(initGunSlot1).equipped = false;
		if (initGunSlot2 != Constants.ZCWeapon.None)
			PlayerSave.Ins.GetPlayerWeapon(initGunSlot2).equipped=false;

		GunSave gun1 = PlayerSave.Ins.GetPlayerWeapon(gunToChangeAtSlot1);
		GunSave gun2 = PlayerSave.Ins.GetPlayerWeapon(gunToChangeAtSlot2);

		gun1.equipped = true;
		gun1.equipSlot = 1;
		if (gun2 != null) {
			gun2.equipped = true;
			gun2.equipSlot = 2;
		}

		Controller.Ins.SchedulePlayerSave();
	}
}

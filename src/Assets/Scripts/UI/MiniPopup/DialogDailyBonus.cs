/*
 * Daily login reward popup. Start pairs each child slot of rewardContainer with the configured
 * reward at the same index and highlights the reward whose day equals the player's login streak.
 * OK grants that reward once per streak value and saves. Both buttons then fire NextPopup, so
 * DialogMan shows the next queued dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogDailyBonus : MonoBehaviour {

	public Transform rewardContainer;

	public Button btnOK;
	public Button btnCancel;

	// Use this for initialization
	void Start () {
		var listReward = Configurator.Ins.GetDailyBonusCfg ();
		DailyBonusModel curBonus = null;
		// Loops over the UI slot count, so child i shows configured reward i.
		for (int i = 0; i < rewardContainer.childCount; i++) {
			var reward = listReward [i];
			var selected = false;
			if (reward.dayNum == PlayerSave.Ins.LoginStreak) {
				curBonus = reward;
				selected = true;
			}
			var t = rewardContainer.GetChild (i);
			SetRewardBonus (t, reward, selected);
		}
		btnOK.onClick.AddListener (() => {
			OnClickOK (curBonus);
			EventManager.fire(Constants.ZCEvent.NextPopup.ToString(), null);
			Destroy (gameObject);
		});
		// Enabled only when the streak is at least 1 and differs from the last claimed streak;
		// TesterComp is then given the button.
		if (PlayerSave.Ins.LoginStreak >= 1 && PlayerSave.Ins.ClaimedLoginStreak != PlayerSave.Ins.LoginStreak) {
			btnOK.interactable = true;
		} else {
			btnOK.interactable = false;
		}
		TesterComp.Ins.SetButtonClaimDailyInteracable(btnOK);
		btnCancel.onClick.AddListener (() => {
			EventManager.fire(Constants.ZCEvent.NextPopup.ToString(), null);
			Destroy (gameObject);
		});
	}

	void OnClickOK(DailyBonusModel model){
		if (model == null) {
            Debug.LogError ("error");
            return;
		}
		Utils.AddItemForPlayer (model.itemID, model.GetCountACV_Int ().GetSecureValue<int> (-1f));
		// Recording the claimed streak disables OK on the next opening until LoginStreak changes.
		PlayerSave.Ins.ClaimedLoginStreak = PlayerSave.Ins.LoginStreak;
		Controller.Ins.SchedulePlayerSave ();
		TopMenu.Ins.UpdateView ();
	}

	void SetRewardBonus(Transform trans, DailyBonusModel model, bool selected){
		var path = "UI/XaiChung/";
		path += Mapping.GetItemSpriteName (model.itemID);

		Utils.FindDeepChild (trans, "Icon").GetComponent<Image> ().sprite = ResourceLoader.Ins.Load<Sprite> (path);
		// Uses the params overload, so "Day {0}" is translated and then filled with the day
		// number.
		Utils.FindDeepChild (trans, "Day").GetComponent<CText>().SetText("Day {0}", model.dayNum + string.Empty);
		Utils.FindDeepChild (trans, "Count").GetComponent<CText>().SetText(model.GetCountACV_Int ().GetUnsecureValue<int>() + string.Empty, false);


		if (selected) {
			Utils.FindDeepChild (trans, "Selected").gameObject.SetActive (true);
		} else {
			Utils.FindDeepChild (trans, "Selected").gameObject.SetActive (false);
		}
	}

}

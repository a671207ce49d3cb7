/*
 * Runs the reward-chest screen, which shows nine chests. The first three openings are free. After
 * the third, a menu offers a video or 5 gold, and each of these allows three more openings. Each
 * reward is either a special item set for the current mission or a weighted random pick from the
 * configured list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using static MapDataParser;

public class OpenChestScene : MonoBehaviour {
	/// <summary>
	/// Static flag that selects the redo reward list and turns off the per-mission special item.
	/// </summary>
	public static bool isMissionRedo = false;
	public Transform chestContainer;
	public Transform bottomMenu;
	private Button btnWathVid;
	private Button btnOpenByGold;
	private int chestOpened;
	private List<ItemInChest> listRewardCfg;
	private List<float> percents;
	private int maxChestCanOpen = 3;
	
	void Awake(){	
		btnWathVid = Utils.FindDeepChild(bottomMenu,"btnWatchVideo").GetComponent<Button>();	
		btnOpenByGold = Utils.FindDeepChild(bottomMenu,"btnOpenGold").GetComponent<Button>();

		btnWathVid.onClick.AddListener (delegate{
			DialogMan.Ins.ShowWaiting(true, 10);
			TapjoyHandler.Ins.OnUserTapOpenChest((error) => {				
				DialogMan.Ins.ShowWaiting(false,10);
				GameUtils.Ins.HandleTapjoyCallBack(error);			
			});
		});
		
		btnOpenByGold.onClick.AddListener (delegate {
			if(PlayerSave.Ins.AffordableGold(5)){
				PlayerSave.Ins.SubGold(5);
				PlayerSave.Ins.Save();
				TopMenu.Ins.UpdateView();
				
				maxChestCanOpen += 3;
			    bottomMenu.gameObject.SetActive(false);
			} else {
				EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "gold", false);
			}			
		});

		// Completing the video unlocks three more chests, as gold does, and closes the waiting
		// dialog it opened.
		EventManager.registerIfNotRegister (Constants.ZCEvent.TapjoyOpenChestComplete.ToString (), delegate(object u) {
			maxChestCanOpen += 3;
			DialogMan.Ins.ShowWaiting(false,10);
			bottomMenu.gameObject.SetActive(false);
		});
		
		
		
		Utils.FindDeepChild(bottomMenu,"btnNo").GetComponent<Button>().onClick.AddListener(delegate{
			EventManager.fire(Constants.ZCEvent.ToWordMapScene.ToString(),null, false);
		});
	}

	/// <summary>
	/// Init calls this again to reset the screen, so it clears the old chests and counters before
	/// building nine new ones.
	/// </summary>
	void Start () {
		bottomMenu.gameObject.SetActive(false);

		foreach (Transform trans in chestContainer) {
			Destroy(trans.gameObject);
		}
		chestOpened = 0;
		maxChestCanOpen = 3;
		for(int i=0; i < 9; i++){
			GameObject chest = Instantiate(ResourceLoader.Ins.Load<Object>("UI/Chest",true)) as GameObject;
			chest.transform.SetParent(chestContainer);
			chest.transform.localPosition = Vector3.zero;
			chest.transform.localScale = Vector3.one;
			chest.GetComponent<Button>().onClick.AddListener(delegate() {
				OnClickChest(chest);
			});
		}

		if(isMissionRedo){
			listRewardCfg = Configurator.Ins.GetOtherConfig().listChestItemConfigRedo;
		} else {
			listRewardCfg = Configurator.Ins.GetOtherConfig().listChestItemconfig;
		}

		percents = CalculatePercentReward(listRewardCfg);
	}

	public void Init(){
		Start();
	}

	/// <summary>
	/// Builds running totals of the chances; for example, chances 50, 30 and 20 become 50, 80 and
	/// 100.
	/// </summary>
	private List<float> CalculatePercentReward(List<ItemInChest> listRewardCfg){
		List<float> percents = new List<float>();
		float preChance = 0;
		foreach (ItemInChest item in listRewardCfg) {
			preChance += item.chance;
			percents.Add(preChance);
		}
		return percents;
	}
	
	private void OnClickChest(GameObject chest){
		// The name suffix added after opening marks the chest, so a second tap on it is ignored.
		if(chest.name.Contains("_opened")){
			return;
		}
		
		if(chestOpened >= maxChestCanOpen){
			return;
		}

        SoundPlayer.Ins.playSound(Constants.ZCSound.OpenChest.ToString(), false);

		Constants.ItemID item = Constants.ItemID.None;
		int amount = 0;

		// Only the first config entry matching the current mission is checked. Its item is given
		// only if the player owns none of it; otherwise the random pick below is used.
		if(!isMissionRedo){        
	        int currentMapLevel = Controller.Ins.GetChooseMapLevel();
	        SpecialCase sc = Configurator.Ins.GetOtherConfig().specialCase;
	        foreach(OpenChest c in sc.listOpenChest){
	            if(c.amount == 0){
	                continue;
	            }
	            if(c.mission == currentMapLevel){
	                PlayerSave.PlayerItem playerItem = PlayerSave.Ins.GetPlayerItem(c.GetItem());
	                if(playerItem == null || playerItem.amount == 0){
	                      item = c.GetItem();
	                      amount = c.amount;
	                }
	                break;
	            }
	        }
	    }

		if(item == Constants.ItemID.None){
			int indexReward = - 1;
			// The first running total that is at least the roll picks the reward; with totals 50,
			// 80 and 100, a roll of 65 gives index 1.
			float rndNumb = Random.Range(0, percents[percents.Count-1]);
			
			for(int i = 0; i < percents.Count; i++){
				if(rndNumb <= percents[i]){
					indexReward = i;
					break;
				}
			}

			item = listRewardCfg[indexReward].GetItem();
			amount = listRewardCfg[indexReward].amount;
		}
		SetChestReward(chest, item, amount);

		Utils.AddItemForPlayer(item,amount);

		PlayerSave.Ins.Save();
		TopMenu.Ins.UpdateView();

		if(item.ToString().Contains("Coupon")){
			DialogSpecialItem d = DialogMan.Ins.CreateDialogSpecialItem();
			d.SetItem(item);
		}

		chestOpened++;
		chest.name += "_opened";
		
		// The third opening shows the unlock menu instead of leaving. Later, reaching the raised
		// limit returns to the world map after one second.
		if(chestOpened == 3){
			bottomMenu.gameObject.SetActive(true);
			btnWathVid.gameObject.SetActive(true);
		}
		else if(chestOpened == maxChestCanOpen){
			Invoker.invoke(delegate{
				EventManager.fire(Constants.ZCEvent.ToWordMapScene.ToString(),null, false);
			},1);
		} 
	}
	
	private void SetChestReward(GameObject chest, Constants.ItemID itemID, int _amount){
		Image icon= Utils.FindDeepChild(chest.transform,"Icon").GetComponent<Image>();
		CText amount = Utils.FindDeepChild(chest.transform,"Amount").GetComponent<CText>();
		Image baseChest = Utils.FindDeepChild(chest.transform,"ChestImg").GetComponent<Image>();
		Image glow = Utils.FindDeepChild(chest.transform,"Glow").GetComponent<Image>();

		glow.gameObject.SetActive(true);
		baseChest.gameObject.SetActive(false);
		icon.gameObject.SetActive(true);
		amount.gameObject.SetActive(true);

		string path = "UI/XaiChung/" + Mapping.GetItemSpriteName(itemID);
		icon.sprite = ResourceLoader.Ins.Load<Sprite>(path,true);		
		amount.SetText(_amount + string.Empty, false);

		// Spins the glow without end and pulses its alpha between 1 and 0.1, keeping its RGB.
		LeanTween.rotateAroundLocal(glow.gameObject,Vector3.forward,360, 15).setLoopCount(-1);

		Color origin = new Color(glow.color.r,glow.color.g,glow.color.b);

		LeanTween.value(glow.gameObject,1.0f,0.1f,2).setLoopPingPong().setOnUpdate((float alphaValue)=>{
			glow.color = new Color(origin.r,origin.g,origin.b,alphaValue);
		});

		Fx.SetBounce(icon.gameObject);
	}
}

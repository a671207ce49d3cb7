/*
 * Top bar showing dollars, gold and rank. Its buttons fire EventManager events or start the
 * free-gold flow, and UpdateView, which StoreScene calls after balances change, animates a counter
 * only when its value differs from the one last shown.
 */
using static Constants;
using UnityEngine;
using UnityEngine.UI;

public class TopMenu : MonoBehaviour
{
	public CText txtDollar;
	public CText txtGold;
	public CText txtRank;

	public Button btnBack;
	public Button btnSetting;
	public Button btnFreeGold;
	public Button btnRank;

	public Button btnPlusDollar;
	public Button btnPlusGold;

	static TopMenu ins;
	public static TopMenu Ins
	{
		get { return ins; }
	}

    /// <summary>
    /// Balances shown at the last UpdateView; starting at 0 makes the first call animate each
    /// counter up from zero.
    /// </summary>
    private int previousGold = 0;
    private int previousDollar = 0;

	void Awake()
	{
		// The static instance is whichever TopMenu woke last.
		ins = GetComponent<TopMenu>();
		btnBack.onClick.AddListener (() =>{
			EventManager.fire(ZCEvent.UI_Click_TopMenuBack.ToString());
		});

		btnSetting.onClick.AddListener (()=>{
			EventManager.fire (ZCEvent.OnPressSetting.ToString());
		});

		btnFreeGold.onClick.AddListener (()=>{
			DialogMan.Ins.ShowWaiting(true, 10);
			// The waiting overlay stays up until Tapjoy calls back; then the returned error goes
			// to the shared handler.
			TapjoyHandler.Ins.OnUserTapFreeGold ((Error error) => {
				DialogMan.Ins.ShowWaiting(false, 10);
				GameUtils.Ins.HandleTapjoyCallBack (error);
			});
		});

		btnPlusDollar.onClick.AddListener(()=> {
			EventManager.fire(ZCEvent.UI_ToStoreScene.ToString(), "cash");
		});

		btnPlusGold.onClick.AddListener(()=> {
			EventManager.fire(ZCEvent.UI_ToStoreScene.ToString(), "gold");
		});

		// The event data must be a bool; it enables the free-gold button while a reward video is
		// available.
		EventManager.registerIfNotRegister (ZCEvent.RewardVideoAvailable.ToString (), (object available) => {
			btnFreeGold.interactable = (bool)available; 
		});
	}

    public void UpdateView()
    {
		// For example, if gold was 500 at the last call and is now 800, the counter animates from
		// 500 to 800; an unchanged dollar balance is left as shown.
		if (previousGold != PlayerSave.Ins.GetGold())
		{
            Fx.SetValue(txtGold, PlayerSave.Ins.GetGold(), 1, previousGold);
        }
		if (previousDollar != PlayerSave.Ins.GetDollar())
		{
            Fx.SetValue(txtDollar, PlayerSave.Ins.GetDollar(), 1, previousDollar);
        }
        txtRank.SetText(new LanString("Rank {0}", PlayerSave.Ins.GetRank() + string.Empty), true);
		previousDollar = PlayerSave.Ins.GetDollar();
		previousGold = PlayerSave.Ins.GetGold();
	}
		
    // Use this for initialization
    void Start()
    {
        UpdateView();
    }	
}

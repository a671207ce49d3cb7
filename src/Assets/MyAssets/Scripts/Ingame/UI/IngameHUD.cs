/*
 * Runs the in-game HUD. On-screen buttons are wired to callbacks that outside code injects through
 * the set... methods. Game events from EventManager update the ammo, health, item counts, mission
 * text and screen effects. Awake stores the static instance behind Ins, looks up child images by
 * path and registers listeners, which OnDestroy removes again. Start then attaches the button
 * handlers and reads the initial health, item counts and weapon state. Short-lived effects such as
 * the blood flash, flare, aim button lockout and wave banner are reverted later through Invoker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IngameHUD : MonoBehaviour {
	/// <summary>
	/// Callbacks supplied by outside code through the setter methods. The button handlers built in
	/// Start check each one for null, so a button pressed before its setter has run does nothing.
	/// </summary>
	private System.Action actionPressFire;
	private System.Action actionReleaseFire;
	private System.Action actionPressReload;
	private System.Action actionChangeWeapon;
	private System.Action actionWhenTouchAim;
	private System.Action actionWhenGrenadeLaunched;
	/// <summary>
	/// Real-time stamp of the last accepted DrawCameraBlood call. Zero means no call has been
	/// accepted yet.
	/// </summary>
	private float lastTimeDrawCamBlood;

	public Transform txtMissionInfo;

	Image imgFlare;
	Image imgBlood;
	Image crLeft, crRight, crTop, crBottom;
	public Transform bloodyCamera;
	Transform fxContainer;
	public HoldDownableButton btnFire, btnReload, btnChangeWeapon;
	public Button btnAim, btnGrenade, btnGrenadeLaunch, btnMedkit, btnBuyAmmo;
	public Button btnPause;
	public GameObject lockHUD;
	/// <summary>
	/// Found on the grenade launch button in Awake and driven by CountDownGrenadeLaucher.
	/// </summary>
	RadialFill radialFillForGrenadeLaunchButton;
	public Slider hpSlider, armorSlider;
	public CText txtGrenade, txtMedkit, txtAmmo1, txtAmmo2;
	public Image imgGunIcon;
	public Image imgInf;
	public Transform HPAndArmor;
	public Transform trainingLife;
	public Transform topGunIcon;
	public CText outOfAmmo;


	/// <summary>
	/// Assigned in Awake, so Ins returns null until a HUD has woken.
	/// </summary>
	static IngameHUD ins;
	public static IngameHUD Ins{get{ return ins;}}


	/// <summary>
	/// Disabling turns off aim input and raises the lockHUD overlay; enabling does the reverse.
	/// Both directions also call the fire button's pointer-up handler with null event data.
	/// </summary>
	internal void EnableInput(bool enable){
		FPSAimInput.Ins.Enable(enable);
		lockHUD.SetActive(!enable);
		btnFire.OnPointerUp (null);
	}

	/// <summary>
	/// Calls the release-fire callback directly before hiding, so setActionOnReleaseFire must have
	/// been called first.
	/// </summary>
	public void Hide(bool hide){
		actionReleaseFire ();
		this.gameObject.SetActive (!hide);
	}

	/// <summary>
	/// Each child path looked up here must exist under this transform; otherwise GetComponent is
	/// called on a null Find result and throws.
	/// </summary>
	void Awake () {
		ins = GetComponent<IngameHUD> ();

		fxContainer = Utils.FindDeepChild (transform, "Fx");
		imgFlare = transform.Find("Fx/Flare").GetComponent<Image> ();
		imgBlood = transform.Find("Fx/Blood").GetComponent<Image> ();
		imgFlare.gameObject.SetActive (false);
		imgBlood.gameObject.SetActive (false);

		// prepare cross hair
		crLeft = transform.Find("CrossHair/Left").GetComponent<Image> ();
		crRight = transform.Find("CrossHair/Right").GetComponent<Image> ();
		crTop = transform.Find("CrossHair/Top").GetComponent<Image> ();
		crBottom = transform.Find("CrossHair/Bottom").GetComponent<Image> ();

		// The arms start at the minimum spacing, which matches SetCrossHairPrecision(0).
		crLeft.rectTransform.anchoredPosition = new Vector2(-Constants.minDistanceBeetweenCrossHaire, 0);
		crRight.rectTransform.anchoredPosition = new Vector2(Constants.minDistanceBeetweenCrossHaire, 0);
		crTop.rectTransform.anchoredPosition = new Vector2(0, Constants.minDistanceBeetweenCrossHaire);
		crBottom.rectTransform.anchoredPosition = new Vector2(0, -Constants.minDistanceBeetweenCrossHaire);

		// Every listener registered in Awake is removed again in OnDestroy.
		EventManager.registerIfNotRegister (Constants.ZCEvent.EndWave.ToString(), OnEndWave);
		EventManager.registerIfNotRegister (Constants.ZCEvent.OnMissionSuccess.ToString(), OnEndMission);
		EventManager.registerIfNotRegister(Constants.ZCEvent.NemesisSpawned.ToString(), OnNemesisSpawned);
		EventManager.registerIfNotRegister(Constants.ZCEvent.Nemesis_CameraManFlewedBack.ToString(), OnCameramenFlewedBack);
		EventManager.registerIfNotRegister (Constants.ZCEvent.UpdateAmmo.ToString(), OnUpdateAmmo);
		EventManager.registerIfNotRegister (Constants.ZCEvent.UpdateGunFireFx.ToString(), OnUpdateGunFireFx);
		// The back button loads the Menu scene directly, without firing any event.
		transform.Find ("btnBack").GetComponent<Button> ().onClick.AddListener (() => {
			SceneManager.LoadScene ("Menu");
		});

		btnPause.onClick.AddListener (() => {
			EventManager.fire (Constants.ZCEvent.OnPressPause.ToString ());
		});


		EventManager.registerIfNotRegister (Constants.ZCEvent.ResourceLoaded.ToString(), OnResourceLoaded);
		EventManager.registerIfNotRegister (Constants.ZCEvent.OnGunReloaded.ToString(), OnGunReloaded);
		EventManager.registerIfNotRegister (Constants.ZCEvent.BulletHitHead.ToString(), OnBulletHitHead);
		EventManager.registerIfNotRegister (Constants.ZCEvent.OutOfAmmo.ToString(), OnOutOfAmmo);
		EventManager.registerIfNotRegister (Constants.ZCEvent.AmmoSufficent.ToString(), OnAmmoSufficient);

		radialFillForGrenadeLaunchButton = btnGrenadeLaunch.GetComponent<RadialFill> ();
	}

	/// <summary>
	/// The payload must be a boxed ZCWeapon or the cast throws. The flare is drawn for any weapon.
	/// </summary>
	private void OnUpdateGunFireFx(object obj){
		Constants.ZCWeapon weapon = (Constants.ZCWeapon)obj;

		DrawFlare ();
	}

	/// <summary>
	/// Shares the reload handler, so the UpdateAmmo payload must be a BaseGun, just like
	/// OnGunReloaded.
	/// </summary>
	private void OnUpdateAmmo(object obj){
		OnGunReloaded (obj);
	}

	private void OnCameramenFlewedBack(object obj){
		EnableInput (true);
	}

	/// <summary>
	/// Input stays locked from the nemesis spawn until the cameraman event re-enables it.
	/// </summary>
	private void OnNemesisSpawned(object obj){
		EnableInput (false);
	}



	private void OnAmmoSufficient(object obj){
		ShowOutOfAmmo (false);
	}

	/// <summary>
	/// Spawns a headshot marker 209 units above the HUD's anchor. Its alpha fades from 0.5 to 1
	/// over 0.3 s, then from 1 to 0 over 1 s, and it is destroyed after about 1.3 s. The color copy
	/// keeps the sprite's RGB while each tween step rewrites only alpha.
	/// </summary>
	public void OnBulletHitHead(object obj){
		Image skull = (Instantiate(ResourceLoader.Ins.Load<Object>("Fx/HeadShot", true)) as GameObject).GetComponent<Image>();
		skull.transform.SetParent (ins.transform);
		skull.rectTransform.anchoredPosition3D = new Vector3(0, 209, 0);
		Fx.SetBounce (skull.gameObject);

		Color color = new Color (skull.color.r, skull.color.g, skull.color.b);
		LeanTween.value (0.5f, 1f, 0.3f).setOnUpdate ((float v) => {
			color.a = v;
			skull.color = color;
		}).setOnComplete (()=> {
			LeanTween.value (1f, 0f, 1f).setOnUpdate (((float alpha) => {
				color.a = alpha;
				skull.color = color;
			})).setOnComplete (() => {
				GameObject.Destroy(skull.gameObject);
			});
		});
	}


	void OnDestroy(){
		EventManager.removeListener (Constants.ZCEvent.ResourceLoaded.ToString(), OnResourceLoaded);
		EventManager.removeListener (Constants.ZCEvent.OnMissionSuccess.ToString(), OnEndMission);
		EventManager.removeListener (Constants.ZCEvent.EndWave.ToString(), OnEndWave);
		EventManager.removeListener (Constants.ZCEvent.OnGunReloaded.ToString(), OnGunReloaded);
		EventManager.removeListener (Constants.ZCEvent.BulletHitHead.ToString(), OnBulletHitHead);
		EventManager.removeListener (Constants.ZCEvent.OutOfAmmo.ToString(), OnOutOfAmmo);
		EventManager.removeListener (Constants.ZCEvent.AmmoSufficent.ToString(), OnAmmoSufficient);
		EventManager.removeListener(Constants.ZCEvent.NemesisSpawned.ToString(), OnNemesisSpawned);
		EventManager.removeListener(Constants.ZCEvent.Nemesis_CameraManFlewedBack.ToString(), OnCameramenFlewedBack);
		EventManager.removeListener (Constants.ZCEvent.UpdateAmmo.ToString(), OnUpdateAmmo);
		EventManager.removeListener (Constants.ZCEvent.UpdateGunFireFx.ToString(), OnUpdateGunFireFx);
	}

	private void OnOutOfAmmo(object obj){
		ShowOutOfAmmo (true);
	}

	private void OnEndMission(object data){
		EnableInput (false);
		txtMissionInfo.gameObject.SetActive (true);
		Utils.FindDeepChild (txtMissionInfo, "CText").GetComponent<CText> ().SetText ("Mission Success", true);
	}

	/// <summary>
	/// Aim mode hides the side buttons, the HP/armor panel and the top gun icon. btnAim is hidden
	/// whatever show is and comes back after 1 s, so the aim toggle cannot be tapped again within a
	/// second of each change.
	/// </summary>
	internal void ShowAimHUD(bool show){
		this.btnReload.gameObject.SetActive (!show);
		this.btnChangeWeapon.gameObject.SetActive (!show);
		this.btnGrenade.gameObject.SetActive (!show);
		btnMedkit.gameObject.SetActive (!show);
		btnPause.gameObject.SetActive(!show);
		HPAndArmor.gameObject.SetActive (!show);
		topGunIcon.gameObject.SetActive (!show);

		btnAim.gameObject.SetActive (false);
		Invoker.invoke (() => {
			btnAim.gameObject.SetActive (true);
		}, 1f);
	}

	/// <summary>
	/// The End Wave banner hides itself after the configured wave delay.
	/// </summary>
	private void OnEndWave(object data){
		txtMissionInfo.gameObject.SetActive (true);
		Utils.FindDeepChild (txtMissionInfo, "CText").GetComponent<CText> ().SetText ("End Wave", true);
		Invoker.invoke (() => {
			txtMissionInfo.gameObject.SetActive (false);
		}, Configurator.Ins.GetWaveDelay ());
	}

	internal void SetActionWhenTouchAim(System.Action action){
		this.actionWhenTouchAim = action;
	}

	internal void EnableAimButton(bool enable){
		this.btnAim.gameObject.SetActive (enable);
	}

	/// <summary>
	/// Pre-creates 5 pooled camera-blood objects once resources are loaded. DrawCameraBlood takes
	/// from this pool and gives the objects back.
	/// </summary>
	private void OnResourceLoaded(object data){
		Pool.initPool (ResourceLoader.Ins.GetMiscResource (Constants.ZCResName.Fx_CameraBlood.ToString()), 5);
	}

	/// <summary>
	/// Flashes the blood overlay for 0.5 s. The this == null check uses Unity's destroyed-object
	/// equality, so the delayed callback exits if the HUD was destroyed during the wait.
	/// </summary>
	internal void OnPlayerGetHit(){
		imgBlood.gameObject.SetActive (true);
		Invoker.invoke (()=> {
			if(this == null){return;}
			imgBlood.gameObject.SetActive (false);
		}, 0.5f);
		UpdatePlayerHealth ();
	}

	internal void EnableGrenadeButton(bool enable){
		this.btnGrenadeLaunch.gameObject.SetActive (enable);
	}

	/// <summary>
	/// Shows the muzzle flare and has Invoker hide it again on a later frame.
	/// </summary>
	internal void DrawFlare(){
		imgFlare.gameObject.SetActive (true);
		Invoker.invokeLaterFrame (() => {
			imgFlare.gameObject.SetActive (false);
		});
	}

	internal void SetActionWhenGrenadeLaunched(System.Action action){
		this.actionWhenGrenadeLaunched = action;
	}

	/// <summary>
	/// wid is the full extra gap, split half per side. Example: wid 20 with minimum spacing m puts
	/// the left arm at (-10 - m, 0) and the top arm at (0, 10 + m).
	/// </summary>
	public void SetCrossHairPrecision(float wid){
		float dis = wid * 0.5f;
		crLeft.rectTransform.anchoredPosition = new Vector2(-dis - Constants.minDistanceBeetweenCrossHaire, 0);
		crRight.rectTransform.anchoredPosition = new Vector2(dis + Constants.minDistanceBeetweenCrossHaire, 0);
		crTop.rectTransform.anchoredPosition = new Vector2(0, dis + Constants.minDistanceBeetweenCrossHaire);
		crBottom.rectTransform.anchoredPosition = new Vector2(0, -dis - Constants.minDistanceBeetweenCrossHaire);
	}


	/// <summary>
	/// Returns the world positions of the four arms, so a caller can turn the current crosshair
	/// spread into screen or world space.
	/// </summary>
	public void GetAimPosition(out Vector3 left, out Vector3 right, out Vector3 top, out Vector3 bottom){
		left = crLeft.transform.position;
		right = crRight.transform.position;
		top = crTop.transform.position;
		bottom = crBottom.transform.position;
	}

	/// <summary>
	/// The blocking button is shown when input is disabled, the inverse of enable.
	/// </summary>
	internal void EnableInputRightCorner(bool enable){
		this.rightCornerBlock.gameObject.SetActive (!enable);
	}


	public void CountDownGrenadeLaucher(float sec, float maxSec){
		radialFillForGrenadeLaunchButton.CountDown (sec, maxSec);
	}

	/// <summary>
	/// Clears every toggle under List, then turns on the first remainTraingLife of them in child
	/// order. The count must not exceed the number of children. Example: with 3 children and a
	/// value of 2, the first two are on and the third is off.
	/// </summary>
	internal void SetTrainingLife(int remainTraingLife = 3){
		Transform list = Utils.FindDeepChild (trainingLife, "List");
		List<Toggle> ls = new List<Toggle>();
		foreach (Transform tran in list) {
			Toggle toggle = tran.GetComponent<Toggle> ();
			toggle.isOn = false;
			ls.Add (toggle);
		}

		for (int i = 0; i < remainTraingLife; ++i) {
			ls [i].isOn = true;
		}
	}

	/// <summary>
	/// Any extra text goes on a second line after a newline and a space, for example "Mission
	/// Failed\n Out of time". This also shows the bloody camera overlay and locks input.
	/// </summary>
	internal void ShowMissionFailed(string additionText = ""){
		string text = "Mission Failed";
		if (additionText != string.Empty) {
			text += "\n " + additionText;
		}
		txtMissionInfo.gameObject.SetActive (true);
		bloodyCamera.gameObject.SetActive (true);
		CText cTextInfo = Utils.FindDeepChild (txtMissionInfo, "CText").GetComponent<CText> ();
		cTextInfo.SetText(text, true);
		EnableInput (false);
	}



	/// <summary>
	/// obj must be a BaseGun. The remaining count comes from the gun itself and the second count
	/// from the saved currentBullet for that weapon. Melee weapons map both counts to -1, which
	/// UpdateAmmoInfo uses to hide the ammo texts.
	/// </summary>
	private void OnGunReloaded(object obj){
		BaseGun gun = obj as BaseGun;
		GunSave gunSave = PlayerSave.Ins.GetPlayerWeapon (gun.GetWeaponName ());

		int remainBullet = gun.RemainBullet();
		int maxBullet = gunSave.currentBullet;
		if (Mapping.GetWeaponType (gun.GetWeaponName ()) == Constants.WeaponType.Melee) {
			remainBullet = -1;
			maxBullet = -1;
		}

		UpdateAmmoInfo (remainBullet, maxBullet);
	}

	/// <summary>
	/// A value of -1 hides its text. With the infinite-bullet boost, imgInf is shown and txtAmmo2
	/// keeps its old text. Example: (12, 90) without the boost shows "12/" and "90".
	/// </summary>
	private void UpdateAmmoInfo(int remainBullet, int maxBullet){
		if(remainBullet == -1){
			txtAmmo1.gameObject.SetActive (false);
		}else{
			txtAmmo1.gameObject.SetActive (true);
		}

		if(maxBullet == -1){
			txtAmmo2.gameObject.SetActive (false);
		}else{
			txtAmmo2.gameObject.SetActive (true);
		}

		imgInf.gameObject.SetActive (false);
		txtAmmo1.SetText (remainBullet + "/", false);

		if (Boosts.Ins.isInfinitedBullet) {
			imgInf.gameObject.SetActive (true);
		} else {
			txtAmmo2.SetText (maxBullet + string.Empty, false);
		}
	}

	/// <summary>
	/// Skipped under the infinite-bullet boost, where imgInf stands in for the count.
	/// </summary>
	internal void UpdateGunCurrentAmmo(int currentBullet){
		if (Boosts.Ins.isInfinitedBullet) {
			return;
		} else {
			txtAmmo2.SetText (currentBullet + string.Empty, false);
		}
	}

	/// <summary>
	/// Handlers are attached here rather than in Awake, so the injected actions can be set at any
	/// time before a press. Changing weapon refreshes the icon and ammo right after the injected
	/// action runs. The final calls fill the HUD from the current player state.
	/// </summary>
	private void Start () {
		this.EnableInputRightCorner (true);
		btnFire.AddHoldDownAction( () => { if(actionPressFire != null) {actionPressFire();} });
		btnFire.AddReleaseAction( () => { if(actionReleaseFire != null) {actionReleaseFire();} });

		btnReload.AddHoldDownAction( () => { if(actionPressReload != null) {actionPressReload();} });
		btnAim.onClick.AddListener(() => {if(actionWhenTouchAim != null) {actionWhenTouchAim();} });
		btnChangeWeapon.AddHoldDownAction( () => { if(actionChangeWeapon != null) {actionChangeWeapon(); OnChangeWepon();} });
		btnGrenadeLaunch.onClick.AddListener(() => {if(actionWhenGrenadeLaunched != null) {actionWhenGrenadeLaunched();} });

		btnGrenade.onClick.AddListener (() => { EventManager.fire(Constants.ZCEvent.ThrowGrenade.ToString()); });
		btnMedkit.onClick.AddListener (()=>{EventManager.fire(Constants.ZCEvent.UseMedKit.ToString());});

		btnBuyAmmo.onClick.AddListener(()=>{EventManager.fire(Constants.ZCEvent.BuyAmmo.ToString());});

		UpdatePlayerHealth ();
		UpdatePlayerItem ();
		OnChangeWepon ();
	}

	/// <summary>
	/// The grenade button stays non-interactable for sec seconds and is then re-enabled by Invoker.
	/// </summary>
	public void DisableThrowGrenadeFor(int sec){
		btnGrenade.interactable = false;
		Invoker.invoke (() => {
			btnGrenade.interactable = true;
		}, sec);
	}

	/// <summary>
	/// Requires a player holding a weapon. The icon sprite is loaded from UI/WeaponInShop using the
	/// sprite name from Mapping, then the ammo texts are refreshed through OnGunReloaded.
	/// </summary>
	private void OnChangeWepon(){
		Player player = Controller.Ins.GetPlayer ();
		BaseGun weapon = player.GetUsingWeapon ();
		Constants.ZCWeapon name = weapon.GetWeaponName ();

		imgGunIcon.sprite = ResourceLoader.Ins.Load<Sprite> ("UI/WeaponInShop/" + Mapping.GetWeaponSprite(name), true);

		OnGunReloaded (weapon);
	}

	public void setActionOnHoldDownFire(System.Action pressFires){
		this.actionPressFire = pressFires;
	}

	public void setActionOnReleaseFire(System.Action action){
		this.actionReleaseFire = action;
	}

	public void setActionOnPressReload(System.Action pressReload){
		this.actionPressReload = pressReload;
	}

	public void SetActionOnPressChangeWeapon(System.Action action){
		this.actionChangeWeapon = action;
	}

	/// <summary>
	/// Training swaps the HP/armor, medkit and grenade controls for the life toggles and resets the
	/// toggles to the default of 3.
	/// </summary>
	internal void OnTrainingMap(bool onTraining){
		HPAndArmor.gameObject.SetActive (!onTraining);
		btnMedkit.gameObject.SetActive (!onTraining);
		btnGrenade.gameObject.SetActive (!onTraining);

		trainingLife.gameObject.SetActive (onTraining);
		SetTrainingLife ();
	}

	/// <summary>
	/// Rate-limited: a call within 0.5 s of the last accepted one is dropped. Example: accepted at
	/// 10.0 s, a call at 10.3 s is dropped and one at 10.6 s is accepted. The splat goes at a
	/// random integer offset from -200 to 199 on each axis, scaled 1 to 1.5, and is returned to the
	/// pool after 2.9 s.
	/// </summary>
	public void DrawCameraBlood(){
		if (lastTimeDrawCamBlood == 0) {
			lastTimeDrawCamBlood = Time.realtimeSinceStartup;
		} else {
			if (Time.realtimeSinceStartup - lastTimeDrawCamBlood < 0.5f) {
				return;
			} else {
				lastTimeDrawCamBlood = Time.realtimeSinceStartup;
			}
		}
		int x = Random.Range (-200, 200);
		int y = Random.Range (-200, 200);
		float scale = Random.Range (1f, 1.5f);
		GameObject bloodCamGO = Pool.getGameObject (ResourceLoader.Ins.GetMiscResource (Constants.ZCResName.Fx_CameraBlood.ToString()));
		bloodCamGO.transform.SetParent (fxContainer);
		bloodCamGO.transform.localPosition = Vector3.zero;
		bloodCamGO.transform.localScale = new Vector3(scale, scale, scale);
		bloodCamGO.transform.GetComponent<RectTransform> ().localPosition = new Vector3 (x, y, 0);

		Invoker.invoke ((object goToRecycle) => {
			Pool.putBackInPool (ResourceLoader.Ins.GetMiscResource (Constants.ZCResName.Fx_CameraBlood.ToString()), goToRecycle as GameObject);
		}, 2.9f, bloodCamGO);
	}

	/// <summary>
	/// Returns to the pool every child of the Fx container whose name contains "CameraBlood".
	/// </summary>
	public void ClearCameraBlood(){
		foreach (Transform child in fxContainer) {
			if (child.gameObject.name.Contains ("CameraBlood")) {
				Pool.putBackInPool (ResourceLoader.Ins.GetMiscResource (Constants.ZCResName.Fx_CameraBlood.ToString()), child.gameObject);
			}
		}
	}

	/// <summary>
	/// Does nothing while there is no player. The armor ratio is cast to float before dividing.
	/// </summary>
	public void UpdatePlayerHealth(){
		Player player = Controller.Ins.GetPlayer ();
		if (player != null) {
			hpSlider.value = player.GetCurHP () / player.GetMaxHP ();
			armorSlider.value = (float)player.GetCurArmor () / player.GetMaxArmor ();
		}
	}

	/// <summary>
	/// Counts are shown as "x " plus the amount, for example "x 3".
	/// </summary>
	public void UpdatePlayerItem(){
		txtGrenade.SetText("x " + PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Grenade).amount, false);
		txtMedkit.SetText("x " + PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Medkit).amount, false);
	}

	/// <summary>
	/// Set active by EnableInputRightCorner(false), where it sits over the right corner controls.
	/// </summary>
	public Button rightCornerBlock;

	/// <summary>
	/// The F key mirrors the fire button for press and release, calling the injected callbacks
	/// directly.
	/// </summary>
	void Update () {
		if (Input.GetKeyDown (KeyCode.F)) {
			this.actionPressFire ();
		}

		if (Input.GetKeyUp (KeyCode.F)) {
			this.actionReleaseFire ();
		}
	}

	/// <summary>
	/// Returns early when already in the requested state, so the blink tween is not restarted on
	/// every event. Showing cancels any tweens on the text object, then loops alpha from 1 to 0
	/// over 0.5 s in ping-pong.
	/// </summary>
	public void ShowOutOfAmmo(bool show){
		if (outOfAmmo.gameObject.activeSelf == show) {
			return;
		} else {
			outOfAmmo.gameObject.SetActive(show);
		}

		if (show) {
			Text txtAmmo = outOfAmmo.GetTextComp ();
				Color colorChange = new Color (txtAmmo.color.r, txtAmmo.color.g, txtAmmo.color.b);
				LeanTween.cancel (txtAmmo.gameObject);
				LeanTween.value (txtAmmo.gameObject, 1, 0, 0.5f).setOnUpdate ((float value) => {
					colorChange.a = value;
					txtAmmo.color = colorChange;
				}).setLoopPingPong ();
		}
	}
}

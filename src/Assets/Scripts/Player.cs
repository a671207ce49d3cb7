/*
 * Drives the first-person player: its hit points, two weapon slots, aiming zoom, grenade throw and
 * recoil. CreateWeapon instantiates the weapon prefabs under a container found in the scene and
 * makes the first one active. initGunWithHUd wires the HUD buttons to the active gun, and rebinds
 * them whenever the player switches weapons. Incoming damage goes to TakeDamaged, which uses the
 * saved armor before hit points. Zoom state is held in two flags: aiming follows the HUD toggle,
 * and isZoomedIn guards the camera tween.
 */
using UnityEngine;
using System;

public class Player : MonoBehaviour {
	public GrenadeThrower grenadeThrower;
	private int hp = 100;

	private Transform weaponContainer;
	private BaseGun firstWeapon;
	private BaseGun secondWeapon;
	private BaseGun usingWeapon;
	private Transform container;
	private bool aiming = false;
	private bool isZoomedIn = false;
	private AlphaGlowScreenFx cameraFx;

	/// <summary>
	/// Returns the slot not in use, which may be null when only one weapon was created; the
	/// weapon-switch handler checks for that.
	/// </summary>
	private BaseGun GetOtherWeapon(){
		if(usingWeapon == firstWeapon){
			return secondWeapon;
		}
		if(usingWeapon == secondWeapon){
			return firstWeapon;
		}
		return usingWeapon;
	}
	/// <summary>
	/// Hides the gun model and right-corner input while the thrower runs, and restores both in the
	/// completion callback.
	/// </summary>
	public void ThrowGrenade(){
		grenadeThrower.gameObject.SetActive(true);
		usingWeapon.ShowModel(false);
		IngameHUD.Ins.EnableInputRightCorner(false);
		grenadeThrower.Throw(delegate{
			grenadeThrower.gameObject.SetActive(false);
			usingWeapon.ShowModel(true);
			IngameHUD.Ins.EnableInputRightCorner(true);
		});
	}

	public AlphaGlowScreenFx GetCameraFx(){
		return cameraFx != null ? cameraFx : Camera.main.GetComponent<AlphaGlowScreenFx>();
	}
	/// <summary>
	/// Only the first weapon is bound to the HUD here; the second is bound when the player switches
	/// to it.
	/// </summary>
	public void CreateWeapon(Constants.ZCWeapon firstWeapon, Constants.ZCWeapon secondWeapon){
		if(container == null){
			InitContainer();
		}

		this.firstWeapon = CreateWeapon(firstWeapon);
		initGunWithHUd(this.firstWeapon,IngameHUD.Ins);

		if(secondWeapon != Constants.ZCWeapon.None){
			this.secondWeapon = CreateWeapon(secondWeapon);
		}

		usingWeapon = this.firstWeapon;
		this.firstWeapon.PerformShowUp();
	}
	

	internal float GetHPRatio()
	{
		return GetCurHP()/GetMaxHP();
	}

    internal bool IsAlive()
    {
        return GetCurHP()>0;
    }

	/// <summary>
	/// Katana keeps its prefab's local position as its offset, and every other weapon takes
	/// GetOffsetPosition; P90, P90VIP and AK47VIP are tilted -4.43 degrees about x. Gun properties
	/// are applied one frame later, so the returned gun does not have them yet.
	/// </summary>
	private BaseGun CreateWeapon(Constants.ZCWeapon weapon){
		BaseGun createdWeapon = null;
		Vector3 localRotation = Vector3.zero;
		Vector3 offsetPos = Vector3.zero;

		if(weapon == Constants.ZCWeapon.None){
			return createdWeapon;
		}

		if(weapon == Constants.ZCWeapon.Glock){
			GunGlock gunGlock = GameObject.Instantiate<GameObject>(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Glock_WithHand.ToString()) as GameObject).GetComponent<GunGlock>();
			createdWeapon = gunGlock;
		} else if (weapon == Constants.ZCWeapon.KSG) {
			GunKSG gunKSG = GameObject.Instantiate<GameObject>(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.KSG_WithHand.ToString()) as GameObject).GetComponent<GunKSG>();
			createdWeapon = gunKSG;
        } else if(weapon == Constants.ZCWeapon.M4A1){   
            GunM4A1 gunM4A1 = GameObject.Instantiate<GameObject>(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.M4A1_WithHand.ToString()) as GameObject).GetComponent<GunM4A1>();
			createdWeapon = gunM4A1;
        }else if(weapon == Constants.ZCWeapon.M4A1VIP){   
			GunM4A1VIP gunM4A1VIP = GameObject.Instantiate<GameObject>(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.M4A1VIP_WithHand.ToString()) as GameObject).GetComponent<GunM4A1VIP>();
			createdWeapon = gunM4A1VIP;
		} else if(weapon == Constants.ZCWeapon.P90){
			GunP90 gunP90 = GameObject.Instantiate<GameObject>(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.P90_WithHand.ToString()) as GameObject).GetComponent<GunP90>();
			createdWeapon = gunP90;
			localRotation = new Vector3(-4.43f,0,0);
		} else if(weapon == Constants.ZCWeapon.P90VIP){
			GunP90VIP gunP90VIP = GameObject.Instantiate<GameObject>(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.P90VIP_WithHand.ToString()) as GameObject).GetComponent<GunP90VIP>();
			createdWeapon = gunP90VIP;
			localRotation = new Vector3(-4.43f,0,0);
		} else if(weapon == Constants.ZCWeapon.AK47){
			GunAK47 gunAK47 = GameObject.Instantiate<GameObject>(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.AK47_WithHand.ToString()) as GameObject).GetComponent<GunAK47>();
			createdWeapon = gunAK47;
		} else if(weapon == Constants.ZCWeapon.AK47VIP){
			GunAK47VIP gunAK47VIP = GameObject.Instantiate<GameObject>(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.AK47VIP_WithHand.ToString()) as GameObject).GetComponent<GunAK47VIP>();
			createdWeapon = gunAK47VIP;
			localRotation = new Vector3(-4.43f,0,0);
		} else if(weapon == Constants.ZCWeapon.Tesla){
			GunTesla gunTesla = GameObject.Instantiate<GameObject>(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Tesla_WithHand.ToString()) as GameObject).GetComponent<GunTesla>();
			createdWeapon = gunTesla;
		} else if(weapon == Constants.ZCWeapon.Katana){
			Katana gunKatana = GameObject.Instantiate<GameObject>(ResourceLoader.Ins.Load<UnityEngine.Object>("InGameWeapon/Katana", false) as GameObject).GetComponent<Katana>();
			createdWeapon = gunKatana;
			offsetPos = gunKatana.transform.localPosition;
		}
		if(createdWeapon.GetWeaponName() != Constants.ZCWeapon.Katana){
			offsetPos = createdWeapon.GetOffsetPosition();
		}
		createdWeapon.transform.SetParent(container);
		// zeroOut runs after reparenting, so the reset position and scale are relative to the
		// container before the offset is applied.
		zeroOut(createdWeapon.transform);
		createdWeapon.transform.localPosition = offsetPos;
		createdWeapon.transform.localRotation = Quaternion.Euler(localRotation);

		GunConfigurator gunCfg = Configurator.Ins.GetWeaponConfig(weapon);
		GunTechnicalProperties playerGunProp = Controller.Ins.CreatePlayerGunProperties(gunCfg);
        GunProperties gunProp = CreateGunCompPropertiesFrom(playerGunProp, gunCfg);

		Invoker.invokeLaterFrame(()=>{
			createdWeapon.SetProperties(gunProp);
		});

		return createdWeapon;
	}
	
    /// <summary>
    /// Snaps the container back by -recoil degrees about its local x axis at once, then tweens it
    /// forward by +recoil over the configured recoil time, ending where it started.
    /// </summary>
    public void Recoil(float recoil){
		LeanTween.rotateAroundLocal(weaponContainer.gameObject,Vector3.right,-recoil,0.0f);
		LeanTween.rotateAroundLocal(weaponContainer.gameObject,Vector3.right,recoil,Configurator.Ins.GetRecoilSpeed());
    }

    /// <summary>
    /// The speed fields are base value over player value; for example, a base reload of 2s and a
    /// player reload of 1.6s give reloadSpeed 1.25.
    /// </summary>
    private GunProperties CreateGunCompPropertiesFrom(GunTechnicalProperties playerGunProp, GunConfigurator gunCfg)
    {
        return new GunProperties(){
            gun = gunCfg.weaponName,
            accuracyPerShot = playerGunProp.acc,
            canvasW = Controller.Ins.getCanvasRect().rect.width,
            canvasH = Controller.Ins.getCanvasRect().rect.height,
            clipSize = gunCfg.clipSize,
            fireRate = playerGunProp.fRate,
            fpsCamera = Camera.main,
            dmg = playerGunProp.dmg,
            recoil = playerGunProp.reCoil,
            reloadTime = playerGunProp.reloadTime,
            reloadSpeed = gunCfg.GetBaseProp().reloadTime / playerGunProp.reloadTime,
            shootSpeed = gunCfg.GetBaseProp().fRate/playerGunProp.fRate,
        }; 
    }

	internal void SetCurHP(int value)
	{
		hp = value;
	}
	/// <summary>
	/// Resets local position and scale, but copies the player's world rotation rather than zeroing
	/// the local rotation.
	/// </summary>
	public void zeroOut(Transform trans){
		trans.localPosition = Vector3.zero;
		trans.localScale = Vector3.one;
        trans.rotation = transform.rotation;
	}

	private void InitContainer()
	{
		Transform transFormContainer = GameObject.Find("PlayerContainer").transform;
		container = transFormContainer.transform.Find("Player").transform;
	}


	/// <summary>
	/// Tweens the field of view from 30 back to 60 over 0.25s; calling it while already zoomed out
	/// does nothing.
	/// </summary>
	public void ZoomOut(){		
		if(!isZoomedIn)
			return;
		isZoomedIn = false;
		IngameHUD.Ins.ShowAimHUD(false);
		LeanTween.value(this.gameObject,delegate(float fFiewOfView) {
			Camera.main.fieldOfView = fFiewOfView;
		},30,60,0.25f);
	}
	
	private void ZoomIn(){
		if(isZoomedIn)
			return;
		isZoomedIn = true;
		IngameHUD.Ins.ShowAimHUD(true);
		LeanTween.value(this.gameObject,delegate(float fFiewOfView) {
			Camera.main.fieldOfView = fFiewOfView;
		},60,30,0.5f);
	}
	/// <summary>
	/// weaponContainer is searched under this object, while container is found through the scene's
	/// PlayerContainer; Recoil moves the first of these.
	/// </summary>
	void Start () {
		weaponContainer = Utils.FindDeepChild(transform, "Player");
		EventManager.registerIfNotRegister (Constants.ZCEvent.AK47VIP_Reload.ToString(), OnAK47VIPReload);

		cameraFx = Camera.main.GetComponent<AlphaGlowScreenFx>();
	}

	void OnDestroy(){
		EventManager.removeListener (Constants.ZCEvent.AK47VIP_Reload.ToString(), OnAK47VIPReload);
	}
	/// <summary>
	/// An AK47VIP reload drops the zoom and clears aiming, so the next aim tap zooms in again.
	/// </summary>
	void OnAK47VIPReload(object data)
	{
		if (aiming) {
			ZoomOut ();
			aiming = false;
		}
	}
	void OnTouchAim()
	{
		aiming = !aiming;
		if (aiming) {
			// Zoom in;
			ZoomIn ();
		} else {
			// Zoom out
			ZoomOut ();
		}
	}
	/// <summary>
	/// Every button and callback is reset first so the abilities of the previous gun do not carry
	/// over. The exact-type checks mean subclasses of the two special guns get no ability button.
	/// The fire and reload delegates capture this gun, so they are replaced on each call.
	/// </summary>
	public void initGunWithHUd(BaseGun gun,IngameHUD hud)
	{				
		hud.ShowOutOfAmmo(false);
		hud.EnableGrenadeButton(false);
		hud.EnableAimButton(false);
		hud.SetActionWhenTouchAim(null);
		hud.SetActionWhenGrenadeLaunched (null);
		if (gun.GetType () == typeof(GunAK47VIP)) {
			hud.EnableAimButton(true);
			hud.SetActionWhenTouchAim(OnTouchAim);
		} 
		if (gun.GetType () == typeof(GunM4A1VIP)) {
			GunM4A1VIP m4VIP = gun as GunM4A1VIP;

			hud.EnableGrenadeButton (true);
			hud.SetActionWhenGrenadeLaunched (OnTouchGrenadeLaucher);
			hud.CountDownGrenadeLaucher (m4VIP.GetAbilityCoolDownTime (), Configurator.Ins.GetM4A1VIPLaunchCoolDownTime ());
		}
		hud.setActionOnHoldDownFire(delegate() {
			gun.PullTrigger();
		});
		hud.setActionOnReleaseFire(delegate() {
			gun.ReleaseTrigger();
		});
		hud.setActionOnPressReload(delegate() {
			gun.OnPressReload();
		});
		hud.SetActionOnPressChangeWeapon(delegate() {
			// PerformShowDown may refuse; in that case the active weapon and HUD bindings stay
			// unchanged.
			if(GetOtherWeapon() != null && usingWeapon.PerformShowDown()){
				BaseGun newWeapon = GetOtherWeapon();
				newWeapon.PerformShowUp();
				usingWeapon = newWeapon;
				initGunWithHUd(usingWeapon,hud);
			}
		});
	}
	
	/// <summary>
	/// The cooldown restarts at its full configured length only when FireGrenade reports a shot.
	/// </summary>
	void OnTouchGrenadeLaucher() 
	{
		GunM4A1VIP m4VIP = GetUsingWeapon () as GunM4A1VIP;
		bool canFireGrenade = m4VIP.FireGrenade ();
		if (canFireGrenade) {
			IngameHUD.Ins.CountDownGrenadeLaucher (Configurator.Ins.GetM4A1VIPLaunchCoolDownTime (), Configurator.Ins.GetM4A1VIPLaunchCoolDownTime ());
		}
	}
	internal BaseGun GetUsingWeapon()
	{
		return usingWeapon;
	}
	// Update is called once per frame
	void Update () {
		if(usingWeapon != null){
			IngameHUD.Ins.SetCrossHairPrecision(usingWeapon.GetPrecisionValue());
		}
	}

	public Vector3 GetBarrelPosition()
	{
		return usingWeapon.GetBarrel().position;
	}

	internal int GetCurHP()
	{
		return hp;
	}

	internal float GetMaxHP()
	{
		return 100;
	}

    public bool IsDead(){
        return hp <= 0;
    }

    /// <summary>
    /// Armor, while above zero, absorbs the whole hit and any excess is lost: with 10 armor, 25
    /// damage leaves armor at 0 and hp unchanged. Returns whether the player is dead, and is true
    /// at once if hp was already zero.
    /// </summary>
    public bool TakeDamaged(int damage, out bool hitArmor){
        hitArmor = false;
        if(hp <= 0){
            return true;
        }

		if(PlayerSave.Ins.GetArmorHP() <= 0){
            hp -= damage;
            if(hp < 0){
                hp = 0;
            }            
        }else {
            hitArmor = true;
            PlayerSave.Ins.SetArmorHP(PlayerSave.Ins.GetArmorHP() - damage);
            if(PlayerSave.Ins.GetArmorHP() < 0){
                PlayerSave.Ins.SetArmorHP(0);
            }            
        }
        return hp <= 0;        
    }

    internal int GetCurArmor()
    {
        return PlayerSave.Ins.GetArmorHP();
    }

    /// <summary>
    /// The armor level is 1-based, so level 1 reads the first armor config entry.
    /// </summary>
    internal int GetMaxArmor()
    {
        return Configurator.Ins.GetListArmorCfg()[PlayerSave.Ins.GetArmorLevelNum() - 1].hp;            
    }
}

using System.Collections.Generic;
using UnityEngine;

public class GunAK47 : BaseGun
{
	private BulletTracer bulletTracer;

	private int collideLayer;
	private int layerDynamicObj;

	float shootTime = 0.167f;
	GunSave gunSave;

	/// <summary>
	/// States: PutDown, then PutUp on show, then IdleOrShoot after 1 s, with Reload in between
	/// refills. Firing, reloading and putting down all require IdleOrShoot.
	/// </summary>
	GunState gunState = GunState.PutDown;

	public override void PullTrigger ()
	{
		if (gunState == GunState.IdleOrShoot) {
			EventManager.fire(Constants.ZCEvent.GunPullTrigger.ToString(), EventMessage.Create(this.transform, null));
		}
	}

	public override void ReleaseTrigger ()
	{
		// Release is sent in every state, so firing stops even if the gun left IdleOrShoot
		// mid-burst.
		EventManager.fire (Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(this.transform, null) );
	}

	private void ToIdle (object data)
	{
		if (gunState == GunState.IdleOrShoot) {
			animator.SetTrigger ("Idle");
		}
	}

	void Awake ()
	{
		BaseAwake ();

		reloadLen = 2.5f;
		offset = new Vector3 (0.075f, -1.51f, 0.147f);
		showDownLen = 0.625f;
		accuracyPerShot = 30;
	}

	public override Constants.ZCWeapon GetWeaponName ()
	{
		return Constants.ZCWeapon.AK47;
	}

	// Use this for initialization
	void Start ()
	{
		BaseStart ();

		collideLayer = ~LayerMask.GetMask ("player");
		layerDynamicObj = LayerMask.NameToLayer ("dynamic_object");
		gunClip = GetComponentInChildren<GunClip> ();
		bulletTracer = GetComponentInChildren<BulletTracer> ();

		bulletTracer.Init (~LayerMask.GetMask ("player"));
		gunSave = PlayerSave.Ins.GetPlayerWeapon (GetWeaponName());

		EventManager.registerIfNotRegister (Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
		EventManager.registerIfNotRegister (Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
		EventManager.registerIfNotRegister (Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
	}

	private void OnReceiverOutOfBullet (object obj)
	{
		// These events are global and every gun listens, so each handler drops messages from other
		// weapons.
		if (EventMessage.IsComeFromSameWeapon(this.transform, obj) == false) {
			return;
		}
		if (gunState != GunState.IdleOrShoot) {
			return;
		}
		SoundPlayer.Ins.playSound (Constants.ZCSound.OutOfAmmo.ToString (), false, false);
	}

	void OnBulletThroughTracer (object obj)
	{
		if (EventMessage.IsComeFromSameWeapon(this.transform, obj) == false) {
			return;
		}

		animator.SetTrigger ("Shoot");
		// Debounces the return to idle. It happens 0.835 s (0.167 × 5) after the last shot, not
		// after each one.
		Invoker.Remove (ToIdle);
		Invoker.invoke (ToIdle, shootTime * 5, null);
		
		SoundPlayer.Ins.playSound (Constants.ZCSound.AK47_Fire.ToString (), false, false);

		GunProperties prop = (GunProperties)(obj as EventMessage).data;
        HitInfo hitInfo = GameUtils.CreateHitInfoFrom(prop);
		EventManager.fire (Constants.ZCEvent.GunHit2.ToString (), hitInfo);

		// A bullet counts as hitting a wall whenever the hit carries no zombie tag, including when
		// no collider was hit.
		if (hitInfo.tagData == null || (hitInfo.tagData.ContainsKey(HitInfo.hitZombie) == false)) {
			EventManager.fire (Constants.ZCEvent.BulletHitWall.ToString (), EventMessage.Create(this.transform, prop));
		}				
	
		NotifyUpdateAmmo ();
		NotifyUpdateGunFireFx ();
		Controller.Ins.GetPlayer().Recoil(prop.recoil);
	}

	void OnClipNeedToReload (object obj)
	{
		if (EventMessage.IsComeFromSameWeapon(this.transform, obj) == false) {
			return;
		}
		// With no reserve bullets and no infinite-bullet boost, the out-of-ammo notice is shown
		// and no reload starts.
		if (!Boosts.Ins.isInfinitedBullet && Controller.Ins.GetUsingGunAvailableBullets () <= 0) {
			IngameHUD.Ins.ShowOutOfAmmo (true);
			return;
		}
		EventMessage eventMessage = (EventMessage)obj;
		int missingBulletInclip = (int)eventMessage.data;

		// The no-reload boost refills at once, without the animation or a state change.
		if (Boosts.Ins.isNoReload) {
			ReloadLogic (missingBulletInclip);
		} else {
			// Stop firing before entering Reload so the trigger is not held through the reload.
			EventManager.fire (Constants.ZCEvent.GunReleaseTrigger.ToString (), EventMessage.Create (this.transform, null));
			gunState = GunState.Reload;
			IngameHUD.Ins.ShowOutOfAmmo (false);
			animator.SetTrigger ("Reload");

			// The refill waits gunProp.reloadTime; until then the state blocks firing, manual
			// reload and put-down.
			Invoker.invoke (() => {
				gunState = GunState.IdleOrShoot;
				ReloadLogic(missingBulletInclip);
			}, gunProp.reloadTime);
		}
	}

	void ReloadLogic(int missingBulletInclip) {
		int bullets = Controller.Ins.ReloadPlayerGun (GetWeaponName(), missingBulletInclip);
		// When the controller returns 0 bullets, nothing is announced and the HUD is left as it
		// is.
		if (bullets > 0) {
			EventManager.fire (Constants.ZCEvent.GunClipReloaded.ToString (), EventMessage.Create (this.transform, bullets));
			NotifyUpdateAmmo ();
			IngameHUD.Ins.ShowOutOfAmmo (false);
		}
	}

	void OnDestroy ()
	{
		EventManager.removeListener (Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
		EventManager.removeListener (Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
		EventManager.removeListener (Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
	}

	public override bool PerformShowDown ()
	{
		// Put-down is refused outside IdleOrShoot, for example mid-reload, and the caller gets
		// false.
		bool result = (gunState == GunState.IdleOrShoot);
		if (result) {
			animator.SetTrigger ("PutDown");
			gunState = GunState.PutDown;
		}
		return result;
	}

	public override void PerformShowUp ()
	{
		animator.SetTrigger ("PutUp");
		gunState = GunState.PutUp;
		Invoker.invoke (() => {
			gunState = GunState.IdleOrShoot;
			NotifyUpdateAmmo ();
		}, 1.0f);
	}

	public override void OnPressReload ()
	{
		// A manual reload is requested only when idle and reserve bullets remain.
		if (gunState == GunState.IdleOrShoot && Controller.Ins.GetUsingGunAvailableBullets() > 0) {
			EventManager.fire (Constants.ZCEvent.GunRequestReload.ToString (), EventMessage.Create (this.transform, null));
		}
	}

	public void OnAnimReloadClipIn ()
	{
		SoundPlayer.Ins.playSound (Constants.ZCSound.AK47_ReloadClipIn.ToString (), false, false);
	}

	public void OnAnimReloadClipOut ()
	{
		SoundPlayer.Ins.playSound (Constants.ZCSound.AK47_ReloadClipOut.ToString (), false, false);
	}

	public void OnAnimReloadDeploy ()
	{
		SoundPlayer.Ins.playSound (Constants.ZCSound.AK47_ReloadDeploy.ToString (), false, false);
	}
}

/*
 * Controls a gun with a LaserRay child through the states PutDown, PutUp, IdleOrShoot and Reload;
 * only IdleOrShoot permits firing, manual reload or holstering. It sends trigger events and
 * listens on the shared EventManager for clip-empty, bullet-tracer and receiver-empty messages,
 * acting only on those from its own transform. The laser is switched off when the gun is put down
 * and on once the one-second put-up finishes, so it shows only while the gun is usable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GunP90VIP : BaseGun
{
    private BulletTracer bulletTracer;
    private int collideLayer;
    private int layerDynamicObj;
    private GunSave gunSave;
    private LaserRay laser;
    /// <summary>
    /// Multiplied by 5, this gives 0.835 s from the last shot to the Idle animation.
    /// </summary>
    private float shootTime = 0.167f;
    private GunState gunState = GunState.PutDown;
    
    public override void PullTrigger()
    {
        if (gunState == GunState.IdleOrShoot)
        {
            EventManager.fire(Constants.ZCEvent.GunPullTrigger.ToString(), EventMessage.Create(transform, null));
        }
    }

    public override void ReleaseTrigger()
    {
        // Fires in every state, so a release always reaches listeners.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform, null));
    }
    
    private void ToIdle(object data)
    {
        // Because of this check, late timers cannot override a reload or put-down animation.
        if (gunState == GunState.IdleOrShoot)
        {
            animator.SetTrigger("Idle");
        }
    }
    
    private void Awake()
    {
        BaseAwake();
        reloadLen = 2.292f;
        offset = new Vector3(0.079F, -1.523F, 0.137F);
        showDownLen = 0.625f;
        accuracyPerShot = 10f;
    }

    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.P90VIP;
    }
        
    void Start()
    {
        BaseStart();
        collideLayer = ~LayerMask.GetMask(new string[] { "player" });
        layerDynamicObj = LayerMask.NameToLayer("dynamic_object");
        gunClip = GetComponentInChildren<GunClip>();

        bulletTracer = GetComponentInChildren<BulletTracer>();
        // Tracer hits use every layer except player.
        bulletTracer.Init(~LayerMask.GetMask(new string[]{ "player" }));

        // The laser is found once here, and PerformShowDown and PerformShowUp toggle it.
        laser = GetComponentInChildren<LaserRay>();

        gunSave = PlayerSave.Ins.GetPlayerWeapon(GetWeaponName());

        EventManager.registerIfNotRegister(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    void OnReceiverOutOfBullet(object obj)
    {
        // Ignores events raised by other guns.
        if (!EventMessage.IsComeFromSameWeapon(transform, obj)) return;
        if (gunState != GunState.IdleOrShoot) return;
        SoundPlayer.Ins.playSound(Constants.ZCSound.OutOfAmmo.ToString());
    }

    void OnBulletThroughTracer(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj)) return;
        animator.SetTrigger("Shoot");
        // Each shot cancels and reschedules ToIdle, so Idle waits until firing stops.
        Invoker.Remove(ToIdle);
        Invoker.invoke(ToIdle, shootTime * 5f, null);
        SoundPlayer.Ins.playSound(Constants.ZCSound.P90_Fire.ToString());
        GunProperties properties = (GunProperties)((EventMessage)obj).data;
        HitInfo info = GameUtils.CreateHitInfoFrom(properties);
        EventManager.fire(Constants.ZCEvent.GunHit2.ToString(), info);
        // The hitZombie check runs after GunHit2. Without that tag the shot also counts as a wall
        // hit.
        if(info.tagData == null || !info.tagData.ContainsKey(HitInfo.hitZombie))
        {
            EventManager.fire(Constants.ZCEvent.BulletHitWall.ToString(), EventMessage.Create(transform, properties));
        }
        NotifyUpdateAmmo();
        NotifyUpdateGunFireFx();
        Controller.Ins.GetPlayer().Recoil(properties.recoil);
    }

    void OnClipNeedToReload(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj)) return;
        // An empty reserve without the infinite-bullet boost only shows the out-of-ammo warning.
        if (!Boosts.Ins.isInfinitedBullet && Controller.Ins.GetUsingGunAvailableBullets() <= 0)
        {
            IngameHUD.Ins.ShowOutOfAmmo(true);
            return;
        }

        EventMessage msg = (EventMessage)obj;
        // The message carries how many bullets the clip needs.
        int missingBulletInclip = (int)msg.data;
        // Under the no-reload boost the refill is immediate, with no animation or state change.
        if (Boosts.Ins.isNoReload)
        {
            ReloadLogic(missingBulletInclip);
            return;
        }

        // The Reload state blocks trigger pulls and holstering until the refill timer, set to
        // gunProp.reloadTime, restores IdleOrShoot.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform, null));
        gunState = GunState.Reload;
        IngameHUD.Ins.ShowOutOfAmmo(false);
        animator.SetTrigger("Reload");

        Invoker.invoke((Action)delegate
        {
            gunState = GunState.IdleOrShoot;
            ReloadLogic(missingBulletInclip);           
        }, gunProp.reloadTime);
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.removeListener(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    public override bool PerformShowDown()
    {
        // This works only from IdleOrShoot. The laser goes off together with the put-down
        // animation.
        bool isInIdle = (gunState == GunState.IdleOrShoot);
        if (isInIdle)
        {
            animator.SetTrigger("PutDown");
            gunState = GunState.PutDown;
            laser.TurnLaser(false);
        }
        return isInIdle;
    }

    public override void PerformShowUp()
    {
        animator.SetTrigger("PutUp");
        gunState = GunState.PutUp;
        // One second later the gun is usable, the ammo display is refreshed and the laser comes
        // back on.
        Invoker.invoke((Action)delegate
        {
            gunState = GunState.IdleOrShoot;
            NotifyUpdateAmmo();
            laser.TurnLaser(true);
        }, 1f);
    }

    public override void OnPressReload()
    {
        // A manual reload needs the idle state and a positive reserve.
        if (gunState == GunState.IdleOrShoot && Controller.Ins.GetUsingGunAvailableBullets() > 0)
        {
            EventManager.fire(Constants.ZCEvent.GunRequestReload.ToString(), EventMessage.Create(transform, null));
        }
    }

    /// <summary>
    /// Sound hooks for the stages of the reload.
    /// </summary>
    public void OnAnimReloadClipIn()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.P90_ClipIn.ToString());
    }

    public void OnAnimReloadClipOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.P90_ClipOut.ToString());
    }

    public void OnAnimReloadDeploy()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.P90_Deploy.ToString());
    }

    private void ReloadLogic(int missingBulletInclip)
    {
        // If zero bullets are loaded, events and HUD stay unchanged.
        int reloadBullets = Controller.Ins.ReloadPlayerGun(GetWeaponName(), missingBulletInclip);
        if (reloadBullets > 0)
        {
            EventManager.fire(Constants.ZCEvent.GunClipReloaded.ToString(), EventMessage.Create(transform, reloadBullets));
            NotifyUpdateAmmo();
            IngameHUD.Ins.ShowOutOfAmmo(false);
        }
    }
}

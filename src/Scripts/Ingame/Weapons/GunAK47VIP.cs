/*
 * Drives an AK47 variant built from gadget children that talk to each other through EventManager.
 * A trigger pull travels as GunPullTrigger to the receiver, which takes rounds from the clip and
 * sends them through the barrel filter and the tracer. This class receives the result as
 * OnBulletThroughTracer, then plays animation and sound, reports the hit, updates ammo and applies
 * recoil. It also runs reloads when the clip reports ClipNeedToReload. A GunState field gates
 * shooting, reloading, and putting the gun away or taking it out.
 */
using UnityEngine;
using System.Collections.Generic;

public class GunAK47VIP : BaseGun
{
    private BulletTracer bulletTracer;
    private int collideLayer;
    private int layerDynamicObj;
    private GunSave gunSave;

    private float shootTime = 0.167f;

    /// <summary>
    /// The gun starts put away. It becomes IdleOrShoot only after PerformShowUp's delay or a
    /// finished reload.
    /// </summary>
    private GunState gunState = GunState.PutDown;

    public override void PullTrigger()
    {
        // Pulls are ignored outside IdleOrShoot, so no shots start during a reload or a weapon
        // switch.
        if (gunState == GunState.IdleOrShoot)
        {
            EventManager.fire(Constants.ZCEvent.GunPullTrigger.ToString(), EventMessage.Create(transform));
        }
    }

    public override void ReleaseTrigger()
    {
        // Sent in every state, so a held trigger is released even mid-switch.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform));
    }

    private void ToIdle(object data)
    {
        // Only goes back to Idle if the gun is still in its shooting state, so a reload or
        // put-down animation started in between is not replaced.
        if (gunState == GunState.IdleOrShoot)
        {
            animator.SetTrigger("Idle");
        }
    }
    void Awake()
    {
        BaseAwake();
        reloadLen = 2.5f;
        offset = new Vector3(.075f, -1.51f, .147f);
        showDownLen = 0.625f;
        accuracyPerShot = 30;
    }

    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.AK47VIP;
    }

    void Start()
    {
        BaseStart();
        collideLayer = ~LayerMask.GetMask("player");
        layerDynamicObj = LayerMask.NameToLayer("dynamic_object");

        gunClip = GetComponentInChildren<GunClip>();
        bulletTracer = GetComponentInChildren<BulletTracer>();
        // The mask covers every layer except "player", so shots pass through the player.
        bulletTracer.Init(~LayerMask.GetMask("player"));
        gunSave = PlayerSave.Ins.GetPlayerWeapon(GetWeaponName());

        EventManager.registerIfNotRegister(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    private void OnReceiverOutOfBullet(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }

        if (gunState != GunState.IdleOrShoot)
        {
            return;
        }

        SoundPlayer.Ins.playSound(Constants.ZCSound.OutOfAmmo.ToString());
    }

    private void OnBulletThroughTracer(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }

        //Play animation
        animator.SetTrigger("Shoot");
        // Cancels any pending ToIdle and reschedules it 5 × 0.167 ≈ 0.835 seconds after the latest
        // shot. Sustained fire therefore stays in the Shoot animation and returns to idle only
        // after a pause.
        Invoker.Remove(ToIdle);
        Invoker.invoke(ToIdle, shootTime * 5f);

        SoundPlayer.Ins.playSound(Constants.ZCSound.AK47_Fire.ToString());
        GunProperties prop = (GunProperties)(obj as EventMessage).data;

        #region Check Hit Enemy
        HitInfo info = GameUtils.CreateHitInfoFrom(prop);
        EventManager.fire(Constants.ZCEvent.GunHit2.ToString(), info);
        // A hit without the hitZombie tag counts as a wall hit, and BallisticBarrelTip places a
        // bullet hole for it.
        if (info.tagData == null || !info.tagData.ContainsKey(HitInfo.hitZombie))
        {
            EventManager.fire(Constants.ZCEvent.BulletHitWall.ToString(), EventMessage.Create(transform, prop));
        }

        #endregion

        NotifyUpdateAmmo();
        NotifyUpdateGunFireFx();

        Controller.Ins.GetPlayer().Recoil(prop.recoil);
    }

    private void OnClipNeedToReload(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }

        //Check inventory
        if (!Boosts.Ins.isInfinitedBullet && Controller.Ins.GetUsingGunAvailableBullets() <= 0)
        {
            IngameHUD.Ins.ShowOutOfAmmo(true);
            return;
        }

        EventMessage msg = obj as EventMessage;
        int missingBulletInclip = (int)msg.data;
        // The no-reload boost refills the clip at once, with no animation and no state change.
        if (Boosts.Ins.isNoReload)
        {
            ReloadLogic(missingBulletInclip);
            return;
        }
        // Releasing the trigger stops the receiver from asking for more rounds while the reload
        // runs.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform));
        gunState = GunState.Reload;
        IngameHUD.Ins.ShowOutOfAmmo(false);
        animator.SetTrigger("Reload");
        // After gunProp.reloadTime the gun can shoot again and the clip is topped up.
        Invoker.invoke(() =>
        {
            gunState = GunState.IdleOrShoot;
            ReloadLogic(missingBulletInclip);

        }, gunProp.reloadTime);
    }

    private void ReloadLogic(int missingBulletInclip)
    {
        // The controller may return fewer rounds than are missing. A result of 0 or less sends
        // nothing to the clip.
        int ammoInClip = Controller.Ins.ReloadPlayerGun(GetWeaponName(), missingBulletInclip);
        if (ammoInClip > 0)
        {
            // The clip accepts this event only because this gun is its direct parent.
            EventManager.fire(Constants.ZCEvent.GunClipReloaded.ToString(), EventMessage.Create(transform, ammoInClip));
            NotifyUpdateAmmo();
            IngameHUD.Ins.ShowOutOfAmmo(false);
        }
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.removeListener(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    public override bool PerformShowDown()
    {
        // Refused outside IdleOrShoot, so the gun cannot be put away in the middle of a reload or
        // while it is being taken out.
        bool available = gunState == GunState.IdleOrShoot;
        if (available)
        {
            animator.SetTrigger("PutDown");
            gunState = GunState.PutDown;
        }
        return available;
    }

    public override void PerformShowUp()
    {
        animator.SetTrigger("PutUp");
        gunState = GunState.PutUp;
        // Shooting is allowed one second after the put-up starts, and the ammo display is
        // refreshed at that point.
        Invoker.invoke(() => {
            gunState = GunState.IdleOrShoot;
            NotifyUpdateAmmo();
        }, 1);
    }

    public override void OnPressReload()
    {
        if (gunState == GunState.IdleOrShoot)
        {
            // Reserve ammo is checked here. The clip itself ignores the request when it is already
            // full.
            if (Controller.Ins.GetUsingGunAvailableBullets() > 0)
            {
                EventManager.fire(Constants.ZCEvent.GunRequestReload.ToString(), EventMessage.Create(transform));
            }
        }
    }

    public void OnAnimReloadClipIn()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.AK47_ReloadClipIn.ToString());
    }

    public void OnAnimReloadClipOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.AK47_ReloadClipOut.ToString());
    }

    public void OnAnimReloadDeploy()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.AK47_ReloadDeploy.ToString());
    }
}

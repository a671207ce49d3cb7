/*
 * Drives a pistol on top of BaseGun as a small state machine held in gunState, turning player
 * input into events and reacting to events that come back for this weapon. PullTrigger sends
 * GunPullTrigger only when the gun is ready, and the shot itself is handled in
 * OnBulletThroughTracer, which animates, plays sound, builds a HitInfo, fires GunHit2 and maybe
 * BulletHitWall, then applies recoil. OnClipNeedToReload either refills at once under the
 * no-reload boost or enters Reload and refills through ReloadLogic after gunProp.reloadTime. Start
 * finds the clip and tracer children and registers the listeners that OnDestroy removes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GunGlock : BaseGun
{
    /// <summary>
    /// Starting as PutDown means trigger, reload and put-down requests are ignored until
    /// PerformShowUp's one-second timer sets IdleOrShoot.
    /// </summary>
    private GunState gunState = GunState.PutDown;
    /// <summary>
    /// Seconds per shot; ToIdle is scheduled five times this after each shot, 0.167 * 5 = about
    /// 0.835 s.
    /// </summary>
    float shootTime = 0.167f;
    private BulletTracer bulletTracer;
    private int collideLayer;
    private int layerDynamicObj;
    GunSave gunSave;

    public override void PullTrigger()
    {
        // Only the state is checked here; ammo is not looked at before the request is sent.
        if (gunState == GunState.IdleOrShoot)
            EventManager.fire(Constants.ZCEvent.GunPullTrigger.ToString(), EventMessage.Create(transform));
    }

    public override void ReleaseTrigger()
    {
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform));
    }

    void ToIdle(object data)
    {
        // Only the animator goes back to Idle; gunState is not touched, so a reload or put-down
        // begun in the meantime keeps its state and skips the Idle trigger.
        if (gunState == GunState.IdleOrShoot)
        {
            animator.SetTrigger("Idle");
        }
    }

    void Awake()
    {
        BaseAwake();

        // Per-weapon tuning used by BaseGun, assigned after BaseAwake so these are the values in
        // place once Awake ends.
        offset = new Vector3(-0.086f, -1.5f, -0.024f);
        reloadLen = 2.292f;
        showDownLen = 0.625f;
        accuracyPerShot = 20f;
    }

    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.Glock;
    }

    // Use this for initialization
    void Start()
    {
        BaseStart();
        collideLayer = ~LayerMask.GetMask("player");
        layerDynamicObj = LayerMask.NameToLayer("dynamic_object");
        gunClip = GetComponentInChildren<GunClip>();
        bulletTracer = GetComponentInChildren<BulletTracer>();
        // The tracer gets every layer except "player" (bitwise NOT of the player mask), so its
        // rays pass through the player's own colliders.
        bulletTracer.Init(~LayerMask.GetMask("player"));

        gunSave = PlayerSave.Ins.GetPlayerWeapon(GetWeaponName());

        // These events are shared by all guns, so each handler first checks with
        // IsComeFromSameWeapon that the message belongs to this transform.
        EventManager.registerIfNotRegister(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    void OnReceiverOutOfBullet(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
            return;

        // The empty click sounds only when ready, not during reload or while being raised or
        // lowered.
        if (gunState != GunState.IdleOrShoot)
            return;

        SoundPlayer.Ins.playSound(Constants.ZCSound.OutOfAmmo.ToString(), false);
    }

    void OnBulletThroughTracer(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
            return;

        animator.SetTrigger("Shoot");
        // Removing the pending ToIdle first means rapid shots keep pushing the return to idle
        // back; only the last shot's timer remains.
        Invoker.Remove(ToIdle);
        Invoker.invoke(ToIdle, shootTime * 5);

        SoundPlayer.Ins.playSound(Constants.ZCSound.Glock_Fire.ToString(), false);

        // The payload of this event must be a GunProperties; any other type makes the cast throw.
        GunProperties prop = (GunProperties)(obj as EventMessage).data;

        HitInfo data = GameUtils.CreateHitInfoFrom(prop);
        EventManager.fire(Constants.ZCEvent.GunHit2.ToString(), data);
        // A wall hit is reported unless the hit info carries the hitZombie tag, so a null tagData
        // also counts as a wall hit.
        if (data.tagData == null || !data.tagData.ContainsKey(HitInfo.hitZombie))
            EventManager.fire(Constants.ZCEvent.BulletHitWall.ToString(), EventMessage.Create(transform, prop));

        NotifyUpdateAmmo();
        NotifyUpdateGunFireFx();
        Controller.Ins.GetPlayer().Recoil(prop.recoil);
    }

    void OnClipNeedToReload(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
            return;

        // With no reserve bullets and no infinite-bullet boost the HUD shows out of ammo and
        // nothing is refilled; with the boost the reserve count is not consulted.
        if (!Boosts.Ins.isInfinitedBullet && Controller.Ins.GetUsingGunAvailableBullets() <= 0)
        {
            IngameHUD.Ins.ShowOutOfAmmo(true);
            return;
        }

        // This event's data is the number of bullets missing from the clip, e.g. 5 for a clip of
        // 15 holding 10.
        int missingBulletInclip = (int)(obj as EventMessage).data;

        // The no-reload boost skips the animation and the Reload state and refills at once.
        if (Boosts.Ins.isNoReload)
        {
            ReloadLogic(missingBulletInclip);
            return;
        }

        // Releasing the trigger before entering Reload stops continuous fire while the clip is
        // out.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform));

        gunState = GunState.Reload;
        IngameHUD.Ins.ShowOutOfAmmo(false);

        animator.SetTrigger("Reload");
        // The missing count is captured when the reload starts; the timer uses gunProp.reloadTime,
        // not reloadLen, and restores IdleOrShoot before ReloadLogic runs.
        Invoker.invoke(new System.Action(() =>
        {
            gunState = GunState.IdleOrShoot;

            ReloadLogic(missingBulletInclip);
        }), gunProp.reloadTime);

    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.removeListener(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }
    public override bool PerformShowDown()
    {
        // Lowering is refused while reloading or being raised; a false return tells the caller the
        // gun stays out.
        bool isReadyToHide = gunState == GunState.IdleOrShoot;

        if (isReadyToHide)
        {
            animator.SetTrigger("PutDown");
            gunState = GunState.PutDown;
        }

        return isReadyToHide;
    }

    public override void PerformShowUp()
    {
        animator.SetTrigger("PutUp");
        // PutUp blocks firing and reloading until the fixed one-second timer sets IdleOrShoot and
        // refreshes the ammo display.
        gunState = GunState.PutUp;

        Invoker.invoke(new System.Action(() =>
        {
            gunState = GunState.IdleOrShoot;
            NotifyUpdateAmmo();
        }), 1f);
    }

    public override void OnPressReload()
    {
        // This only asks for a reload through GunRequestReload; the gun itself changes state in
        // OnClipNeedToReload.
        if (gunState == GunState.IdleOrShoot && Controller.Ins.GetUsingGunAvailableBullets() > 0)
            EventManager.fire(Constants.ZCEvent.GunRequestReload.ToString(), EventMessage.Create(transform));
    }

    /// <summary>
    /// Sound hooks for the reload animation's events; they change no state.
    /// </summary>
    public void OnAnimReloadClipIn()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.Glock_ReloadClipIn.ToString(), false);
    }

    public void OnAnimReloadClipOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.Glock_ReloadClipOut.ToString(), false);
    }

    public void OnAnimReloadDeploy()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.Glock_ReloadDeploy.ToString(), false);
    }

    void ReloadLogic(int missingBulletInclip)
    {
        // ReloadPlayerGun returns how many bullets went into the clip; at zero or below nothing is
        // fired and the HUD is left as it is.
        int reloadBullet = Controller.Ins.ReloadPlayerGun(GetWeaponName(), missingBulletInclip);
        if (reloadBullet > 0)
        {
            EventManager.fire(Constants.ZCEvent.GunClipReloaded.ToString(), EventMessage.Create(transform, reloadBullet));
            NotifyUpdateAmmo();
            IngameHUD.Ins.ShowOutOfAmmo(false);
        }
    }
}

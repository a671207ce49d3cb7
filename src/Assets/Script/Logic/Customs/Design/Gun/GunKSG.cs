/*
 * Drives a shotgun that reloads one shell at a time, using the same event flow as the other guns
 * but with its own Shoot state between shots. Each shot sets gunState to Shoot and schedules
 * ToIdle, so the next PullTrigger from idle is accepted only after the pump delay. A reload enters
 * Reload and chains timed calls of OnAnimBulletInClip, each loading one shell, until the clip is
 * full or no shell comes back; the finish phase then hands control to OnReload3Finish, which
 * restores IdleOrShoot. The no-reload boost bypasses this chain entirely.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GunKSG : BaseGun
{
    private GunState gunState = GunState.PutDown;
    /// <summary>
    /// Pump cycle length; ToIdle runs shootTime + 0.1 = 1.35 s after each shot.
    /// </summary>
    float shootTime = 1.25f;
    private BulletTracer bulletTracer;
    private int collideLayer;
    private int layerDynamicObj;
    /// <summary>
    /// Scale on reload2Len for each shell: 0.625 * 0.4 = 0.25 s per shell before dividing by
    /// gunProp.reloadSpeed.
    /// </summary>
    float ratioBulletInClip = 0.4f;
    /// <summary>
    /// Lengths of the start, per-shell and finish reload phases at speed 1; each is divided by
    /// gunProp.reloadSpeed when scheduled.
    /// </summary>
    float reload1Len = 0.375f;
    float reload2Len = 0.625f;
    float reload3Len = 1.417f;
    GunSave gunSave;

    public override void PullTrigger()
    {
        // cho luc nap dan, nguoi choi co the tao phat dua dan vao
        if (gunState == GunState.IdleOrShoot || (gunState == GunState.Reload && gunClip.GetRemainBullet() > 0))
            EventManager.fire(Constants.ZCEvent.GunPullTrigger.ToString(), EventMessage.Create(transform));
    }

    public override void ReleaseTrigger()
    {
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform));
    }

    void ToIdle(object data)
    {
        // Only leaves Shoot; if the state is anything else, this timer does nothing.
        if (gunState != GunState.Shoot)
            return;

        animator.SetTrigger("Idle");
        gunState = GunState.IdleOrShoot;
    }

    void Awake()
    {
        BaseAwake();

        // Per-weapon tuning used by BaseGun, assigned after BaseAwake so these are the values in
        // place once Awake ends.
        reloadLen = 2.500f;
        offset = new Vector3(-0.036f, -1.69f, -0.153f);
        showDownLen = 0.625f;
        accuracyPerShot = 20f;
    }

    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.KSG;
    }

    // Use this for initialization
    void Start()
    {
        BaseStart();
        collideLayer = ~LayerMask.GetMask("player");
        layerDynamicObj = LayerMask.NameToLayer("dynamic_object");
        gunClip = GetComponentInChildren<GunClip>();
        bulletTracer = GetComponentInChildren<BulletTracer>();
        // The tracer gets every layer except "player", so its rays pass through the player's own
        // colliders.
        bulletTracer.Init(~LayerMask.GetMask("player"));

        gunSave = PlayerSave.Ins.GetPlayerWeapon(GetWeaponName());

        // These events are shared by all guns, so each handler checks IsComeFromSameWeapon before
        // acting.
        EventManager.registerIfNotRegister(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    void OnReceiverOutOfBullet(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
            return;

        // The empty click sounds only when ready, not while pumping, reloading or being raised.
        if (gunState != GunState.IdleOrShoot)
            return;

        SoundPlayer.Ins.playSound(Constants.ZCSound.OutOfAmmo.ToString(), false);
    }

    void OnBulletThroughTracer(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
            return;

        animator.SetTrigger("Shoot");

        // A shot, including one fired during reload, switches to Shoot; a pending
        // OnAnimBulletInClip then returns without loading, and ToIdle later restores IdleOrShoot.
        gunState = GunState.Shoot;
        // Clearing the old timer keeps exactly one ToIdle pending, 1.35 s after the latest shot.
        Invoker.Remove(ToIdle);
        Invoker.invoke(ToIdle, shootTime + 0.1f);

        SoundPlayer.Ins.playSound(Constants.ZCSound.KSG_Fire.ToString(), false);

        GunProperties prop = (GunProperties)(obj as EventMessage).data;

        HitInfo data = GameUtils.CreateHitInfoFrom(prop);
        EventManager.fire(Constants.ZCEvent.GunHit2.ToString(), data);
        // A wall hit is reported unless the hit info carries the hitZombie tag; a null tagData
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

        // With no reserve and no infinite-bullet boost the HUD shows out of ammo and no reload
        // starts.
        if (!Boosts.Ins.isInfinitedBullet && Controller.Ins.GetUsingGunAvailableBullets() <= 0)
        {
            IngameHUD.Ins.ShowOutOfAmmo(true);
            return;
        }

        int missingBulletInclip = (int)(obj as EventMessage).data;

        // Under the no-reload boost all missing shells are requested in one call and
        // GunClipReloaded is sent with whatever count comes back, even zero.
        if (Boosts.Ins.isNoReload)
        {
            int reloadBullet = Controller.Ins.ReloadPlayerGun(GetWeaponName(), missingBulletInclip);
            EventManager.fire(Constants.ZCEvent.GunClipReloaded.ToString(), EventMessage.Create(transform, reloadBullet));
            NotifyUpdateAmmo();
            return;
        }

        // Releasing the trigger first stops any held fire before the Reload state begins.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform));

        gunState = GunState.Reload;
        IngameHUD.Ins.ShowOutOfAmmo(false);

        animator.SetTrigger("Reload");
        // The first shell lands after the start phase plus one shell phase: at reloadSpeed 1,
        // 0.375 + 0.625 * 0.4 = 0.625 s.
        Invoker.invoke(OnAnimBulletInClip, reload1Len / gunProp.reloadSpeed + reload2Len / gunProp.reloadSpeed * ratioBulletInClip);
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.removeListener(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }
    public override bool PerformShowDown()
    {
        // Lowering is refused during Shoot, Reload or PutUp; a false return means the gun stays
        // out.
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
        gunState = GunState.PutUp;

        Invoker.invoke(new System.Action(() =>
        {
            gunState = GunState.IdleOrShoot;
            NotifyUpdateAmmo();
        }), 1f);
    }

    public override void OnPressReload()
    {
        // This only asks for a reload; the state changes in OnClipNeedToReload.
        if (gunState == GunState.IdleOrShoot && Controller.Ins.GetUsingGunAvailableBullets() > 0)
            EventManager.fire(Constants.ZCEvent.GunRequestReload.ToString(), EventMessage.Create(transform));
    }

    #region Logic
    void OnAnimBulletInClip() // xong buoc dau tien, tiep tuc lap
    {
        // A shot during reload changes gunState, which ends the chain here.
        if (gunState != GunState.Reload)
            return;

        SoundPlayer.Ins.playSound(Constants.ZCSound.KSG_PutBulletIn.ToString(), false);
        // One shell per step, regardless of the missing count sent with the event; the step
        // repeats every 0.25 / reloadSpeed s while the clip is not full, e.g. a clip two short
        // takes two steps, then Reload 2 plays.
        int reloadBullet = Controller.Ins.ReloadPlayerGun(GetWeaponName(), 1);
        if (reloadBullet > 0)
        {
            EventManager.fire(Constants.ZCEvent.GunClipReloaded.ToString(), EventMessage.Create(transform, reloadBullet));
            NotifyUpdateAmmo();
            if (gunClip.GetRemainBullet() < gunClip.GetClipSize())
            {
                animator.SetTrigger("Reload 1");
                Invoker.invoke(OnAnimBulletInClip, reload2Len / gunProp.reloadSpeed * ratioBulletInClip);
            }
            else
            {
                animator.SetTrigger("Reload 2");
                Invoker.invoke(OnReload3Finish, reload3Len / gunProp.reloadSpeed);
            }
        }
        else
        {
            // No shell came back, so the finish phase plays straight away.
            animator.SetTrigger("Reload 2");
            Invoker.invoke(OnReload3Finish, reload3Len / gunProp.reloadSpeed);
        }
    }

    public void OnReload3Finish() // xong buoc thu hai, set trang thai cho play bang anim finish
    {
        // Ignored if a shot has already moved the state out of Reload.
        if (gunState != GunState.Reload)
            return;

        gunState = GunState.IdleOrShoot;
    }
    #endregion

    /// <summary>
    /// Sound hook for an animation event; it changes no state.
    /// </summary>
    public void OnAnimKSGReload()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.KSG_ReloadAfterShoot.ToString(), false);
    }
}

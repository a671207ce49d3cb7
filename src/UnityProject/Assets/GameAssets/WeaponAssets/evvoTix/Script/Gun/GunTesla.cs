/*
 * Controls a gun whose reload is played as a put-down followed by a put-up rather than a reload
 * animation. It uses the same PutDown, PutUp, IdleOrShoot and Reload states, where only
 * IdleOrShoot lets it fire, reload or holster. Shots arrive as OnBulletThroughTracer events from
 * its own transform. Each one produces a random fire sound, a HitInfo sent on GunHit2, ammo and
 * fire-effect updates, and recoil. Showing the gun also tints the player's camera glow red. A
 * per-GameObject cache maps objects to their BaseZombie components.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GunTesla : BaseGun
{
    int collideLayer;
    int layerDynamicObj;
    /// <summary>
    /// Filled by GetBaseZombieFrom; nothing in this class removes entries.
    /// </summary>
    private Dictionary<GameObject, BaseZombie> dicGOBaseZombie = new Dictionary<GameObject, BaseZombie>();

    int shootID;
    int idleID;

    private GunState gunState = GunState.PutDown;

    private BulletTracer bulletTracer;
    private GunSave gunSave;

    /// <summary>
    /// Four fire sounds, one picked at random per shot.
    /// </summary>
    private List<Constants.ZCSound> listFireSounds = new List<Constants.ZCSound>()
    {
        Constants.ZCSound.Tesla_Fire1, Constants.ZCSound.Tesla_Fire2, 
        Constants.ZCSound.Tesla_Fire3, Constants.ZCSound.Tesla_Fire4
    };
    
    void Awake()
    {
        BaseAwake();
        reloadLen = 2.5f;
        offset = new Vector3(0.088F, -1.593F, -0.055F);
        showDownLen = 0.625f;
    }

    void Start()
    {
        BaseStart();
               
        CachedAnimID();
        collideLayer = ~LayerMask.GetMask(new string[] { "player" });
        layerDynamicObj = LayerMask.NameToLayer("dynamic_object");        
        gunClip = GetComponentInChildren<GunClip>();

        bulletTracer = GetComponentInChildren<BulletTracer>();
        // The tracer is given every layer except player.
        bulletTracer.Init(~LayerMask.GetMask(new string[] { "player" }));

        gunSave = PlayerSave.Ins.GetPlayerWeapon(Constants.ZCWeapon.Tesla);

        EventManager.registerIfNotRegister(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    void OnReceiverOutOfBullet(object obj)
    {
        // Messages from other weapons' transforms are ignored.
        if (!EventMessage.IsComeFromSameWeapon(transform, obj)) return;
        if (gunState != GunState.IdleOrShoot) return;
        SoundPlayer.Ins.playSound(Constants.ZCSound.OutOfAmmo.ToString());
    }

    void OnBulletThroughTracer(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj)) return;
        animator.SetTrigger("Shoot");
        // Random.Range with ints excludes the upper bound, so idx runs from 0 to 3 across the four
        // sounds.
        int idx = UnityEngine.Random.Range(0, listFireSounds.Count);
        SoundPlayer.Ins.playSound(listFireSounds[idx].ToString());
        GunProperties properties = (GunProperties)((EventMessage)obj).data;
        HitInfo info = GameUtils.CreateHitInfoFrom(properties);
        // No BulletHitWall event or Idle timer follows a shot here.
        EventManager.fire(Constants.ZCEvent.GunHit2.ToString(), info);
        NotifyUpdateAmmo();
        NotifyUpdateGunFireFx();
        Controller.Ins.GetPlayer().Recoil(properties.recoil);
    }

    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.Tesla;
    }

    private void CachedAnimID()
    {
        shootID = Animator.StringToHash("Shoot");
        idleID = Animator.StringToHash("Idle");
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.removeListener(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    public override void OnPressReload()
    {
        // Requests a reload only when the gun is idle and has reserve bullets.
        if (gunState == GunState.IdleOrShoot && Controller.Ins.GetUsingGunAvailableBullets() > 0)
        {
            EventManager.fire(Constants.ZCEvent.GunRequestReload.ToString(), EventMessage.Create(transform, null));
        }
    }

    void OnClipNeedToReload(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj)) return;
        // With an empty reserve and no infinite-bullet boost, only the out-of-ammo warning
        // appears.
        if (!Boosts.Ins.isInfinitedBullet && Controller.Ins.GetUsingGunAvailableBullets() <= 0)
        {
            IngameHUD.Ins.ShowOutOfAmmo(true);
            return;
        }

        EventMessage msg = (EventMessage)obj;
        int missingBulletInclip = (int)msg.data;
        // The no-reload boost refills at once, and GunClipReloaded fires even if 0 bullets were
        // loaded.
        if (Boosts.Ins.isNoReload)
        {
            int reloadBullets = Controller.Ins.ReloadPlayerGun(Constants.ZCWeapon.Tesla, missingBulletInclip);
            EventManager.fire(Constants.ZCEvent.GunClipReloaded.ToString(), EventMessage.Create(transform, reloadBullets));
            NotifyUpdateAmmo();
            IngameHUD.Ins.ShowOutOfAmmo(false);
            return;
        }

        // The trigger is released and the state set to Reload, which blocks firing and holstering.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform, null));
        gunState = GunState.Reload;
        IngameHUD.Ins.ShowOutOfAmmo(false);
        
        // The reload is shown as a put-down, then a put-up one second later, then the refill one
        // second after that. It therefore takes 2 s of Invoker delay regardless of
        // gunProp.reloadTime.
        animator.SetTrigger("PutDown");
        
        Invoker.invoke((Action)delegate
        {
            animator.SetTrigger("PutUp");
            Invoker.invoke((Action)delegate
            {
                gunState = GunState.IdleOrShoot;
                int reloadBullets = Controller.Ins.ReloadPlayerGun(Constants.ZCWeapon.Tesla, missingBulletInclip);
                EventManager.fire(Constants.ZCEvent.GunClipReloaded.ToString(), EventMessage.Create(transform, reloadBullets));
                NotifyUpdateAmmo();
                IngameHUD.Ins.ShowOutOfAmmo(false);
            }, 1f);
        }, 1f);
    }

    public override bool PerformShowDown()
    {
        // Holstering starts only from IdleOrShoot, and the result says whether it did.
        bool isInIdle = (gunState == GunState.IdleOrShoot);
        if (isInIdle)
        {
            animator.SetTrigger("PutDown");
            gunState = GunState.PutDown;
        }
        return isInIdle;
    }

    public override void PerformShowUp()
    {
        // The camera glow is set red each time the gun is shown; nothing here resets it.
        ChangeCameraFx();
        animator.SetTrigger("PutUp");
        gunState = GunState.PutUp;
        // The gun becomes usable and its ammo display refreshes after the one-second put-up.
        Invoker.invoke((Action)delegate
        {
            gunState = GunState.IdleOrShoot;
            NotifyUpdateAmmo();
        }, 1f);
    }

    void ChangeCameraFx()
    {
        AlphaGlowScreenFx camFx = Controller.Ins.GetPlayer().GetCameraFx();
        camFx.glowColorMultiplier = Color.red;
    }

    public override void PullTrigger()
    {
        if(gunState == GunState.IdleOrShoot)
        {
            EventManager.fire(Constants.ZCEvent.GunPullTrigger.ToString(), EventMessage.Create(transform, null));
        }
    }

    public override void ReleaseTrigger()
    {
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform, null));
    }

    /// <summary>
    /// Looks up the BaseZombie once per GameObject. A missing component is cached as null, so later
    /// calls return null without another GetComponent.
    /// </summary>
    private BaseZombie GetBaseZombieFrom(GameObject gameObject)
    {
        if (dicGOBaseZombie.ContainsKey(gameObject))
        {
            return dicGOBaseZombie[gameObject];
        }

        BaseZombie val = gameObject.GetComponent<BaseZombie>();        
        dicGOBaseZombie.Add(gameObject, val);
        return val;
    }
}

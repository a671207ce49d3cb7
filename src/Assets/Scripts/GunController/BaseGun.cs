/*
 * Abstract base for weapons that holds shared stats, animator access, and empty virtual hooks for
 * trigger, reload and show up/down. Subclasses must call BaseAwake before SetProperties or
 * IsAnimating, since both use the animator it fetches, and BaseStart to take the parent as owner
 * and find the Barrel child. Ammo and precision are read lazily from GunClip and BarrelFilter
 * components in the children, and changes are broadcast through EventManager.
 */
using System;
using UnityEngine;

public abstract class BaseGun : MonoBehaviour
{
    protected enum GunState
    {
        IdleOrShoot = 0,
        Reload = 1,
        Shoot = 2,
        PutDown = 3,
        PutUp = 4,
        None = 5
    }  
    
    protected Action actionPullTrigger;
    protected Action actionReload;
    protected Action actionFinishShowDown;

    protected Animator animator;
    protected GunProperties gunProp;
    protected int clipSize;
    protected Vector3 offset;
    protected Transform owner;
    protected Transform barrel;
    protected BarrelFilter barrelFilter;

    /// <summary>
    /// Starts at 0, so the first show-down check passes once 0.15 s of real time has passed since
    /// startup.
    /// </summary>
    float lastTimeReleaseTrigger = 0f;
    protected GunClip gunClip;
    protected float damagePerShot = 10f;
    protected float fireRate = 1f;
    protected float showDownLen = 2.5f;
    protected float reloadLen = 2.5f;
    protected float accuracyPerShot = 1f;
    protected float maxAccuracy = 38f;
    protected float maxDistance = 100f;
    protected float reCoil = 1f;

    protected float reloadSpeed = 1f;

    protected bool havePrecisionvalue = true;
    private bool haveGunClip = true;    

    public Vector3 GetOffsetPosition()
    {
        return offset;
    }

    public float GetFireRate()
    {
        return fireRate;
    }

    public float GetAnimShowDownLen()
    {
        return showDownLen;
    }

    /// <summary>
    /// Reload time shrinks as speed grows: reloadLen 2.5 with reloadSpeed 1.25 gives 2 seconds.
    /// </summary>
    public float GetAnimReloadLen()
    {
        return reloadLen / reloadSpeed;
    }

    public void BaseAwake()
    {
        animator = GetComponent<Animator>();        
    }

    public void BaseStart()
    {
        owner = transform.parent;
        barrel = transform.Find("Barrel");
    }

    public void SetActionShowDownEnd(Action action)
    {
        actionFinishShowDown = action;
    }

    protected void AfterReleaseTrigger()
    {        
        // Uses real time, so slow motion, which lowers the time scale, does not stretch the 0.15 s
        // gap checked by CanPerformShowDown.
        lastTimeReleaseTrigger = Time.realtimeSinceStartup;
    }

    protected bool CanPerformShowDown()
    {        
        return Time.realtimeSinceStartup - lastTimeReleaseTrigger > 0.15f;
    }

    public abstract Constants.ZCWeapon GetWeaponName();

    public virtual void PullTrigger()
    {
    }

    public virtual void ReleaseTrigger()
    {
    }

    public virtual void OnBulletOut()
    {
    }

    public virtual void OnPressReload()
    {
    }

    public virtual bool PerformShowDown()
    {
        return false;
    }

    /// <summary>
    /// Checks only layer 0 and compares the short state name hash, so animID must be the
    /// Animator.StringToHash of the bare state name.
    /// </summary>
    public bool IsAnimating(int animID)
    {
        if(animator.GetCurrentAnimatorStateInfo(0).shortNameHash == animID)
        {
            return true;
        } else
        {
            return false;
        }
    }

    public virtual void PerformShowUp()
    {
    }

    internal Transform GetBarrel()
    {
        return barrel;
    }

    public void SetProperties(GunProperties gunProp)
    {
        this.gunProp = gunProp;

        // These names must match the ReloadSpeed and ShootSpeed float parameters in the
        // controller.
        animator.SetFloat("ReloadSpeed", gunProp.reloadSpeed);
        animator.SetFloat("ShootSpeed", gunProp.shootSpeed);

        // Only range weapons announce GunInitialize, with this transform and the properties.
        if(Mapping.GetWeaponType(GetWeaponName()) == Constants.WeaponType.Range)        
            EventManager.fire(Constants.ZCEvent.GunInitialize.ToString(), EventMessage.Create(transform, gunProp));               
    }

    protected void NotifyUpdateAmmo()
    {        
        EventManager.fire(Constants.ZCEvent.UpdateAmmo.ToString(), this);
    }

    protected void NotifyUpdateGunFireFx()
    {        
        EventManager.fire(Constants.ZCEvent.UpdateGunFireFx.ToString(), GetWeaponName());
    }

    public void TurnOffFxWhileSlowMo()
    {                 
        BallisticBarrelTip barrelTip = GetComponentInChildren<BallisticBarrelTip>();
        if (barrelTip != null) barrelTip.RenderBullet(false);
        LaserRay laser = GetComponentInChildren<LaserRay>();
        if (laser != null) laser.TurnLaser(false);
    }

    /// <summary>
    /// Returns -1 when the gun has no BarrelFilter. The missing filter is remembered in
    /// havePrecisionvalue, so the child search runs at most once.
    /// </summary>
    internal float GetPrecisionValue()
    {
        float percision = -1;

        if (havePrecisionvalue)
        {
            if (barrelFilter == null)
            {
                barrelFilter = GetComponentInChildren<BarrelFilter>();

                if (barrelFilter == null)
                {
                    havePrecisionvalue = false;
                    return percision;
                }
            }

            percision = barrelFilter.GetPrecisionValue();
        }

        return percision;
    }

    public void ShowModel(bool show)
    {
        // Searches for the Model child on every call rather than caching it.
        Transform model = Utils.FindDeepChild(transform, "Model");
        model.gameObject.SetActive(show);
    }

    /// <summary>
    /// Returns 0 when no GunClip child exists. Like GetPrecisionValue, it remembers the absence and
    /// stops searching.
    /// </summary>
    internal int RemainBullet()
    {
        if (haveGunClip)
        {
            if (gunClip == null)
            {
                gunClip = GetComponentInChildren<GunClip>();
            }

            if (gunClip == null)
            {
                haveGunClip = false;
            }
        }
                
        if(gunClip != null)
        {
            return gunClip.GetRemainBullet();
        } else
        {
            return 0;
        }
    }
}

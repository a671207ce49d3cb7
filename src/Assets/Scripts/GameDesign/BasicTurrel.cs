/*
 * Turret that aims its parts at a child ShootTarget marker and shoots visual bullets at it. Start
 * finds the named child transforms before running the base Start, and each Update runs the base
 * Update, re-aims, and flickers the muzzle flash. A shot spawns a bullet under the gun tip, tweens
 * it to ShootTarget in 0.25 s and applies damage on arrival, while PerformShootAnim shows the
 * flash and kicks the barrel and receiver.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasicTurrel:Turrel
{
    Transform shootTarget, gunOrigin, gunTip;
    Transform upperBody, gunPart, screwPart, barrel, receiver, muzzleFlash;
    Transform lookUpperBody, lookGun, lookGun2;
    Vector3 barrelDirection = Vector3.forward;

    float limtScrewPitch = 52f;
    float maxPitch = 35.4382f;

    List<BaseZombie> listZombieOrdered = new List<BaseZombie>();

    protected override void Start()
    {                
        shootTarget = Utils.FindDeepChild(transform, "ShootTarget");
        // The look markers are searched under ShootTarget, so ShootTarget must be found first.
        lookUpperBody = Utils.FindDeepChild(shootTarget, "LookUperBody");
        lookGun = Utils.FindDeepChild(shootTarget, "LookGunRot");
        lookGun2 = Utils.FindDeepChild(shootTarget, "LookGunRot2");

        gunOrigin = Utils.FindDeepChild(transform, "GunOrigin");
        gunTip = Utils.FindDeepChild(transform, "GunTip");

        upperBody = Utils.FindDeepChild(transform, "UpperBody");
        gunPart = Utils.FindDeepChild(transform, "GunPart");
        screwPart = Utils.FindDeepChild(transform, "ScrewPart");
        barrel = Utils.FindDeepChild(transform, "Barrel");
        receiver = Utils.FindDeepChild(transform, "Receiver");
        muzzleFlash = Utils.FindDeepChild(transform, "MuzzleFlash");
        base.Start();
    }
    
    /// <summary>
    /// Each part is pointed with LookAt and then rebuilt from Euler angles: the upper body keeps
    /// only yaw, and the screw and gun keep their own pitch but take the upper body's yaw, so all
    /// parts stay in one vertical plane.
    /// </summary>
    public void LookAtTarget()
    {
        Vector3 dir = shootTarget.position - gunOrigin.position;                               

        upperBody.LookAt(lookUpperBody);

        float upperBodyY = upperBody.rotation.eulerAngles.y;

        upperBody.rotation = Quaternion.Euler(0, upperBodyY, 0);

        // The screw part is pitched only when the target is below the gun origin.
        if (dir.y < 0)
        {
            screwPart.LookAt(lookGun2);

            float screwX = screwPart.rotation.eulerAngles.x;

            screwPart.rotation = Quaternion.Euler(screwX, upperBodyY, 0);
        }    

        gunPart.LookAt(lookGun);

        float gunX = gunPart.rotation.eulerAngles.x;

        gunPart.rotation = Quaternion.Euler(gunX, upperBodyY, 0);
    }

    protected override void Update()
    {
        base.Update();

        LookAtTarget();

        if(muzzleFlash.gameObject.activeSelf)
        {
            muzzleFlash.localScale = Vector3.one * Random.Range(0.5f, 2.5f);
            Vector3 v = muzzleFlash.localEulerAngles;
            v.z = Random.Range(0f, 90f);
            muzzleFlash.localEulerAngles = v;
        }
    }

    public void Init(float dmg, float fireRate)
    {
        this.dmg = dmg;
        this.fireRate = fireRate;
    }

    /// <summary>
    /// Repeats against one zombie: each call fires a bullet that deals 1 on arrival and reschedules
    /// itself after fireRate seconds, stopping once the zombie is already dead when the call runs.
    /// </summary>
    void ShootZombie(object zombie)
    {
        BaseZombie z = zombie as BaseZombie;

        if (z.IsDead())
        {
            return;
        }

        Object obj = ResourceLoader.Ins.Load<Object>("Misc/TurrelBullet");

        GameObject bullet = (GameObject) Instantiate(obj);
        bullet.transform.SetParent(gunTip);
        bullet.transform.localPosition = Vector3.zero;
        bullet.transform.localEulerAngles = Vector3.zero;
        
        LeanTween.move(bullet, shootTarget, 0.25f).setOnComplete(() =>
        {            
            Destroy(bullet);
            z.GetHitByTurrel(1);
        }    );

        PerformShootAnim(fireRate);

        Invoker.invoke(ShootZombie, fireRate, z);
    }

    void PerformShootAnim(float sec)
    {
        muzzleFlash.gameObject.SetActive(true);

        Invoker.invoke(() => 
        {
            muzzleFlash.gameObject.SetActive(false);
        }, 0.1f);

        // With sec = 1 the barrel moves to local z 1 in 0.4 s and back to 1.223 in 0.4 s, while
        // the receiver takes 0.5 s each way.
        float gunTipSec = sec * 0.8f;

        LeanTween.moveLocalZ(barrel.gameObject, 1f, gunTipSec * 0.5f).setEaseOutExpo().setOnComplete(() => 
        {
            LeanTween.moveLocalZ(barrel.gameObject, 1.223f, gunTipSec * 0.5f);
        });

        LeanTween.moveLocalZ(receiver.gameObject, 1f, sec * 0.5f).setEaseOutExpo().setOnComplete(() =>
        {
            LeanTween.moveLocalZ(receiver.gameObject, 1.223f, sec * 0.5f);
        });        
    }

    protected override void PerformFire(object data)
    {
        Object obj = ResourceLoader.Ins.Load<Object>("Misc/TurrelBullet");

        GameObject bullet = (GameObject) Instantiate(obj);
        bullet.transform.SetParent(gunTip);
        bullet.transform.localPosition = Vector3.zero;
        bullet.transform.localEulerAngles = Vector3.zero;

        LeanTween.move(bullet, shootTarget, 0.25f).setOnComplete(() =>
        {
            Destroy(bullet);
            // dmg and enemyTarget are read when the bullet lands, not when it is fired.
            enemyTarget.GetHitByTurrel(dmg);
        });
    
        PerformShootAnim(fireRate);
    }

    protected override Transform GetTurrelTargetHandle()
    {
        return shootTarget;
    }
}

/*
 * Aims a multi-part turret at a LookTarget transform and fires tweened bullets at zombies. Start
 * finds the parts and the Look points under LookTarget by name. Update turns the body toward them,
 * splitting pitch between torso and leg. FindAndDestroyZ moves LookTarget onto the first zombie
 * from EventManager, and ShootZombie fires from the gun tips in turn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EliteTurrel : MonoBehaviour {
    Transform upperBody, leg, torso;
    Transform leftArm, rightArm;
    Transform lookUpperBody, lookLeg, lookTorso, lookTarget;
    Transform lookLeftArm, lookRightArm;
    Transform leftAimPoint, rightAimPoint;
    List<GunTipInfo> listGunTipsInfo = new List<GunTipInfo>();
    int gunTipIdx;
    float fireRate = 0.2f;
    float damage;
    void Start () {
        // The Look points are searched under LookTarget, so they move and rotate with it.
        lookTarget = Utils.FindDeepChild(transform, "LookTarget");
        lookLeftArm = Utils.FindDeepChild(lookTarget, "LookLeftArm");
        lookRightArm = Utils.FindDeepChild(lookTarget, "LookRightArm");
        lookUpperBody = Utils.FindDeepChild(lookTarget, "LookUpperBody");
        lookTorso = Utils.FindDeepChild(lookTarget, "LookTorso");
        lookLeg = Utils.FindDeepChild(lookTarget, "LookLeg");
        leftArm = Utils.FindDeepChild(transform, "LeftArm");
        rightArm = Utils.FindDeepChild(transform, "RightArm");
        upperBody = Utils.FindDeepChild(transform, "UpperBody");
        torso = Utils.FindDeepChild(transform, "Torso");
        leg = Utils.FindDeepChild(transform, "Leg");
        leftAimPoint = Utils.FindDeepChild(leftArm, "AimPoint");
        rightAimPoint = Utils.FindDeepChild(rightArm, "AimPoint");

        // Each GunTip is paired with its direct MuzzleFlash child; ShootZombie cycles through this
        // list.
        List<Transform> allGunTip = Utils.FindAllDeepChild(transform, "GunTip");
        foreach (Transform g in allGunTip) {
            GunTipInfo gti = new GunTipInfo();
            gti.gunTip = g;
            gti.muzzleFlash = g.Find("MuzzleFlash");
            listGunTipsInfo.Add(gti);
        }
    }
	
	void Update () {
        Vector3 direction = lookTarget.position - transform.position;
        // When the target is below and within 7 units along the turret's local forward axis,
        // aiming is skipped for this frame.
        if (direction.y < 0) {
            direction = transform.InverseTransformDirection(direction);
            if (Mathf.Abs(direction.z) <= 7) {
                return;
            }
        }
        upperBody.LookAt(lookUpperBody);
        float upperY = upperBody.rotation.eulerAngles.y;
        // Only the yaw of the LookAt result is kept, so the upper body turns but never tilts.
        upperBody.rotation = Quaternion.Euler(0, upperY, 0);

        // A target above the upper body pitches the torso while the leg only yaws; one below keeps
        // the torso level and pitches the leg instead.
        if (lookUpperBody.position.y - upperBody.position.y > 0) {
            leg.rotation = Quaternion.Euler(0, upperY, 0);
            torso.LookAt(lookTorso);
            float torsoX = torso.rotation.eulerAngles.x;
            torso.rotation = Quaternion.Euler(torsoX, upperY, 0);
        }
        else {
            torso.rotation = Quaternion.Euler(0, upperY, 0);
            leg.LookAt(lookLeg);
            float legX = leg.rotation.eulerAngles.x;
            leg.rotation = Quaternion.Euler(legX, upperY, 0);
        }
        leftArm.LookAt(lookLeftArm);
        rightArm.LookAt(lookRightArm);
        Vector3 v = lookTarget.rotation.eulerAngles;
        v.y = upperY;
        v.x = leftArm.rotation.eulerAngles.x;
        lookTarget.rotation = Quaternion.Euler(v);
    }

    class GunTipInfo {
        public Transform gunTip;
        public Transform muzzleFlash;
    }

    void ShootZombie(object zombie) {
        BaseZombie bz = zombie as BaseZombie;
        // The argument must be a BaseZombie; any other object leaves bz null and this line throws.
        if (bz.IsDead()) {
            return;
        }
        GunTipInfo gunTipInfo = listGunTipsInfo[gunTipIdx];
        gunTipIdx++;
        // Round-robin over the tips: with three tips the order is 0, 1, 2, 0.
        if (gunTipIdx > listGunTipsInfo.Count-1) {
            gunTipIdx = 0;
        }
        UnityEngine.Object bulletPrefab = ResourceLoader.Ins.Load<UnityEngine.Object>("Misc/TurrelBullet", true);
        GameObject bullet = Instantiate(bulletPrefab) as GameObject;
        // Parenting to the muzzle flash and zeroing the local pose copies its world position and
        // rotation before the bullet is detached.
        bullet.transform.SetParent(gunTipInfo.muzzleFlash);
        bullet.transform.localPosition = Vector3.zero;
        bullet.transform.localEulerAngles = Vector3.zero;
        bullet.transform.SetParent(null);
        float sec = 0.2f;
        LeanTween.move(bullet, lookTarget, sec).setOnComplete(() => {
            Destroy(bullet);
            bz.GetHitByTurrel(damage);
        });
        PerformShootAnim(gunTipInfo, fireRate);
    }

    void PerformShootAnim(GunTipInfo gunTipInfo, float sec) {
        gunTipInfo.muzzleFlash.gameObject.SetActive(true);
        Invoker.invoke(() => {
            gunTipInfo.muzzleFlash.gameObject.SetActive(false);
        },0.1f);
        // Recoil takes 80% of sec in two halves: with fireRate 0.2 the tip moves to local z 1 in
        // 0.08 seconds and back to 1.223 in another 0.08.
        float gunTipSec = sec * 0.8f;
        LeanTween.moveLocalZ(gunTipInfo.gunTip.gameObject, 1, gunTipSec * 0.5f).setEaseOutExpo().setOnComplete(() => {
            LeanTween.moveLocalZ(gunTipInfo.gunTip.gameObject, 1.223f, gunTipSec * 0.5f);
        });
    }

    public void FindAndDestroyZ() {
        try {
            // Without a responder the list is null, and an empty list fails at index 0; the catch
            // logs either case to ZDebug.
            List<BaseZombie> list = EventManager.Request<List<BaseZombie>>(Constants.ZCEvent.Request_GetAllZombieInMap.ToString());
            BaseZombie firstZ = list[0];
            LeanTween.move(lookTarget.gameObject, firstZ.transform, 1).setOnComplete(() => {
                // Parenting LookTarget to the zombie keeps the aim following it after the tween.
                lookTarget.SetParent(firstZ.transform);
                ShootZombie(firstZ);
            });
        }
        catch (Exception e) {
            ZDebug.Ins.AppendLine(e+ "");
        }
    }
}

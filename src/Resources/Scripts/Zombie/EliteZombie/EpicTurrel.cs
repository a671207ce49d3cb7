/*
 * Aims a turret at a ShootTarget transform every frame. The upper body yaws toward a LookUpperBody
 * point under the target, and each of four guns points straight at the target. Start finds these
 * parts by name and pairs each GunTip with its MuzzleFlash child for the firing animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class EpicTurrel : MonoBehaviour {
    Transform upperBody;
    Transform lowerLeftGun, lowerRightGun, upperLeftGun, upperRightGun;
    Transform lookUpperBody;
    Transform shootTarget;
    List<GunTipInfo> listGunTipsInfo = new List<GunTipInfo>();
    int gunTipIdx;
    float fireRate = 0.2f;
    float damage;
    void Start() {
        upperBody = Utils.FindDeepChild(transform, "UpperBody");
        lowerLeftGun = Utils.FindDeepChild(transform, "LowerGunLeft");
        lowerRightGun = Utils.FindDeepChild(transform, "LowerGunRight");
        upperLeftGun = Utils.FindDeepChild(transform, "UpperGunLeft");
        upperRightGun = Utils.FindDeepChild(transform, "UpperGunRight");
        shootTarget = Utils.FindDeepChild(transform, "ShootTarget");
        lookUpperBody = Utils.FindDeepChild(shootTarget, "LookUpperBody");

        List<Transform> allGunTip = Utils.FindAllDeepChild(transform, "GunTip");
        foreach (Transform g in allGunTip) {
            GunTipInfo gti = new GunTipInfo();
            gti.gunTip = g;
            gti.muzzleFlash = g.Find("MuzzleFlash");
            listGunTipsInfo.Add(gti);
        }
    }

    void Update() {
        upperBody.LookAt(lookUpperBody);

        float upperY = upperBody.rotation.eulerAngles.y;
        // The upper body keeps only its yaw, while the guns below get full rotations that include
        // pitch.
        upperBody.rotation = Quaternion.Euler(0, upperY, 0);
        // LookRotation uses the vector from each gun to the target, so each barrel aims from its
        // own position and all four converge on one point.
        lowerLeftGun.rotation = Quaternion.LookRotation(shootTarget.position-lowerLeftGun.position);
        lowerRightGun.rotation = Quaternion.LookRotation(shootTarget.position - lowerRightGun.position);
        upperLeftGun.rotation = Quaternion.LookRotation(shootTarget.position - upperLeftGun.position);
        upperRightGun.rotation = Quaternion.LookRotation(shootTarget.position - upperRightGun.position);
        // Draws each gun's aim as a 100-unit line, visible in the editor's Scene view.
        Debug.DrawLine(lowerLeftGun.position, lowerLeftGun.forward * 100 + lowerLeftGun.position);
        Debug.DrawLine(lowerRightGun.position, lowerRightGun.forward * 100 + lowerRightGun.position);
        Debug.DrawLine(upperLeftGun.position, upperLeftGun.forward * 100 + upperLeftGun.position);
        Debug.DrawLine(upperRightGun.position, upperRightGun.forward * 100 + upperRightGun.position);
    }

    class GunTipInfo {
        public Transform gunTip;
        public Transform muzzleFlash;
    }

    void ShootZombie(object zombie) {
    }

    void PerformShootAnim(GunTipInfo gunTipInfo, float sec) {
        gunTipInfo.muzzleFlash.gameObject.SetActive(true);
        Invoker.invoke(() => {
            gunTipInfo.muzzleFlash.gameObject.SetActive(false);
        }, 0.1f);
        // Recoil uses 80% of sec: half moves the tip to local z 1 with an ease-out, and half moves
        // it back to 1.223.
        float gunTipSec = sec * 0.8f;
        LeanTween.moveLocalZ(gunTipInfo.gunTip.gameObject, 1, gunTipSec * 0.5f).setEaseOutExpo().setOnComplete(() => {
            LeanTween.moveLocalZ(gunTipInfo.gunTip.gameObject, 1.223f, gunTipSec * 0.5f);
        });
    }

    public void FindAndDestroyZ() {
    }
}

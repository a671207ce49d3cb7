/*
 * Holds one gun's settings, shared through GunInitialize. The tracer overwrites ray and rayCastHit
 * on each shot, and the hit and bullet-hole handlers read them.
 */
using UnityEngine;

public class GunProperties
{
    public Constants.ZCWeapon gun;

    public float fireRate;
    public int clipSize;
    public float dmg;
    public float recoil;
    public float reloadTime;
    public float reloadSpeed;
    public float shootSpeed;

    public float accuracyPerShot;
    public float canvasW;
    public float canvasH;
    public Camera fpsCamera;

    public Ray ray;
    public RaycastHit rayCastHit;
}

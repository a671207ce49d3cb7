/*
 * Turns the screen centre into a randomly spread aim ray and tracks how far the spread has grown.
 * A CoolDown capped at maxAccuracy (38) holds the current spread: each fired round heats it by
 * accuracyPerShot, and Update cools it back down. OnBulletToBarrel draws a ray with heat and
 * passes it on as OnBulletThroughFilter. RequestGetAimRay draws a ray without heat and answers
 * with ResponseGetAimRay. GunInitialize must carry an fpsCamera; without one the cool-down stays
 * null and Update does nothing.
 */
using UnityEngine;
using System;

public class BarrelFilter : MonoBehaviour
{
    private CoolDown coolDown;
    /// <summary>
    /// Upper limit of the spread, in the same canvas units as canvasW and canvasH.
    /// </summary>
    private float maxAccuracy = 38;

    /// <summary>
    /// Recovery rate per second at zero spread. maxAccCoolDown is the rate at full spread.
    /// </summary>
    private float minAccCoolDown = 64;
    private float maxAccCoolDown = 100;

    private float accPerShot;
    private float canvasW;
    private float canvasH;
    private Camera perpectiveCam;

    private void Start()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletToBarrel.ToString(), OnBulletToBarrel);
        EventManager.registerIfNotRegister(Constants.ZCEvent.RequestGetAimRay.ToString(), OnRequestGetAimRay);
    }

    private void OnGunInitialize(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }

        GunProperties prop = (GunProperties)(obj as EventMessage).data;

        if (prop.fpsCamera == null)
        {
            return;
        }

        coolDown = new CoolDown(maxAccuracy);
        accPerShot = prop.accuracyPerShot;
        perpectiveCam = prop.fpsCamera;
        canvasW = prop.canvasW;
        canvasH = prop.canvasH;
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.OnBulletToBarrel.ToString(), OnBulletToBarrel);
        EventManager.removeListener(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.removeListener(Constants.ZCEvent.RequestGetAimRay.ToString(), OnRequestGetAimRay);
    }

    private void OnRequestGetAimRay(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }

        Ray preciseRay = GetAimRay(false);
        EventManager.fire(Constants.ZCEvent.ResponseGetAimRay.ToString(), EventMessage.Create(transform, preciseRay));
    }

    private void Update()
    {
        if (coolDown == null)
        {
            return;
        }

        // Recovery speeds up as spread grows. For example, a value of 19 out of 38 gives a
        // fraction of 0.5, so the spread cools at 82 per second.
        float accCooldown = Mathf.Lerp(minAccCoolDown, maxAccCoolDown, coolDown.GetValue() / coolDown.GetMaxValue());
        coolDown.Cool(accCooldown * Time.deltaTime);
    }

    private void OnBulletToBarrel(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        int reloadableBullet = (int)(obj as EventMessage).data;
        Ray preciseRay = GetAimRay(true);
        EventManager.fire(Constants.ZCEvent.OnBulletThroughFilter.ToString(), EventMessage.Create(transform, preciseRay));
    }

    /**
     * True if shoot
     */
    private Ray GetAimRay(bool heat)
    {
        // The spread is read before this shot's heat is added, so each shot uses only the spread
        // from earlier shots. The first shot from rest therefore goes dead centre.
        float accVal = coolDown.GetValue();
        if (heat)
        {
            coolDown.Heat(accPerShot);
        }   
        // Converts canvas units to screen pixels. For example, with canvasW 800, pixelWidth 1600
        // and accVal 38, spreadX is 76, so the target lands up to 38 pixels either side of centre.
        float spreadX = accVal / canvasW * perpectiveCam.pixelWidth;
        float spreadY = accVal / canvasH * perpectiveCam.pixelHeight;
        float halfSpreadX = spreadX * 0.5f;
        float halfSpreadY = spreadY * 0.5f;
        // The target is a pixel around the screen centre. ScreenPointToRay turns it into a ray
        // from the camera through that pixel.
        Vector3 target = new Vector3(UnityEngine.Random.Range(-halfSpreadX, halfSpreadX) + perpectiveCam.pixelWidth * 0.5f,
            UnityEngine.Random.Range(-halfSpreadY, halfSpreadY) + perpectiveCam.pixelHeight * 0.5f, 0);
        return perpectiveCam.ScreenPointToRay(target);
    }

    internal float GetPrecisionValue()
    {
        if (coolDown == null)
        {
            // Before initialization there is no cool-down, so this reports zero spread.
            return 0;
        }
        return coolDown.GetValue();
    }
}

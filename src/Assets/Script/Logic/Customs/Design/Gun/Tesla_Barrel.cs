/*
 * Listens for this weapon's shot events and fires every electric line in elecs from source toward
 * the shot's end point. The end point is the ray's hit when it is within electricDischargeLen,
 * otherwise a point that far along the ray; Start registers the listener and OnDestroy removes it.
 */
using UnityEngine;

public class Tesla_Barrel : MonoBehaviour
{
    public Transform source;
    public Single_Electric_Line[] elecs;
    float electricDischargeLen = 5f;

    // Use this for initialization
    void Start()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
    }

    void OnBulletThroughTracer(object obj)
    {
        // The check uses this barrel's own transform, so it must match the transform carried by
        // the event.
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
            return;

        GunProperties prop = (GunProperties)(obj as EventMessage).data;

        Vector3 dischargePos = Vector3.zero;

        Vector3 vec = prop.rayCastHit.point - prop.ray.origin;

        // Distance is compared squared (25 for 5 units); a wall 8 units away instead gives an arc
        // ending 5 units along the ray.
        if (prop.rayCastHit.collider != null && vec.sqrMagnitude <= electricDischargeLen * electricDischargeLen)
            dischargePos = prop.rayCastHit.point;
        else
            dischargePos = prop.ray.direction * electricDischargeLen + prop.ray.origin;

        foreach (Single_Electric_Line line in elecs)
        {
            line.Discharge(source, dischargePos);
        }
    }
}

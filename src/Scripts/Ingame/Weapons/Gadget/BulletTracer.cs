/*
 * Resolves where an aim ray lands. On each OnBulletThroughFilter from the same weapon, it raycasts
 * up to 1000 units against the mask given to Init. It stores the ray and the hit on the
 * GunProperties received at GunInitialize, then re-fires them as OnBulletThroughTracer.
 */
using UnityEngine;

public class BulletTracer : MonoBehaviour
{
    private int maxDst = 1000;
    private int collideLayer;
    private GunProperties gunProp;

    private void Start()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughFilter.ToString(), OnBulletThroughFilter);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
    }

    public void Init(int collideLayer)
    {
        // This is a layer mask, not a layer index. If Init is never called the mask stays 0, and
        // the raycast hits nothing.
        this.collideLayer = collideLayer;
    }

    private void OnGunInitialize(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        EventMessage msg = obj as EventMessage;
        gunProp = msg.data as GunProperties;
    }

    private void OnBulletThroughFilter(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        Ray aimRay = (Ray) (obj as EventMessage).data;
        RaycastHit rayCastHit;
        rayCastHit = new RaycastHit();

        // On a miss, rayCastHit keeps its default value with a null collider, which is what the
        // listeners check for.
        Physics.Raycast(aimRay, out rayCastHit, maxDst, collideLayer);
        // This writes into the same GunProperties instance that was handed out at initialization,
        // so every holder of that instance sees the latest shot.
        gunProp.ray = aimRay;
        gunProp.rayCastHit = rayCastHit;
        EventManager.fire(Constants.ZCEvent.OnBulletThroughTracer.ToString(), EventMessage.Create(transform, gunProp));
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughFilter.ToString(), OnBulletThroughFilter);
        EventManager.removeListener(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
    }
}

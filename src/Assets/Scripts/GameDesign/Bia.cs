/*
 * Pop-up target that rises, waits, then sinks, unless a gun hit knocks it over first. It listens
 * to both gun-hit events and reacts only when the ray hit its own collider. It reports hits and
 * the end of its showing through events that carry itself.
 */
using UnityEngine;

public class Bia: MonoBehaviour
{
    Transform nub;
    bool isHited, showingDown;
    Rigidbody objRid;
    Collider objCollider;

    float downPointY = -6.64f;
    bool isCivilian = true;

    void Start()
    {
        objCollider = GetComponent<Collider>();
        objRid = GetComponent<Rigidbody>();

        EventManager.registerIfNotRegister(Constants.ZCEvent.GunHit.ToString(), OnGunHit);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunHit2.ToString(), OnGunHit);
    }

    /// <summary>
    /// Hits are ignored once the target has been hit or while it is sinking, so each target reacts
    /// to at most one hit.
    /// </summary>
    void OnGunHit(object data)
    {
        if(isHited)
        {
            return;
        }

        if(showingDown)
        {
            return;
        }

        HitInfo info = data as HitInfo;

        if(objCollider != info.rayCastInfo.collider)
        {
            return;
        }

        isHited = true;

        EventManager.fire(Constants.ZCEvent.OnBiaGetHit.ToString(), this);
        FlyingAround(info);        
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.GunHit.ToString(), OnGunHit);
        EventManager.removeListener(Constants.ZCEvent.GunHit2.ToString(), OnGunHit);
    }

    void FlyingAround(HitInfo hitInfo)
    {
        // Cancelling the pending sink keeps a hit target up. Turning off kinematic lets the
        // impulse, pushed opposite the surface normal, throw it.
        CancelInvoke("ShowDown");

        objRid.isKinematic = false;
        objRid.AddForce(hitInfo.rayCastInfo.normal * -1f, ForceMode.Impulse);

        Invoker.invoke(() =>
        {            
            EventManager.fire(Constants.ZCEvent.OnBiaShowedDown.ToString(), this);
        }, 1f);
    }

    void ShowDown()
    {        
        CancelInvoke("ShowDown");
        // A civilian that was hit never sinks; its end is reported by FlyingAround.
        if (isCivilian && isHited) return;
        showingDown = true;

        LeanTween.move(gameObject, new Vector3(transform.position.x, downPointY, transform.position.z), 0.5f).setOnComplete(() => {
            EventManager.fire(Constants.ZCEvent.OnBiaShowedDown.ToString(), this);
        });
    }

    /// <summary>
    /// ShowDown is invoked by name, so renaming that method breaks this call. stayTime counts from
    /// this call and includes the rise time.
    /// </summary>
    public void SetShow(float animateTime, float stayTime, bool isCivilian)
    {
        Vector3 to = transform.position;
        to.y = 0;        

        LeanTween.move(gameObject, to, animateTime);
        this.isCivilian = isCivilian;
        Invoke("ShowDown", stayTime);
    }

    public void SetParentNub(Transform nub)
    {
        this.nub = nub;
    }

    public Transform GetNub()
    {
        return nub;
    }    

    public bool IsHitted()
    {
        return isHited;
    }

    public bool IsCivilian()
    {
        return isCivilian;
    }
}

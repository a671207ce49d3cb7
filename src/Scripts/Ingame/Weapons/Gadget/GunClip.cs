/*
 * Counts the rounds in a gun's magazine and answers the receiver. A RequestBulletLoadToReceiver
 * from a sibling takes one round and replies with OnBulletLoadToReceiver. When the clip is empty,
 * it instead asks for a reload through ClipNeedToReload, carrying the number of missing rounds.
 * GunInitialize fills the clip to clipSize, and GunClipReloaded adds the reloaded amount. Both of
 * these, like GunRequestReload, must come from the clip's direct parent.
 */
using UnityEngine;

public class GunClip : MonoBehaviour
{
    private int clipSize;
    private int currentBulletInClip;

    private void Start()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.registerIfNotRegister(Constants.ZCEvent.RequestBulletLoadToReceiver.ToString(), OnRequestBulletLoad);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunRequestReload.ToString(), OnGunRequestReload);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunClipReloaded.ToString(), OnGunClipReloaded);
    }

    private void OnGunClipReloaded(object obj)
    {
        if (!EventMessage.IsEventComeFromParent(transform, obj))
        {
            return;
        }
        EventMessage msg = obj as EventMessage;
        int ammoReloaded = (int) msg.data;
        // Adds whatever amount the reload produced, with no cap applied here.
        currentBulletInClip += ammoReloaded;
    }

    private void OnGunRequestReload(object obj)
    {
        if (!EventMessage.IsEventComeFromParent(transform, obj))
        {
            return;
        }
        // A full clip ignores reload requests.
        if (currentBulletInClip >= clipSize)
        {
            return;
        }
        EventManager.fire(Constants.ZCEvent.ClipNeedToReload.ToString(), EventMessage.Create(transform, GetMissingBulletInClip()));
    }

    private void OnGunInitialize(object obj)
    {
        if (!EventMessage.IsEventComeFromParent(transform, obj))
        {
            return;
        }
        GunProperties prop = (GunProperties)((EventMessage)(obj)).data;
        clipSize = prop.clipSize;
        currentBulletInClip = clipSize;
    }

    private void OnRequestBulletLoad(object obj)
    {
        if (!EventMessage.IsEventComeFromSibling(transform, obj))
        {
            return;
        }

        if (currentBulletInClip > 0)
        {
            LoadBulletToReceiver();
        }
        else
        {
            // The payload is the count of missing rounds; an empty 30-round clip sends 30.
            EventManager.fire(Constants.ZCEvent.ClipNeedToReload.ToString(), EventMessage.Create(transform, GetMissingBulletInClip()));
        }
    }

    private void LoadBulletToReceiver()
    {
        currentBulletInClip--;
        // The payload is the number of rounds left after taking this one.
        EventManager.fire(Constants.ZCEvent.OnBulletLoadToReceiver.ToString(), EventMessage.Create(transform, currentBulletInClip));
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.RequestBulletLoadToReceiver.ToString(), OnRequestBulletLoad);
        EventManager.removeListener(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.removeListener(Constants.ZCEvent.GunRequestReload.ToString(), OnGunRequestReload);
        EventManager.removeListener(Constants.ZCEvent.GunClipReloaded.ToString(), OnGunClipReloaded);
    }

    private int GetMissingBulletInClip()
    {
        // For example, clipSize 30 with 12 rounds left gives 18.
        return clipSize - currentBulletInClip;
    }

    internal int GetRemainBullet()
    {
        return currentBulletInClip;
    }

    public int GetClipSize()
    {
        return clipSize;
    }
}

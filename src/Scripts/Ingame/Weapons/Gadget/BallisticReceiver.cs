/*
 * Paces firing for one gun. While the trigger is held and the fire-rate cool-down has run out, it
 * asks the clip for a round, passes any round it got to the barrel, or reports that it is empty.
 * Trigger and initialize events are accepted only from the direct parent, and loaded rounds only
 * from a sibling, so the receiver and clip must share the gun as parent. Nothing fires until
 * GunInitialize has created the cool-down from fireRate.
 */
using UnityEngine;

public class BallisticReceiver : MonoBehaviour
{
    private CoolDown coolDown;
    private bool pullTrigger;
    /// <summary>
    /// Set to 1 when the clip reports a loaded round, and set back to 0 once that round is passed
    /// to the barrel.
    /// </summary>
    private int bulletInCargo;

    private void Start ()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunPullTrigger.ToString(), OnPullTrigger);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunReleaseTrigger.ToString(), OnGunReleasePullTrigger);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletLoadToReceiver.ToString(), OnBulletLoadToReceiver);
    }

    private void OnGunReleasePullTrigger(object obj)
    {
        if (!EventMessage.IsEventComeFromParent(transform, obj))
        {
            return;
        }
        pullTrigger = false;
    }

    private void OnBulletLoadToReceiver(object obj)
    {
        if (!EventMessage.IsEventComeFromSibling(transform, obj))
        {
            return;
        }
        bulletInCargo = 1;
    }

    private void OnGunInitialize(object obj)
    {
        if (!EventMessage.IsEventComeFromParent(transform, obj))
        {
            return;
        }
        EventMessage msg = obj as EventMessage;
        GunProperties prop = (GunProperties)msg.data;
        coolDown = new CoolDown(prop.fireRate);
    }

    private void OnPullTrigger(object data)
    {
        if (!EventMessage.IsEventComeFromParent(transform, data))
        {
            return;
        }
        pullTrigger = true;
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.GunPullTrigger.ToString(), OnPullTrigger);
        EventManager.removeListener(Constants.ZCEvent.GunReleaseTrigger.ToString(), OnGunReleasePullTrigger);
        EventManager.removeListener(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.removeListener(Constants.ZCEvent.OnBulletLoadToReceiver.ToString(), OnBulletLoadToReceiver);
    }

    private void Update ()
    {
        // Stays null until GunInitialize arrives from the parent, so a gun that was never
        // initialized never shoots.
        if (coolDown == null)
        {
            return;
        }

        coolDown.Cool(Time.deltaTime);

        if (pullTrigger && coolDown.IsCool())
        {
            //Try to load bullet from clip to receiver, then produce to the barrel
            EventManager.fire(Constants.ZCEvent.RequestBulletLoadToReceiver.ToString(), EventMessage.Create(transform));

            if (bulletInCargo > 0)
            {
                EventManager.fire(Constants.ZCEvent.OnBulletToBarrel.ToString(), EventMessage.Create(transform, bulletInCargo));
                bulletInCargo = 0;
            }
            else
            {
                //Notify all can hear receiver is out of bullet
                EventManager.fire(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), EventMessage.Create(transform));
            }
            // Heats to the full value after every attempt, whether it fired or clicked empty, so
            // the next attempt waits a whole fire-rate cycle.
            coolDown.Heat(coolDown.GetMaxValue());
        }
    }
}

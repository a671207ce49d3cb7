/*
 * Base turret behaviour. Once a second, if it has no target, it picks the nearest living zombie
 * and moves its aiming handle onto it with a one-second tween, then starts firing. Subclasses
 * supply the handle through GetTurrelTargetHandle and the shot through PerformFire; the base
 * versions return null and do nothing. After the tween, Update keeps the handle on the target. The
 * firing loop reschedules itself every fireRate seconds until the turret or target is gone or the
 * target is dead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Turrel : MonoBehaviour
{
    protected BaseZombie enemyTarget;

    protected virtual void Start()
    {
        targetHandle = GetTurrelTargetHandle();
        this.dmg = 10f;
        this.fireRate = 0.25f;

        // The search starts after one second and repeats every second, but acts only while
        // enemyTarget is null.
        InvokeRepeating("FindAndDestroyZ", 1, 1);
    }

    protected void FindAndDestroyZ()
    {
        if (enemyTarget == null)
        {
            enemyTarget = FindEnemyTarget();

            if (enemyTarget != null)
            {
                LeanTween.move(targetHandle.gameObject, enemyTarget.transform, 1).setOnComplete(() =>
                {
                    snapedToTarget = true;
                    Fire(enemyTarget);
                });
            }
        }
    }

    private BaseZombie FindEnemyTarget()
    {
        List<BaseZombie> zombies = EventManager.Request<List<BaseZombie>>(Constants.ZCEvent.Request_GetAllZombieInMap.ToString());

        if (zombies == null)
        {
            return null;
        }

        if (zombies.Count > 0)
        {
            BaseZombie closestTarget = null;
            float currentdistance = float.MaxValue;

            foreach (BaseZombie bz in zombies)
            {
                if (bz.IsDead())
                {
                    continue;
                }

                // Squared distance gives the same ordering without a square root.
                float dist = Vector3.SqrMagnitude(transform.position - bz.transform.position);

                if (dist < currentdistance)
                {
                    currentdistance = dist;
                    closestTarget = bz;
                }
            }

            return closestTarget;
        }

        return null;
    }


    protected bool snapedToTarget;

    private Transform targetHandle;

    protected float dmg;
    protected float fireRate = 0.25f;

    private void Fire(object data)
    { 
        // Unity reports a destroyed component as equal to null, so the delayed call stops after
        // the turret is destroyed.
        if (this == null || enemyTarget == null || enemyTarget.IsDead()) return;
        PerformFire(data);
        // Reschedules itself; with fireRate 0.25 the target is hit four times a second.
        Invoker.invoke(Fire, fireRate, data);
    }

    protected virtual void PerformFire(object data)
    {
    }

    protected virtual Transform GetTurrelTargetHandle()
    {
        return null;
    }

    protected virtual void Update()
    {
        if (snapedToTarget)
        {
            if (enemyTarget != null)
            {
                targetHandle.position = enemyTarget.transform.position;
            }
        }
    }

}

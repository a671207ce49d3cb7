/*
 * A zombie that walks a NavMeshAgent to an assigned destination, waits there, and then repeats an
 * attack animation every 2 to 4 seconds. Gun hits come in as broadcast GunHit events; each one is
 * matched against this zombie's own colliders, and HP is reduced by the hit's damage times a limb
 * multiplier. A hit that does not kill pauses the walk for 0.75 seconds. A lethal hit finishes
 * death straight away, or after a slow-motion sequence when the Controller allows one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Creeper : BaseZombie
{
    public Transform targetDestination;
    private Transform targetPlayer;
    private bool reachedDestination = false;
    /// <summary>
    /// Every collider in this zombie's hierarchy, filled in Awake; a GunHit event only counts when
    /// its raycast collider is in this list.
    /// </summary>
    private List<Collider> colids = new List<Collider>();

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.stoppingDistance = 1f;
        animator = GetComponent<Animator>();
        rids = GetComponentsInChildren<Rigidbody>();
        Collider[] colList = GetComponentsInChildren<Collider>();
        foreach (Collider cd in colList)
        {
            colids.Add(cd);
        }
        // GunHit reaches every listener, so the collider check below decides whether this zombie
        // was the target.
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunHit.ToString(), (data) => 
        {
            if (IsDead())
            {
                return;
            }
            HitInfo hitInfo = data as HitInfo;
            RaycastHit rayCastHit = hitInfo.rayCastInfo;
            Collider hitCollider = rayCastHit.collider;
            if (!colids.Contains(hitCollider))
            {
                return;
            }
            Constants.HitLimp hitLimp = GetHitLimp(hitCollider);
            float mult = Configurator.Ins.GetDmgMultBaseOnLimp(hitLimp, this);
            // For example, a limb multiplier of 2 and a hit damage of 25 take 50 HP.
            float subHP = mult * hitInfo.damage;
            SubstractHP(subHP);
            // Blood is drawn here only when no slow-motion runs; otherwise the slow-motion
            // callback draws it, so each hit draws blood once.
            if(!Controller.Ins.CanPerformSlowMo(this, hitInfo))
            {
                Controller.Ins.DrawZombieHitBlood(rayCastHit.point);
            }
            if (IsDead())
            {
                if (Controller.Ins.CanPerformSlowMo(this, hitInfo))
                {
                    Controller.Ins.PerformSlowMo(this, hitInfo, () => 
                    {
                        Controller.Ins.DrawZombieHitBlood(rayCastHit.point);
                        FinishDead(hitInfo);
                        return;
                    });
                }
                else
                {
                    FinishDead(hitInfo);
                }
            }
            else
            {
                // Each new hit cancels and restarts the pending resume, so repeated hits keep the
                // zombie still. Once it has arrived it does not start walking again.
                animator.SetTrigger("Dame");
                agent.speed = 0f;
                if (!IsReachedDestination(agent))
                {
                    CancelInvoke("PerformAnimMove");
                    Invoke("PerformAnimMove", 0.75f);
                }
            }
        });
    }
    /// <summary>
    /// The ragdoll is enabled in the force callback; if ApplyHitForceToBody reports failure, it is
    /// enabled directly so the body still collapses.
    /// </summary>
    private void FinishDead(HitInfo hitInfo)
    {
        OnDead();
        CancelInvoke("PerformAnimMove");
        bool success = ApplyHitForceToBody(hitInfo, rids, () => 
        {
            EnableRagDoll(rids, true);
            return;
        });
        if (!success)
        {
            EnableRagDoll(rids, true);
        }
    }

    private void PerformAnimMove()
    {
        agent.speed = 1f;
        animator.SetTrigger("Walk");
    }

    /// <summary>
    /// Reschedules itself through Invoker every 2 to 4 seconds. The loop ends once the zombie is
    /// dead, or when Unity's overloaded equality reports the destroyed object as null.
    /// </summary>
    private void StartToAtk()
    {
        if (IsDead())
        {
            return;
        }
        if(this == null)
        {
            return;
        }
        animator.SetTrigger("Attack");
        Invoker.invoke(() =>
        {
            StartToAtk();
            return;
        }, Random.Range(2f, 4f));
    }

    // Use this for initialization
    void Start()
    {
        BaseStart();
        // Ragdoll physics stays off while alive so the Animator drives the body.
        EnableRagDoll(rids, false);
    }

    public override void SetTargetAndMove(Transform destination, Transform player)
    {
        targetDestination = destination;
        targetPlayer = player;
        SetAgentDestination(targetDestination.position);
        PerformAnimMove();
    }

    /// <summary>
    /// Climbs parent transforms until it finds one named ZC_Head (Head) or reaches the root (None,
    /// with masterLimp set to null).
    /// </summary>
    private Constants.HitLimp getHitLimp(Transform transform, out Transform masterLimp)
    {
        Transform limpIter = transform;
        while (true)
        {
            if (limpIter == null)
            {
                {
                    masterLimp = limpIter;
                    return Constants.HitLimp.None;
                }
            }
            if (limpIter.gameObject.name == "ZC_Head")
            {
                masterLimp = limpIter;
                return Constants.HitLimp.Head;
            }
            limpIter = limpIter.parent;
        }
    }

        /// <summary>
        /// Sends the player a 15-damage hit tagged as coming from a Creeper.
        /// </summary>
        public void OnHit()
    {
        PlayerGetHitInfo info = new PlayerGetHitInfo();
        info.zombie = Constants.ZCZombie.Creeper;
        info.dmg = 15;
        EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), info);
    }

    void Update()
    {
        // Arrival is polled only until it first succeeds, because the flag never resets, so the
        // idle trigger and the attack loop each start once.
        if (!reachedDestination)
        {
            reachedDestination = IsReachedDestination(agent);
            if(reachedDestination)
            {
                animator.SetTrigger("Idle");
                Invoker.invoke(() =>
                {
                    StartToAtk();
                    return;
                }, Random.Range(2f, 4f));
            }
            return;
        }
    }

    public override Constants.ZCZombie GetZombieType()
    {
        return Constants.ZCZombie.Creeper;
    }

    protected override void PerformDeadAnim(HitInfo hitInfo)
    {
        DeadByForce(hitInfo);
    }

    /// <summary>
    /// Same hit reaction as the GunHit listener: stop, play Dame, and resume walking after 0.75
    /// seconds unless already at the destination.
    /// </summary>
    public override void GetHit(Constants.HitLimp hitLimp)
    {
        animator.SetTrigger("Dame");
        agent.speed = 0f;
        if (!IsReachedDestination(agent))
        {
            CancelInvoke("PerformAnimMove");
            Invoke("PerformAnimMove", 0.75f);
        }
    }
}

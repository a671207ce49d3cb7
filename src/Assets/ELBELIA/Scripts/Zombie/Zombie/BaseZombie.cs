/*
 * Holds the health, damage, death and waypoint-movement logic that zombie components build on.
 * BaseStart caches the child rigidbodies, animator, agent and weak-spot objects and subscribes to
 * the GunHit2 and WallCollapsed events, so it must run before any hit or move; Bat and Boomer call
 * it from Start. Damage arrives through OnGunHit, GetHitBySlash, GetHitByTurrel or ApplyExplosion.
 * When health reaches zero, the zombie either switches to ragdoll physics or plays a death
 * animation, and in most cases it fires ZombieDie and schedules its body for destruction.
 * SetMoveInstruction stores waypoints that Update follows one by one through the NavMeshAgent; at
 * the last waypoint the zombie attacks the main gate, or reports arrival and destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public abstract class BaseZombie : MonoBehaviour
{
    /// <summary>
    /// Callers use the result to branch on zombie kind, most often to give Nemesis its own death
    /// handling.
    /// </summary>
    public abstract Constants.ZCZombie GetZombieType();
    /// <summary>
    /// Every rigidbody under this object. They stay kinematic while the animator drives the pose,
    /// and EnableRagDoll switches them.
    /// </summary>
    protected Rigidbody[] rids;
    /// <summary>
    /// Current health, clamped at zero by LostHP and SubstractHP so that IsDead's exact comparison
    /// with 0 works.
    /// </summary>
    protected float hp = 100f;
    protected float initHP = 100f;
    protected float dmg = 10f;
    protected Animator animator;
    protected NavMeshAgent agent;
    /// <summary>
    /// Compared against the main-gate name by OnWallCollapsed and Update to decide what happens on
    /// arrival.
    /// </summary>
    protected string zombieTargetName = string.Empty;

    /// <summary>
    /// Objects tagged as vulnerable spots; a hit on any of them deals double damage.
    /// </summary>
    private List<GameObject> listWeakSpot = new List<GameObject>();

    private float accumHPLost;
    private bool isAccumHPLost;

    private HitInfo currentHitInfo;

    private List<Vector3> listMoveIns;
    private int currentDestinationIdx;
    private bool moveByIns;
    private Vector3 facingPoint;
    /// <summary>
    /// Once true, Update stops processing waypoints until SetMoveInstruction resets it.
    /// </summary>
    protected bool reachedAtkTarget;
    /// <summary>
    /// Stops a turret hit from restarting the get-hit animation while one is already playing.
    /// </summary>
    private bool isGetingHit;
    /// <summary>
    /// Stays false during SetAgentDestination's 0.1 s delay, so IsReachedDestination cannot report
    /// arrival on the previous path.
    /// </summary>
    protected bool isSetDestination;

    /// <summary>
    /// Weak-spot hits deal double damage, so 25 damage removes 50 HP. On a kill, Nemesis only plays
    /// its death animation and returns early, which skips ZombieDie and the scheduled destroy.
    /// </summary>
    public void GetHitBySlash(HitInfo hitInfo)
    {
        if (IsDead()) return;

        var hitLimp = GetHitLimp(hitInfo.rayCastInfo.collider);
        if (IsWeakSpot(hitInfo.rayCastInfo.collider.gameObject))
        {
            LostHP(hitInfo.damage * 2f);
        }
        else
        {
            LostHP(hitInfo.damage);
        }

        TesterComp.Ins.AfterZombieGetHit(this);

        if (IsDead())
        {
            PlayDeadSound();
            if (GetZombieType() == Constants.ZCZombie.Nemesis)
            {
                PerformDeadAnim(hitInfo);
                return;
            }
            EnableRagDoll(rids, true);
            // Interpolation smooths the ragdoll bodies now that physics, not the animator, moves
            // them.
            InterpolateRidBody(RigidbodyInterpolation.Interpolate);

            // A killing blow to the head hides the head and, if a subclass supplies a clone,
            // launches that clone as a separate physics object.
            if (hitLimp == Constants.HitLimp.Head)
            {
                HideLimp(hitLimp);
                var chopHead = CloneHeadForChopOff();
                if (chopHead != null)
                {
                    var ridHead = chopHead.GetComponent<Rigidbody>();
                    // The clone must be non-kinematic, or the force and torque below would have no
                    // effect.
                    ridHead.isKinematic = false;               
                    ridHead.AddForce(Vector3.up * 3, ForceMode.Impulse);
                    var torqueS = Random.Range(.5f, 1f);
                    // The spin axis is the bullet direction rotated 90 degrees about Y. The tag
                    // data must hold the bullet force here, because it is cast to Vector3 without
                    // a key check.
                    var bulletForce = Quaternion.Euler(0f, 90f, 0f) * ((Vector3)hitInfo.tagData[HitInfo.bulletForce]).normalized;
                    ridHead.AddTorque(bulletForce * torqueS, ForceMode.Impulse);
                    // Unparenting is deferred by one frame; the loose head is destroyed after 5
                    // seconds.
                    Invoker.invokeLaterFrame(() => {
                        chopHead.transform.SetParent(null);
                    });
                    Invoker.invoke(() =>
                    {  
                        Destroy(chopHead);
                    }, 5f);
                }
                var bloodFlow = Utils.FindDeepChild(transform, "fx_blood_flow_01");
                if (bloodFlow != null)
                {
                    bloodFlow.gameObject.SetActive(true);
                }
                EventManager.fire(Constants.ZCEvent.BulletHitHead.ToString(), true, false);
            }
            else
            {
                if (GetZombieType() != Constants.ZCZombie.Nemesis)
                {
                    DeadByForce(hitInfo);
                }
            }          
            
            if (GetZombieType() != Constants.ZCZombie.Nemesis)
            {
                // By the time this delay ends the zombie may already be destroyed, for example at
                // the end of a route, so the Unity null check stops a second Destroy.
                Invoker.invoke(() =>
                {
                    if (this == null) return;
                    Destroy(gameObject);
                }, Configurator.Ins.GetDestroyBodySec());

                EventManager.fire(Constants.ZCEvent.ZombieDie.ToString());
            }
        }
    }

    private void InterpolateRidBody(RigidbodyInterpolation inter)
    {
        foreach (var item in rids)
        {
            item.interpolation = inter;
        }
    }

    protected void BaseStart()
    {
        rids = GetComponentsInChildren<Rigidbody>();
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        listWeakSpot = Utils.FindGameObjectsWithTag(gameObject, Constants.Tag_ZombieVulnerableSpot);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunHit2.ToString(), OnGunHit);
        EventManager.registerIfNotRegister(Constants.ZCEvent.WallCollapsed.ToString(), OnWallCollapsed);
    }

    /// <summary>
    /// Reacts only for living zombies heading for the main gate. It picks the entry of
    /// nextPositions nearest to this zombie; for example, squared distances of 9 and 25 pick the
    /// first. The list must not be empty because index 0 is read.
    /// </summary>
    private void OnWallCollapsed(object obj)
    {
        // only handle for Main gate
        if (IsDead()) return;
        if (zombieTargetName != Constants.ZombieTargetName_MainGate) return;

        var recData = obj as PassingData.Res_IsWallCollapsed;
        var nextPoint = recData.nextPositions[0];
        var minSqrDist = float.MaxValue;
        foreach (var nextPos in recData.nextPositions)
        {
            var sqrDist = (transform.position - nextPos).sqrMagnitude;
            if (sqrDist < minSqrDist)
            {
                minSqrDist = sqrDist;
                nextPoint = nextPos;
            }
        }

        // The new route goes to the nearest point and then to failedPoint. It targets the outpost,
        // so later wall events no longer match this zombie.
        var listPoints = new List<Vector3>()
        {
            nextPoint,
            recData.failedPoint
        };

        SetMoveInstruction(listPoints, Vector3.zero, Constants.ZombieTargetName_MainOutPost);
    }

    /// <summary>
    /// The ragdoll is enabled before the checks, so a null or force-less hit still drops the body.
    /// The force goes to the struck collider's rigidbody, or to the hip/pelvis body when the
    /// collider has none.
    /// </summary>
    protected void DeadByForce(HitInfo hitInfo)
    {
        EnableRagDoll(rids, true);
        if (hitInfo == null) return;
        if (!hitInfo.tagData.ContainsKey(HitInfo.bulletForce)) return;

        var bulletForce = (Vector3)hitInfo.tagData[HitInfo.bulletForce];
        var ridToAddForce = hitInfo.rayCastInfo.collider.attachedRigidbody;
        if (ridToAddForce == null)
        {
            ridToAddForce = GetDefaultRidBodyToAddForce(rids);
        }
        ridToAddForce.AddForce(bulletForce, ForceMode.Impulse);
    }

    /// <summary>
    /// Nemesis always takes the animation path, even when a bullet force is present. Called from
    /// OnGunHit, hitInfo and currentHitInfo are the same object.
    /// </summary>
    protected virtual void DeadByGun(HitInfo hitInfo)
    {
        Controller.Ins.DrawZombieHitBlood(currentHitInfo.rayCastInfo.point);
        if (hitInfo.tagData.ContainsKey(HitInfo.bulletForce) && GetZombieType() != Constants.ZCZombie.Nemesis)
        {
            DeadByForce(hitInfo);
        }
        else
        {
            PerformDeadAnim(currentHitInfo);
        }

        PlayDeadSound();
        var hitLimp = GetHitLimp(hitInfo.rayCastInfo.collider);
        if (hitLimp == Constants.HitLimp.Head)
        {
            HideLimp(hitLimp);
            EventManager.fire(Constants.ZCEvent.BulletHitHead.ToString(), true, false);
        }

        if (GetZombieType() != Constants.ZCZombie.Nemesis)
        {
            Invoker.invoke(() =>
            {
                if (this == null) return;
                Destroy(gameObject);
            }, Configurator.Ins.GetDestroyBodySec());

            EventManager.fire(Constants.ZCEvent.ZombieDie.ToString());
        }    
    }

    /// <summary>
    /// Every zombie receives each GunHit2 broadcast. Each one walks up from the hit collider to its
    /// Zombie-tagged parent and ignores the hit unless that parent is itself.
    /// </summary>
    private void OnGunHit(object obj)
    {
        if (obj == null)
            return;
        
        currentHitInfo = obj as HitInfo;
        var collider = currentHitInfo.rayCastInfo.collider;
        if (collider == null) return;

        var zombieType = GetZombieType();
        if (IsDead()) return;
        var zombie = Utils.FindSpecialParentTag(currentHitInfo.rayCastInfo.collider.gameObject, Constants.Tag_Zombie);
        if (zombie != gameObject) return;

        Controller.Ins.DrawZombieHitBlood(currentHitInfo.rayCastInfo.point);
        // A Tesla hit on Nemesis triggers HitByTesla before any damage is applied.
        if (zombieType == Constants.ZCZombie.Nemesis)
        {
            if (currentHitInfo.hitGun == Constants.ZCWeapon.Tesla)
            {
                var nemesis = this as Nemesis;
                nemesis.HitByTesla();
            }
        }

        if (IsWeakSpot(collider.gameObject))
        {
            LostHP(currentHitInfo.damage * 2f);
        }
        else
        {
            LostHP(currentHitInfo.damage);
        }

        TesterComp.Ins.AfterZombieGetHit(this);

        if (IsDead())
        {
            // When slow motion runs, the death handling waits until the slow-motion callback.
            if (Controller.Ins.CanPerformSlowMo(this, currentHitInfo))
            {
                Controller.Ins.PerformSlowMo(this, currentHitInfo, () => {                    
                    DeadByGun(currentHitInfo);
                });
            }
            else
            {
                DeadByGun(currentHitInfo);
            }
        }
        else
        {
            var hitLimp = GetHitLimp(collider);

            // A surviving zombie hit by the Tesla loses the struck arm or leg; the head and body
            // are never hidden this way.
            if (currentHitInfo.hitGun == Constants.ZCWeapon.Tesla && hitLimp != Constants.HitLimp.Head && hitLimp != Constants.HitLimp.Body)
            {
                HideLimp(hitLimp);
            }

            GetHit(hitLimp);
        }
    }

    protected virtual void PlayDeadSound()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.ZombieDieNormal.ToString());
    }

    /// <summary>
    /// Removing the listeners stops destroyed zombies from receiving hit and wall broadcasts.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.GunHit2.ToString(), OnGunHit);
        EventManager.removeListener(Constants.ZCEvent.WallCollapsed.ToString(), OnWallCollapsed);
    }

    /// <summary>
    /// Passing true makes the bodies dynamic and disables the animator and agent so physics alone
    /// moves the skeleton. Passing false restores animated, navmesh-driven movement.
    /// </summary>
    protected void EnableRagDoll(Rigidbody[] rids, bool enable)
    {
        foreach (var item in rids)
        {
            item.isKinematic = !enable;
        }

        if (animator != null)
        {
            animator.enabled = !enable;
        }

        if (agent != null)
        {
            agent.enabled = !enable;
        }
    }

    /// <summary>
    /// Negative results are clamped, so hp 15 minus 20 becomes 0 rather than -5.
    /// </summary>
    protected void SubstractHP(float dmg)
    {
        this.hp = this.hp - dmg;
        if (this.hp < 0)
        {
            this.hp = 0f;        
	    }
    }
    
    /// <summary>
    /// Sets both current and starting health, which keeps GetHPRatio at 1.
    /// </summary>
    public void init(int hp)
    {
        this.hp = hp;
        this.initHP = hp;
    }
    
    public bool IsDead()
    {
        return hp == 0;
    }

    /// <summary>
    /// For example, 40 HP left of 100 gives 0.4.
    /// </summary>
    protected float GetHPRatio()
    {
        return hp / initHP;
    }

    protected void OnDead()
    {
        Invoker.invoke(() =>
        {
            if (this == null) return;
            Destroy(gameObject);
        }, Configurator.Ins.GetDestroyBodySec());

        EventManager.fire(Constants.ZCEvent.ZombieDie.ToString());
    }
    
    /// <summary>
    /// Kills outright whatever health remains. The squared distance is capped at 25, so a body 3
    /// units away (squared 9) gets Lerp(2, maxForce, 0.64), and anything 5 or more units away gets
    /// 2. A hip or pelvis rigidbody must exist.
    /// </summary>
    public virtual void ApplyExplosion(Vector3 explosionPoint, float maxForce)
    {
        if (IsDead()) return;
        var ridForce = GetDefaultRidBodyToAddForce(rids);
        var maxDist = 25f;
        var dist = Mathf.Min((ridForce.transform.position - explosionPoint).sqrMagnitude, maxDist);
        var force = Mathf.Lerp(2.0f, maxForce, 1f - dist / maxDist);

        SubstractHP(hp);
        EnableRagDoll(rids, true);
        // Acceleration mode ignores mass, so every zombie gets the same push for a given distance.
        ridForce.AddForce((ridForce.transform.position - explosionPoint).normalized * force, ForceMode.Acceleration);
        OnDead();
    }

    /// <summary>
    /// Runs the ragdoll callback before pushing, so the bodies are already dynamic when the impulse
    /// lands. Returns false and does nothing when there is no bullet force.
    /// </summary>
    protected bool ApplyHitForceToBody(HitInfo hitInfo, Rigidbody[] rids, Action actionApplyRagdoll)
    {
        if (hitInfo.tagData != null && hitInfo.tagData.ContainsKey(HitInfo.bulletForce))
        {
            if (actionApplyRagdoll != null)
            {
                actionApplyRagdoll();
            }
            var bulletForce = (Vector3)hitInfo.tagData[HitInfo.bulletForce];
            var ridToAddForce = GetDefaultRidBodyToAddForce(rids);
            ridToAddForce.AddForce(bulletForce, ForceMode.Impulse);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The push target is found by bone name, either Hip or ZC_Pelvis. Returns null when neither
    /// name exists.
    /// </summary>
    protected virtual Rigidbody GetDefaultRidBodyToAddForce(Rigidbody[] rids)
    {
        foreach (var item in rids)
        {
            if (item.gameObject.name == "Hip" || item.gameObject.name == "ZC_Pelvis")
            {
                return item;
            }
        }
        return null;
    }

    protected virtual void PerformAnimIdle()
    {
        animator.SetTrigger("Idle");
    }

    public virtual void SetTargetAndMove(Transform destination, Transform player)
    {

    }

    public float GetCurrentHP()
    {
        return hp;
    }

    /// <summary>
    /// Arrival requires a computed path, a remaining distance within the stopping distance, and
    /// either no path left or zero velocity. The Unity null check covers calls from delayed
    /// callbacks made after the zombie is destroyed.
    /// </summary>
    protected bool IsReachedDestination(NavMeshAgent agent)
    {
        if (this == null) return false;
        if (!isSetDestination) return false;
        if (!agent.isActiveAndEnabled) return false;
        if (!agent.pathPending)
        {
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void SetInitHP(float hp)
    {
        initHP = hp;
        this.hp = hp;
    }

    public void SetDmg(float dmg)
    {
        this.dmg = dmg;
    }

    public float GetDmg()
    {
        return dmg;
    }

    /// <summary>
    /// Compares only base layer 0's current state, by short name hash.
    /// </summary>
    public bool IsAnimating(int animID)
    {
        if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == animID)
        {
            return true;
        }
        return false;
    }

    internal virtual void LostHP(float damage)
    {
        hp = hp - damage;

        if (hp < 0)
        {
            hp = 0;
        }
    }

    protected virtual bool IsWeakSpot(GameObject spot)
    {
        return listWeakSpot.Contains(spot);
    }

    public virtual void GetHit(Constants.HitLimp hitLimp)
    {

    }

    public virtual void HideLimp(Constants.HitLimp hitLimp)
    {

    }

    /// <summary>
    /// The default returns null, so no head is launched unless a subclass overrides it.
    /// </summary>
    public virtual GameObject CloneHeadForChopOff()
    {
        return null;
    }

    /// <summary>
    /// Matches substrings of the lowercased collider name in this order: leg, then arm/hand/force,
    /// then head, with body as the default. The word left picks the left side, and anything else
    /// the right. For example, Left_UpperArm gives LeftHand.
    /// </summary>
    public virtual Constants.HitLimp GetHitLimp(Collider collider)
    {
        var colName = collider.gameObject.name.ToLower();
        if (colName.Contains("leg"))
        {
            if(colName.Contains("left"))
            {
                return Constants.HitLimp.LeftLeg;
            }
            return Constants.HitLimp.RightLeg;
        }
        else if(colName.Contains("arm") || colName.Contains("hand") || colName.Contains("force"))
        {
            if (colName.Contains("left"))
            {
                return Constants.HitLimp.LeftHand;
            }
            return Constants.HitLimp.RightHand;
        }
        else if(colName.Contains("head"))
        {
            return Constants.HitLimp.Head;
        }
        else
        {
            return Constants.HitLimp.Body;
        }
    }

    /// <summary>
    /// Copies the points so later changes to the caller's list have no effect, and restarts from
    /// the first point. The list must hold at least one point.
    /// </summary>
    public void SetMoveInstruction(List<Vector3> listPoints, Vector3 facingPoint, string zombieTargetName)
    {
        reachedAtkTarget = false;
        this.facingPoint = facingPoint;
        this.zombieTargetName = zombieTargetName;
        moveByIns = true;
        listMoveIns = new List<Vector3>(listPoints);
        currentDestinationIdx = 0;
        SetAgentDestination(listMoveIns[currentDestinationIdx]);
        PerformMoveAnim();
    }

    protected virtual void PerformMoveAnim()
    {
        animator.SetTrigger("Move");
    }

    /// <summary>
    /// At each arrival the zombie steps to the next waypoint. At the last one, a main-gate target
    /// asks whether the wall has collapsed: if not, it attacks once; if so, it is rerouted. Any
    /// other target reports arrival and destroys the zombie.
    /// </summary>
    protected virtual void Update()
    {
        if (IsDead()) return;
        if(moveByIns && !reachedAtkTarget)
        {
            if(IsReachedDestination(agent))
            {
                if(currentDestinationIdx < listMoveIns.Count - 1)
                {
                    currentDestinationIdx++;
                    // Later waypoints are assigned straight to the agent, without
                    // SetAgentDestination's delay.
                    agent.destination = listMoveIns[currentDestinationIdx];
                    Debug.Log("reached des : " + currentDestinationIdx);
                }
                else
                {
                    if (zombieTargetName == Constants.ZombieTargetName_MainGate)
                    {
                        // check if gate collapsed -->> move somewhere else
                        var isGateCollapsedData = EventManager.Request<PassingData.Res_IsWallCollapsed>(Constants.ZCEvent.Request_IsWallCollapsed.ToString(), null);
                        if (!isGateCollapsedData.collapsed)
                        {
                            PerformAtkAnim();
                            reachedAtkTarget = true;
                            EventManager.fire(Constants.ZCEvent.ZombieReachedDestination.ToString(), zombieTargetName);
                        }
                        else
                        {
                            OnWallCollapsed(isGateCollapsedData);
                        }
                    }
                    else
                    {
                        EventManager.fire(Constants.ZCEvent.ZombieReachedDestination.ToString(), zombieTargetName);
                        Destroy(gameObject);
                    } 
                }
            } 
        }
    }

    protected bool IsProcessUpdate()
    {
        return false;
    }

    protected virtual void PerformAtkAnim()
    {

    }

    protected virtual void PerformGetHitAnim(Constants.HitLimp hitLimp, Action finishedCallBack)
    {

    }

    /// <summary>
    /// Turret hits always count as a left-hand hit. When the get-hit animation finishes, the
    /// callback restarts the move animation if the zombie has not arrived, then clears the guard
    /// flag.
    /// </summary>
    public void GetHitByTurrel(float dmg)
    {
        if (IsDead()) return;
        var hitLimp = Constants.HitLimp.LeftHand;
        var zombieType = GetZombieType();
        LostHP(dmg);
        TesterComp.Ins.AfterZombieGetHit(this);
        if (IsDead())
        {
            PerformDeadAnim(null);
        }
        else
        {
            if (!isGetingHit)
            {
                PerformGetHitAnim(hitLimp, () => {
                    if (!IsReachedDestination(agent))
                    {
                        PerformMoveAnim();
                    }
                    isGetingHit = false;
                });
                isGetingHit = true;
            }
        }
    }

    protected abstract void PerformDeadAnim(HitInfo hitInfo);

    /// <summary>
    /// The destination is applied after 0.1 s, and isSetDestination rises only then.
    /// </summary>
    protected void SetAgentDestination(Vector3 des)
    {
        isSetDestination = false;
        Invoker.invoke(() => {
            agent.destination = des;
            isSetDestination = true;
        }, 0.1f);
    }
}

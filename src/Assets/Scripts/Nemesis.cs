/*
 * A boss that drops in from above, lands once its height reaches 4 or below, chases the player and
 * smashes at random intervals. Damage never kills it. Instead it flees to a marked flee point and
 * destroys itself once any one of three counters reaches its threshold: damage its smashes have
 * dealt to the player, grenade explosions taken, or Tesla shots taken. Update runs the landing,
 * reached-player and reached-flee-point checks every frame. The flags landing, reachedPlayer,
 * reachedFleePoint and isFleeing ensure that each stage fires once and that chasing and smashing
 * stop once fleeing begins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Nemesis : BaseZombie
{
    private bool landing;
    private bool reachedPlayer;
    private bool reachedFleePoint;
    private bool isFleeing;
    private PlayerGetHitInfo hitPlayerInfo = new PlayerGetHitInfo();
    /// <summary>
    /// Counts ApplyExplosion calls, which are compared with grenadeToKill.
    /// </summary>
    private int greandeEffected;
    private int grenadeTaken;

    /// <summary>
    /// Sums hitPlayerInfo.dmg for every smash that lands on the player.
    /// </summary>
    private float currentHPTakenFromPlayer;
    private int teslaShotTaken;

    /// <summary>
    /// These defaults are replaced by the values passed to Init.
    /// </summary>
    private int grenadeToKill = 1;

    private float minSmashInterval = 2f;
    private float maxnSmashInterval = 4f;

    private float reachePlayerStoppingDst = 3f;

    private float hpTakenRequireFromPlayer = 100f;
    private int teslaShotRequire = 4;

    private void Start()
    {
        BaseStart();
        ActiveBlobShadow(false);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunHit.ToString(), OnGetHit);
        hitPlayerInfo.dmg = 40f;
        hitPlayerInfo.zombie = Constants.ZCZombie.Nemesis;
    }

    public void EnableAllCollider(bool enable)
    {
        GameObject boss = Utils.FindDeepChild(transform, "Boss").gameObject;
        Collider[] cldList = boss.GetComponentsInChildren<Collider>();
        foreach(Collider cd in cldList)
        {
            cd.enabled = enable;
        }
    }

    /// <summary>
    /// HP is set to 1 because the flee thresholds, not damage, decide when the boss goes down.
    /// </summary>
    public void Init(float hpTakenRequire, int grenadeToKill, int teslaShotRequire)
    {
        hp = 1f;
        hpTakenRequireFromPlayer = hpTakenRequire;
        this.grenadeToKill = grenadeToKill;
        this.teslaShotRequire = teslaShotRequire;
    }

    private void ActiveBlobShadow(bool active)
    {
        Utils.FindDeepChild(transform, "BlobShadow").gameObject.SetActive(active);
    }

    private void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.GunHit.ToString(), OnGetHit);
    }

    /// <summary>
    /// Blood is drawn for any gun that tags this boss, but only Tesla hits can start a flee. The
    /// Tesla shot count itself is raised through HitByTesla.
    /// </summary>
    private void OnGetHit(object hitInfo)
    {
        HitInfo hitInfoReal = (hitInfo as HitInfo);
        if (hitInfoReal.tagData != null && hitInfoReal.tagData.ContainsKey(HitInfo.hitZombie) && hitInfoReal.tagData[HitInfo.hitZombie] as BaseZombie == this)
        {
            Controller.Ins.DrawZombieHitBlood(hitInfoReal.rayCastInfo.point);
        }
        if (hitInfoReal.hitGun != Constants.ZCWeapon.Tesla)
        {
            return;
        }

        if(isFleeing)
        {
            return;
        }

        if(hitInfoReal == null || hitInfoReal.tagData == null
            || !hitInfoReal.tagData.ContainsKey(HitInfo.hitZombie))
        {
            return;
        }

        object data = hitInfoReal.tagData[HitInfo.hitZombie];
        BaseZombie hitZombie = (data as BaseZombie);
        if(hitZombie == null || hitZombie != this)
        {
            return;
        }

        if(CanFlee())
        {
            hp = 0f;
        }

        // Starts the flee sequence: the agent is stopped, the hit animation plays, and the boss
        // runs off after 1 second.
        if (hp <= 0f)
        {
            agent.enabled = false;
            ChangeAnimToGetHit();
            Invoke("Flee", 1f);
            isFleeing = true;
        }
    }

    /// <summary>
    /// Every explosion counts and stuns the boss for 1 second before it flees or re-engages. With
    /// grenadeToKill at 1, the first explosion triggers the flee.
    /// </summary>
    public override void ApplyExplosion(Vector3 explosionPoint, float maxForce)
    {
        greandeEffected++;

        base.agent.enabled = false;
        ChangeAnimToGetHit();
        if (CanFlee())
        {
            isFleeing = true;
            Invoke("Flee", 1f);
        }
        else
        {
            Invoke("ReEngage", 1f);
        }
    }

    /// <summary>
    /// The player's position is sampled once here to become the new chase target.
    /// </summary>
    private void ReEngage()
    {
        base.agent.enabled = true;
        agent.stoppingDistance = reachePlayerStoppingDst;
        agent.destination = FindPlayerPosition();
        ChangeAnimToRun();
    }

    /// <summary>
    /// Gathers MarkPoint-tagged objects whose names contain the flee marker and runs to the first
    /// one found.
    /// </summary>
    private void Flee()
    {
        GameObject[] markPoints = GameObject.FindGameObjectsWithTag(Constants.Tag_MarkPoint);
        List<GameObject> fleePoints = new List<GameObject>();
        foreach (GameObject markPoint in markPoints)
        {
            if(markPoint.name.Contains(Constants.Tag_MarkPoint_NemesisFlee))
            {
               fleePoints.Add(markPoint);
            }
        }

        base.agent.enabled = true;
        agent.destination = fleePoints[0].transform.position;
        agent.stoppingDistance = 2f;
        ChangeAnimToRun();
    }

    /// <summary>
    /// Turning on gravity lets the boss fall; CheckForLanding detects when it arrives.
    /// </summary>
    internal void StartToDrop()
    {
        GetComponent<Rigidbody>().useGravity = true;
    }

    private void ChangeAnimToGetHit()
    {
        animator.SetTrigger("GetHit");
    }

    void Update()
    {
        CheckForLanding();
        ProcessReachedPlayer();
        ProcessReachedFleePoint();
    }

    private void ProcessReachedFleePoint()
    {
        if (!isFleeing)
        {
            return;
        }

        if (agent == null)
        {
            return;
        }

        // Guards against firing the flee event and calling Destroy more than once.
        if (reachedFleePoint)
        {
            return;
        }

        if (GameUtils.Ins.IsReachedDestination(agent, 2f))
        {
            reachedFleePoint = true;
            EventManager.fire(Constants.ZCEvent.NemesisReachedFleePoint.ToString());
            Destroy(gameObject);
        }
        return;
    }

    private void ProcessReachedPlayer()
    {
        if (isFleeing)
        {
            return;
        }

        if (agent == null)
        {
            return;
        }

        if (reachedPlayer)
        {
            return;
        }

        // On first arrival the boss goes idle and starts the self-repeating smash loop.
        if (GameUtils.Ins.IsReachedDestination(agent, reachePlayerStoppingDst))
        {
            reachedPlayer = true;
            ChangeAnimToIdle();
            float interval = Random.Range(minSmashInterval, maxnSmashInterval);
            Invoke("RandomSmash", interval);
        }
    }

    /// <summary>
    /// The next smash is scheduled before this one plays, so the loop continues until the boss is
    /// destroyed, flees, or the player dies.
    /// </summary>
    private void RandomSmash()
    {
        if (this == null)
        {
            return;
        }
        if (isFleeing)
        {
            return;
        }
        if (Controller.Ins.GetPlayer().IsDead())
        {
            return;
        }

        float interval = Random.Range(minSmashInterval, maxnSmashInterval);
        Invoke("RandomSmash", interval);

        animator.SetTrigger("Smash");
        // Damage lands 0.66 seconds after the Smash trigger and is skipped if a flee started in
        // between.
        Invoker.invoke(() =>
        {
            if (isFleeing)
            {
                return;
            }

            // Trigger on hit
            EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), hitPlayerInfo);
            // With the default 40 damage and a 100 threshold, totals go 40, 80, 120, so after the
            // third smash CanFlee becomes true.
            currentHPTakenFromPlayer += hitPlayerInfo.dmg;
            return;
        }, 0.66f);
    }

    private void ChangeAnimToIdle()
    {
        animator.SetTrigger("Idle");
    }

    private void CheckForLanding()
    {
        if (!landing)
        {
            // Landing is taken to happen when the boss drops to a height of 4 or less, and it is
            // processed once.
            if (transform.position.y <= 4f)
            {
                landing = true;
                ProcessOnLanded();
            }
        }
    }

    /// <summary>
    /// Turns colliders on, sets up the chase, and switches to running after a 1 second landing
    /// pause.
    /// </summary>
    private void ProcessOnLanded()
    {
        EnableAllCollider(true);
        ChangeAnimToLanding();
        ActiveBlobShadow(true);
        PlayDustFx();
        PrepareForAtk();
        Invoke("StartAtk", 1f);
        EventManager.fire(Constants.ZCEvent.NemesisLanded.ToString());
    }

    private void StartAtk()
    {
        ChangeAnimToRun();
    }

    private void ChangeAnimToRun()
    {
        animator.SetTrigger("Run");
    }

    private void PrepareForAtk()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.enabled = true;
        agent.stoppingDistance = reachePlayerStoppingDst;
        agent.destination = FindPlayerPosition();
        // The box collider is turned off and the rigidbody made kinematic so the fall physics no
        // longer acts once the agent takes over.
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<Rigidbody>().isKinematic = true;
    }

    private Vector3 FindPlayerPosition()
    {
        GameObject player = GameObject.FindGameObjectWithTag(Constants.Tag_Player);
        return player.transform.position;
    }

    private void PlayDustFx()
    {
        GameObject effect = Instantiate(ResourceLoader.Ins.Load<Object>("Fx/GrenadeExplo")) as GameObject;
        Vector3 dustPos = transform.position;
        // Places the landing effect on the ground plane at y = 0 under the boss.
        dustPos.y = 0f;
        effect.transform.position = dustPos;
    }

    private void ChangeAnimToLanding()
    {
        animator.SetTrigger("Landing");
    }

    void OnAnimatorMove()
    {
        if (agent == null)
        {
            return;
        }
        
        // The agent's speed follows root motion. For example, moving 0.05 units in a 0.02 second
        // frame gives a speed of 2.5.
        agent.speed = (animator.deltaPosition / Time.deltaTime).magnitude;
    }

    public override Constants.ZCZombie GetZombieType()
    {
        return Constants.ZCZombie.Nemesis;
    }

    /// <summary>
    /// Death is played out as a flee instead of a death animation.
    /// </summary>
    protected override void PerformDeadAnim(HitInfo hitInfo)
    {
        ChangeAnimToGetHit();
        Invoke("Flee", 1f);
        isFleeing = true;
    }

    /// <summary>
    /// The damage amount is ignored; HP only drops to 0 once a flee threshold is met.
    /// </summary>
    internal override void LostHP(float damage)
    {
        if(CanFlee())
        {
            hp = 0f;
        }
    }

    private bool CanFlee()
    {
        // Any single threshold is enough to make the boss flee.
        return (currentHPTakenFromPlayer >= hpTakenRequireFromPlayer)
            || (greandeEffected >= grenadeToKill)
            || (teslaShotTaken >= teslaShotRequire);
    }

    public void HitByTesla()
    {
        teslaShotTaken++;
    }
}

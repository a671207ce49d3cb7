/*
 * Walks a Boomer to a target point with root-motion speed, stopping 3 units short. It then faces
 * the player, idles for 1–2 seconds and triggers its attack animation, whose end event
 * OnAnimExploseEnd deals 30 damage and explodes it. Its own GunHit listener counts damage only on
 * colliders named vulnerableSpot. Exploding hides the upper body, ragdolls the rest and spawns an
 * effect for 2 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Boomer : BaseZombie
{
    /// <summary>
    /// Hidden when the Boomer explodes; the effect spawns relative to it.
    /// </summary>
    public Transform upper;
    public Transform lower;

    /// <summary>
    /// Latches on arrival so OnReachedDestination runs once.
    /// </summary>
    private bool reachedDestination;
    private List<Collider> colids;
    private Transform targetDestination;
    private Transform targetPlayer;
    private float minWaitTimeBeforeExplose = 1f;
    private float maxWaitTimeBeforeExplose = 2f;
    private float aoe = 5f;
    private float stopingDst = 3f;

    /// <summary>
    /// Runs before Start and caches the colliders used to filter gun hits. The agent stops 3 units
    /// short of its target.
    /// </summary>
    private void Awake()
    {
        rids = GetComponentsInChildren<Rigidbody>();
        colids = new List<Collider>(GetComponentsInChildren<Collider>());
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        agent.stoppingDistance = stopingDst;
    }

    void Start ()
    {
        BaseStart();
        // Starts in animated mode: kinematic bodies, with the animator and agent enabled.
        EnableRagDoll(rids, false);
        registerAllEvents();
	}

    public override void SetTargetAndMove(Transform destination, Transform player)
    {
        targetDestination = destination;
        targetPlayer = player;
        SetAgentDestination(targetDestination.position);
        animator.SetTrigger("Move");
    }

    private void registerAllEvents()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunHit.ToString(), (object data) => {
            if (IsDead()) return;
            var hitInfo = data as HitInfo;
            RaycastHit hit = hitInfo.rayCastInfo;
            // Ignores hits on colliders that do not belong to this Boomer.
            if (!colids.Contains(hit.collider)) return;
            if (!Controller.Ins.CanPerformSlowMo(this, hitInfo))
            {
                Controller.Ins.DrawZombieHitBlood(hit.point);
            }
            // Only vulnerable-spot hits lose health, scaled by the configured head multiplier;
            // other hits only draw blood.
            if (hit.collider.name.Contains("vulnerableSpot"))
            {
                float dmgMultiplier = Configurator.Ins.GetDmgMultBaseOnLimp(Constants.HitLimp.Head, this);
                float damage = dmgMultiplier * hitInfo.damage;
                SubstractHP(damage);
            }
            if (IsDead())
            {
                if (Controller.Ins.CanPerformSlowMo(this, hitInfo))
                {
                    Controller.Ins.PerformSlowMo(this, hitInfo, () => {                        
                        Controller.Ins.DrawZombieHitBlood(hit.point);
                        BoomerDead();
                    });
                }
                else
                {
                    BoomerDead();
                    // Without slow motion, a player within 5 units also takes 10 damage.
                    if (Vector3.Distance(targetPlayer.position, transform.position) <= aoe)
                    {
                        EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), CreatePlayerGetHitInfo(10), false);
                    }    
                }
            }
        });
    }

    /// <summary>
    /// OnDead schedules destruction and fires ZombieDie; the explosion effect appears 1.167 units
    /// above the upper body.
    /// </summary>
    private void BoomerDead()
    {
        OnDead();
        upper.gameObject.SetActive(false);
        EnableRagDoll(rids, true);
        var particle = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("Fx/fx_boomer_explosion", true)) as GameObject;
        var postion = upper.transform.position;
        postion.y += 1.167f;
        particle.transform.position = postion;
        Invoker.invoke(() =>
        {
            Destroy(particle);
        }, 2f);
    }

    /// <summary>
    /// The sound plays even if the Boomer is already dead, but the damage and explosion happen only
    /// once.
    /// </summary>
    public void OnAnimExploseEnd()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.Boomer_Die.ToString());
        if (IsDead()) return;
        SubstractHP(GetCurrentHP());
        EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), CreatePlayerGetHitInfo(30), false);
        BoomerDead();
    }

    private PlayerGetHitInfo CreatePlayerGetHitInfo(float dmg)
    {
        return new PlayerGetHitInfo()
        {
            zombie = Constants.ZCZombie.Boomer,
            dmg = dmg,
        };
    }

    /// <summary>
    /// Polls each frame until the first arrival.
    /// </summary>
    void Update ()
    {
        if (!reachedDestination)
        {
            reachedDestination = IsReachedDestination(agent);
            if (reachedDestination)
            {
                OnReachedDestination();
            }
        }
	}

    private void OnReachedDestination()
    {
        transform.LookAt(targetPlayer);
        animator.SetTrigger("Idle");
        Invoker.invoke(() => {
            animator.SetTrigger("Attack");
        }, Random.Range(minWaitTimeBeforeExplose, maxWaitTimeBeforeExplose));
    }

    /// <summary>
    /// Matches agent speed to root motion; a 0.05 movement over 0.02 s gives 2.5.
    /// </summary>
    void OnAnimatorMove()
    {
        agent.speed = (animator.deltaPosition / Time.deltaTime).magnitude;
    }

    public override Constants.ZCZombie GetZombieType()
    {
        return Constants.ZCZombie.Boomer;
    }

    /// <summary>
    /// Same visuals as BoomerDead, but without destroying the body or firing ZombieDie; the base
    /// class calls this after a turret kill.
    /// </summary>
    protected override void PerformDeadAnim(HitInfo hitInfo)
    {
        upper.gameObject.SetActive(false);
        EnableRagDoll(rids, true);
        var particle = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("Fx/fx_boomer_explosion", true)) as GameObject;
        var postion = upper.transform.position;
        postion.y += 1.167f;
        particle.transform.position = postion;
        Invoker.invoke(() =>
        {
            Destroy(particle);
        }, 2f);
    }

    protected override void PlayDeadSound()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.Boomer_Die.ToString());
    }
}

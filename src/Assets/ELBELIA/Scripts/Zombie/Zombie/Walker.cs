using UnityEngine;

// The common zombie: walks to its destination before the player and attacks there; each blow of the looping Attack clip (its OnHit event) hurts the player.
public class Walker : BaseZombie
{
    bool reachedDestination;

    void Awake()
    {
        BaseStart();
        EnableRagDoll(rids, false);
    }

    public override Constants.ZCZombie GetZombieType()
    {
        return Constants.ZCZombie.Walker;
    }

    public override void SetTargetAndMove(Transform destination, Transform player)
    {
        SetAgentDestination(destination.position);
        PerformMoveAnim();
    }

    protected override void Update()
    {
        base.Update();
        if (reachedDestination || zombieTargetName != string.Empty || IsDead() || !IsReachedDestination(agent)) return;
        reachedDestination = true;
        PerformAtkAnim();
    }

    protected override void PerformAtkAnim()
    {
        animator.SetTrigger("Attack");
    }

    public void OnHit()
    {
        if (IsDead()) return;
        PlayerGetHitInfo info = new PlayerGetHitInfo();
        info.zombie = GetZombieType();
        info.dmg = dmg;
        info.targetName = zombieTargetName;
        EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), info);
    }

    protected override void PerformDeadAnim(HitInfo hitInfo)
    {
        DeadByForce(hitInfo);
    }
}

/*
 * Abstract base for zombies. A frame after Start it finds Enviroment and the main target and
 * starts moving. It routes trigger contacts with walls or the player to HandleInterfereTarget, and
 * hits to ProcessAffectedBy. Once a subclass calls the callback it was given, the base returns to
 * the main target, has Enviroment destroy a dead zombie, or resumes through
 * ContinuesAfterAffected.
 */
using UnityEngine;

public abstract class Zombies : MonoBehaviour
{
    #region init
    protected Enviroment env;
    protected Transform mainTarget;
    protected Animator animator;
    protected Constants.ZCZombie zombieID;
    #endregion    

    protected abstract void HandleInterfereTarget(PassingData.ZombieCommunicate intefereData, System.Action<object> doneHandleCallBack);
    protected abstract void ProcessAffectedBy(PassingData.ZombieCommunicate affectedData, System.Action<object> doneProcess);
    protected abstract void ContinuesAfterAffected(PassingData.ZombieCommunicate affectedData);
    protected abstract void MoveToTarget(Transform target);
    public abstract Constants.ZCZombie GetZombieID();

    #region handle trigger

    protected bool checkForReachedDestination;
    protected Transform currentTarget;
    protected Vector3 currentDestination;

    void OnTriggerEnter(Collider other)
    {
        PassingData.ZombieCommunicate interfereData = env.GetInterfereInfo(other.gameObject);
        if (interfereData == null) return;

        if (Base_NeedToHandle(interfereData))
        {
            HandleInterfereTarget(interfereData, delegate (object backData)
            {
                // If the handled object was the main target itself, nothing more happens.
                // Otherwise the zombie heads back to the main target, as after a destroyed wall.
                if (interfereData.in_objTrans == mainTarget) return;
                MoveToTarget(mainTarget);
            });
        }
    }

    protected virtual bool Base_NeedToHandle(PassingData.ZombieCommunicate interfereData)
    {
        if (interfereData.in_objID == Constants.ZombieTargetID.Wall ||
            interfereData.in_objID == Constants.ZombieTargetID.Player)
        {
            return true;
        }
        return false;
    }

    #endregion
	
    public virtual void AffectedBy(PassingData.ZombieCommunicate affectedData)
    {
        // Only data aimed at this zombie's own transform is processed.
        if (affectedData.in_objTrans == transform)
        {
            ProcessAffectedBy(affectedData, delegate (object data) {
                PassingData.ZombieCommunicate pass = data as PassingData.ZombieCommunicate;
                if (pass.zombieProperties.hp <= 0)
                {
                    env.OnZombieFinishedDead(this);
                }
                else
                {
                    ContinuesAfterAffected(affectedData);
                }
            });
        }
    }
    
    #region Key handling code

    protected virtual void Start()
    {
        animator = GetComponentInChildren<Animator>();
        // env and mainTarget are read one frame later and stay null until then; mainTarget is the
        // player transform that Enviroment.Start looks up.
        Invoker.invokeLaterFrame(new System.Action(() => {
            env = Enviroment.Ins;
            mainTarget = env.GetMainTargetTransform();
            if (mainTarget != null)
            {
                MoveToTarget(mainTarget);
            }
        }));
    }
    #endregion
}

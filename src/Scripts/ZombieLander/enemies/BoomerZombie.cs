/*
 * Boomer variant that does not repeat attacks: it stops and triggers one Attack animation. Its
 * OnAnimExploseEnd animation event then sends an AOE message naming itself to
 * Enviroment.ZombieAffectObject. A refused target goes straight back through the callback, as in
 * ZombieLander.
 */
using UnityEngine;

public class BoomerZombie : ZombieLander {

    protected override void HandleInterfereTarget(PassingData.ZombieCommunicate inboundData, System.Action<object> doneHandleCallBack)
    {
        currentIntension = Intension.HandleInterfereObj;
        objInterfere = inboundData;
        doneHandleInterfereCB = doneHandleCallBack;

        PassingData.ZombieCommunicate asking = new PassingData.ZombieCommunicate();
        asking.out_objID = inboundData.in_objID;
        asking.out_objTrans = inboundData.in_objTrans;

        PassingData.ZombieCommunicate response = env.CanZombieAtkInterfereObject(asking);
        if (response.canAtkObj)
        {
            footMotor.Stop();
            Explode();
        }
        else
        {
            doneHandleCallBack(null);
        }
    }

    void Explode()
    {
        animator.SetTrigger("Attack");
    }

    // animation event
    void OnAnimExploseEnd()
    {
        PassingData.ZombieCommunicate aoe = new PassingData.ZombieCommunicate();
        aoe.out_zombie = this;
        aoe.out_objID = Constants.ZombieTargetID.AOE;
        env.ZombieAffectObject(aoe);
    }
}

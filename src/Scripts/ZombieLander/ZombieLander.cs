/*
 * Concrete zombie built on Zombies. Start adds its own FootMotor, NavMeshRootMotion and
 * Ragdollable, and picks a move animation and head prefab by zombie type. The zombie walks toward
 * a target and attacks interfering objects on a repeating timer until Enviroment refuses. It
 * reacts to hits with animations, hidden limbs, a ragdoll or a severed head, then calls back after
 * a delay. currentIntension, moveToTarget, objInterfere and doneHandleInterfereCB record the
 * current action so ContinuesAfterAffected can resume it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieLander : Zombies
{
    protected enum Intension
    {
        Stationary, // Debug use
        HandleInterfereObj, // Attack obj
        Moving // Run In Sight
    }

    #region Init		
	public override Constants.ZCZombie GetZombieID()
    {
        return zombieID_;
    }

    public Constants.ZCZombie zombieID_;
    #endregion

    #region limps
    public Transform head;
    public Transform leftHand;
    public Transform rightHand;
    public Transform leftLeg;
    public Transform rightLeg;
    #endregion

    #region ScriptRef
    protected FootMotor footMotor;
    protected NavMeshRootMotion rootMotion;
    #endregion

    #region anim
    /// <summary>
    /// These codes name the body part found by GetHitAnimInt; they are also sent to the animator as
    /// the GetHitType integer.
    /// </summary>
    const int hitHead = 0, hitBody = 1, hitLeftHand = 2, hitRightHand = 3, hitLeftLeg = 4, hitRightLeg = 5;
    #endregion

    protected PassingData.ZombieCommunicate objInterfere;
    protected System.Action<object> doneHandleInterfereCB;
    protected Ragdollable ragDoll;

    #region start
    protected override void Start()
    {
        base.Start();

        footMotor = gameObject.AddComponent<FootMotor>();
        rootMotion = gameObject.AddComponent<NavMeshRootMotion>();
        ragDoll = gameObject.AddComponent<Ragdollable>();

        neck = Utils.FindDeepChild(transform, "Neck");

        // Skinners run and every other type walks. Walker shares the Skinner head path, and types
        // other than these three leave headPath unset.
        if (zombieID_ == Constants.ZCZombie.Skinner)
        {
            standMoveType = run;
            headPath = "Misc/SkinnerHead";
        }
        else
        {
            standMoveType = walk;
            if (zombieID_ == Constants.ZCZombie.Walker)
            {
                headPath = "Misc/SkinnerHead";
            }
            else if (zombieID_ == Constants.ZCZombie.Swat)
            {
                headPath = "Misc/SwatHead";
            }
        }
    }
    #endregion

    #region actions
    protected Intension currentIntension;

    protected bool alreadyHideLimp = false;
    protected void HideLimp(int hitAnimInt)
    {
        // Hides a limb at most once per zombie, and body hits never hide anything. Example: a
        // first left-leg hit hides that leg, and a later right-leg hit hides nothing.
        if (alreadyHideLimp || hitAnimInt == hitBody) return;
        alreadyHideLimp = true;

        if (hitAnimInt == hitHead)
        {
            head.gameObject.SetActive(false);
        }
        else if (hitAnimInt == hitLeftHand)
        {
            leftHand.gameObject.SetActive(false);
        }
        else if (hitAnimInt == hitRightHand)
        {
            rightHand.gameObject.SetActive(false);
        }
        else if (hitAnimInt == hitLeftLeg)
        {
            leftLeg.gameObject.SetActive(false);
        }
        else if (hitAnimInt == hitRightLeg)
        {
            rightLeg.gameObject.SetActive(false);
        }
    }

    int standMoveType;
    protected Transform moveToTarget;

    const int walk = 0, run = 1, crawl = 2;
    protected override void MoveToTarget(Transform target)
    {
        currentIntension = Intension.Moving;
        moveToTarget = target;

        // With waypoints, the zombie follows them in order and stops at the last one; otherwise it
        // heads for the target's position at this moment.
        List<Vector3> interPoints = env.AskForInterPoints(target, transform.position);
        if (interPoints == null)
        {
            footMotor.MoveTo(target.position);
        }
        else
        {
            footMotor.FollowPoints(interPoints);
        }
        
        animator.SetTrigger("Move");
        animator.SetInteger("MoveType", standMoveType);
    }
    const int stand_atk = 0, craw_atk = 1;
    protected override void HandleInterfereTarget(PassingData.ZombieCommunicate inboundData, System.Action<object> doneHandleCallBack)
    {
        currentIntension = Intension.HandleInterfereObj;
        // The data and callback are kept so that ContinuesAfterAffected can restart this handler
        // after a hit reaction.
        objInterfere = inboundData;
        doneHandleInterfereCB = doneHandleCallBack;

        PassingData.ZombieCommunicate asking = new PassingData.ZombieCommunicate();
        // Enviroment reads the out_ fields, so the inbound in_ values are copied across.
        asking.out_objID = inboundData.in_objID;
        asking.out_objTrans = inboundData.in_objTrans;

        PassingData.ZombieCommunicate response = env.CanZombieAtkInterfereObject(asking);
        if (response.canAtkObj)
        {            
            // Stop keeps the agent's speed so a later MoveTo walks again. If the object cannot be
            // attacked, the callback hands control back to Zombies at once.
            footMotor.Stop();
            RepeatAtk(asking);
        }
        else
        {
            doneHandleCallBack(null);
        }
    }

    /// <summary>
    /// Asks Enviroment again before each swing, and reschedules itself after GetAtkSpeed's delay
    /// while the answer is yes. For a wall, OnHit destroys it, the next check finds its transform
    /// null, and the callback sends the zombie back toward its main target. The player is never
    /// refused, so attacks on it keep repeating.
    /// </summary>
    void RepeatAtk(object data)
    {
        PassingData.ZombieCommunicate response = env.CanZombieAtkInterfereObject(data as PassingData.ZombieCommunicate);
        if (response.canAtkObj)
        {
            animator.SetTrigger("Attack");
            Invoker.invoke(new System.Action<object>(RepeatAtk), env.GetAtkSpeed(GetZombieID()),
                data, false);
        }
        else if (response.failedreason == Constants.Reason.ObjectOutOfHP)
        {
            if (doneHandleInterfereCB != null)
            {
                doneHandleInterfereCB.Invoke(null);
            }
        }
    }

    // Handle anim call back
    void OnHit()
    {
        // Animation event that reports the hit on the stored interfere object to Enviroment; it
        // relies on HandleInterfereTarget having set objInterfere.
        PassingData.ZombieCommunicate response = new PassingData.ZombieCommunicate();
        response.out_zombie = this;
        response.out_objID = objInterfere.in_objID;
        response.out_objTrans = objInterfere.in_objTrans;
        env.ZombieAffectObject(response);
    }

    const int dead_front = 0, dead_back = 1;
    protected override void ProcessAffectedBy(PassingData.ZombieCommunicate affectedData, System.Action<object> doneProcess)
    {
        float waitTime = 1;
        // Cancels the pending attack so no swing fires during the hit reaction;
        // ContinuesAfterAffected restarts it afterwards.
        if (currentIntension == Intension.HandleInterfereObj)
        {
            Invoker.Remove(new System.Action<object>(RepeatAtk));
        }

        // HP comes from Enviroment, where the caller has already lowered it. dataToProcess goes on
        // to doneProcess so Zombies.AffectedBy can choose between death and resuming.
        PassingData.ZombieCommunicate dataToProcess = env.GetZombieStatus(this);
        ZombieProperties prop = dataToProcess.zombieProperties;

        int hitAnimInt = GetHitAnimInt(affectedData.in_objTrans);
        if (affectedData.affectedType == Constants.AffectZombieType.GetShot)
        {
            if (hitAnimInt == hitLeftLeg || hitAnimInt == hitRightLeg)
            {
                animator.SetBool("LostLeg", true);
            }

            // A lethal shot hides the hit limb, head included. A medium bullet plays the backward
            // death. A heavy one starts the ragdoll with a forward impulse, disables the animator
            // so physics moves the bones, and shuts off the agent. Other bullet types only hide
            // the limb.
            if (prop.hp <= 0)
            {
                HideLimp(hitAnimInt);
                if (affectedData.shotByBulletType == Constants.BulletType.Midium)
                {
                    animator.SetTrigger("Dead");
                    animator.SetInteger("DeadType", dead_back);
                }
                else if (affectedData.shotByBulletType == Constants.BulletType.Heavy)
                {
                    // Ragdoll deal damage front
                    animator.SetTrigger("Ragdoll");                    
                    ragDoll.Begin(Vector3.forward * 100, "Hip", "ZC_Pelvis");
                    animator.enabled = false;
                    footMotor.Stop(true);
                }
                waitTime = 3f;
            }
            else
            {
                animator.SetTrigger("GetHit");
                animator.SetInteger("GetHitType", hitAnimInt);
                waitTime = 1f;

                // Non-lethal head hits keep the head. At 65 HP a head shot plays GetHit with type
                // 0, while the same shot at -5 HP hides the head.
                if (hitAnimInt != hitHead)
                {
                    HideLimp(hitAnimInt);
                }
            }

            Invoker.invoke(doneProcess, waitTime, dataToProcess);
        }
        else if (affectedData.affectedType == Constants.AffectZombieType.GetSlash)
        {
            if (prop.hp <= 0)
            {
                // A lethal head slash hides the head and throws a physical clone upward. The clone
                // spins around the zombie's right axis at a random strength from 0.5 to 1, with
                // the direction flipped when slashDir is Vector3.right.
                if (hitAnimInt == hitHead)
                {
                    HideLimp(hitHead);                    

                    GameObject aHead = CloneHeadForChopOff();
                    if (aHead != null)
                    {
                        Rigidbody aHeadRid = aHead.GetComponent<Rigidbody>();
                        aHeadRid.isKinematic = false;

                        aHeadRid.AddForce(Vector3.up * 3f, ForceMode.Impulse);
                        float rdom = Random.Range(0.5f, 1f);
                        Vector3 dir = affectedData.slashDir == Vector3.right ? -transform.right : transform.right;
                        aHeadRid.AddTorque(dir * rdom, ForceMode.Impulse);

                        animator.SetTrigger("Dead");
                        animator.SetInteger("DeadType", dead_front);

                        // Detached a frame later so the clone stops following the neck while it
                        // falls.
                        Invoker.invokeLaterFrame(new System.Action(() => { aHead.transform.SetParent(null); }));
                        Invoker.invoke(new System.Action(() => { }), 5f, null, false);
                    }
                }
                else
                {                    
                    // Ragdoll deal damage front
                    animator.SetTrigger("Ragdoll");					
                    ragDoll.Begin(Vector3.forward * 100, "Hip", "ZC_Pelvis");
                    animator.enabled = false;
                    footMotor.Stop(true);
                }
                waitTime = 3f;
            }
            else
            {
                // animator																
                animator.SetTrigger("GetHit");
                animator.SetInteger("GetHitType", hitAnimInt);
                waitTime = 1f;

                if (hitAnimInt == hitLeftLeg || hitAnimInt == hitRightLeg)
                {
                    animator.SetBool("LostLeg", true);
                }

                if (hitAnimInt != hitHead)
                {
                    HideLimp(hitAnimInt);
                }
            }

            Invoker.invoke(doneProcess, waitTime, dataToProcess);
        }
    }

    string headPath;
    Transform neck;
    /// <summary>
    /// Instantiate gives the clone the prefab's own offsets. They are captured and reapplied after
    /// parenting, so they become offsets from the neck.
    /// </summary>
    GameObject CloneHeadForChopOff()
    {
        GameObject aHeadPrefab = null;

        aHeadPrefab = Resources.Load(headPath) as GameObject;
        
        GameObject aClone = Instantiate(aHeadPrefab);
        Vector3 preLocalPos = aClone.transform.localPosition;
        Vector3 preLocalRot = aClone.transform.localRotation.eulerAngles;
        aClone.transform.SetParent(neck);
        aClone.transform.localPosition = preLocalPos;
        aClone.transform.localRotation = Quaternion.Euler(preLocalRot);
        
        return aClone;
    }

    /// <summary>
    /// Walks from the hit transform up through its parents and returns the first match: a name
    /// containing "head" in any case, or an exact shoulder, upper-leg or hip name. Example: a child
    /// of LeftShoulder gives hitLeftHand. Reaching the root without a match also gives hitHead.
    /// </summary>
    int GetHitAnimInt(Transform hitTrans)
    {
        Transform checkTrans = hitTrans;
        while (true)
        {
            if (checkTrans == null) break;

            string nameOfObj = checkTrans.gameObject.name;
            nameOfObj = nameOfObj.ToLower();
            if (nameOfObj.Contains("head"))
            {
                return hitHead;
            }
            else if (checkTrans.gameObject.name == "LeftShoulder")
            {
                return hitLeftHand;
            }
            else if (checkTrans.gameObject.name == "RightShoulder")
            {
                return hitRightHand;
            }
            else if (checkTrans.gameObject.name == "LeftUpLeg")
            {
                return hitLeftLeg;
            }
            else if (checkTrans.gameObject.name == "RightUpLeg")
            {
                return hitRightLeg;
            }
            else if (checkTrans.gameObject.name == "Hip")
            {
                return hitBody;
            }

            checkTrans = checkTrans.parent;
        }

        return hitHead;
    }

    /// <summary>
    /// Resumes the action recorded before a non-lethal hit; Stationary does nothing.
    /// </summary>
    protected override void ContinuesAfterAffected(PassingData.ZombieCommunicate affectedData)
    {
        // Keep doing last action
        if (currentIntension == Intension.Moving)
        {
            MoveToTarget(moveToTarget);
        }
        else if (currentIntension == Intension.HandleInterfereObj)
        {
            HandleInterfereTarget(objInterfere, doneHandleInterfereCB);
        }
    }

    #endregion
}

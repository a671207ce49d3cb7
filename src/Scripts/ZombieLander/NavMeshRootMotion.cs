/*
 * In Unity's OnAnimatorMove callback, decides whether rotation follows the animator's root
 * rotation or the agent's desired velocity. It also decides whether the agent's velocity comes
 * from the animator's root motion. Rotation defaults to Agent, and velocity to Animator, Crl's
 * first value.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavMeshRootMotion : MonoBehaviour {

    public enum Crl
    {
        Animator,
        Agent
    }

    Animator animator;
    NavMeshAgent agent;
    bool initSuccess = false;
    Crl veloCrl;
    Crl rotationCrl = Crl.Agent;


    void Start()
    {
        animator = GetComponentInChildren<Animator>();
        agent = GetComponentInChildren<NavMeshAgent>();
        if (animator != null && agent != null)
        {
            initSuccess = true;
        }
    }

    public void SetRotationControlledBy(Crl controller)
    {
        rotationCrl = controller;
    }

    public void SetVeloControlledBy(Crl controller)
    {
        veloCrl = controller;
    }


    void OnAnimatorMove()
    {
        if (rotationCrl == Crl.Animator)
        {
            transform.rotation = animator.rootRotation;
        }
        else if (rotationCrl == Crl.Agent && agent.desiredVelocity != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(agent.desiredVelocity);
        }

        if (agent != null && veloCrl == Crl.Animator)
        {
            // Turns the frame's root displacement into a speed: 0.05 units over 0.02 seconds gives
            // 2.5 units per second.
            agent.velocity = animator.deltaPosition / Time.deltaTime;
        }
    }

}

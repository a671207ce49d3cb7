/*
 * Moves the zombie with a NavMeshAgent that it adds in Start, either to one destination or through
 * a list of points. Update moves on to the next point once the zombie is within 2 units of the
 * current one. Stop zeroes the speed but remembers it, so MoveTo or Resume can restore it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;

public class FootMotor : Motor {

    const float closeEnough = 2f;
    NavMeshAgent agent;

    List<Vector3> followPoints;
    bool isFollowingPoints;
    int curPointIdx;

    void Start()
    {
        agent = gameObject.AddComponent<NavMeshAgent>();
        agent.stoppingDistance = 0.5f;
    }

    public override void MoveTo(Vector3 pos)
    {        
        // preSpeed starts at -1, so nothing is resumed before the first Stop has recorded a real
        // speed.
        if (agent.speed == 0 && preSpeed > 0)
        {
            Resume();
        }
        agent.destination = pos;
    }

    public void FollowPoints(List<Vector3> points)
    {
        curPointIdx = 0;
        isFollowingPoints = true;
        followPoints = points;        
        // An empty list throws here, since points[0] does not exist.
        MoveTo(points[curPointIdx]);
    }

    void Update()
    {
        if (isFollowingPoints)
        {
            // Compares the squared distance with closeEnough squared, 4, which avoids a square
            // root.
            float dst = (transform.position - followPoints[curPointIdx]).sqrMagnitude;
            if (dst <= closeEnough * closeEnough)
            {
                ReachedFollowPoint();
            }
        }
    }

    void ReachedFollowPoint()
    {
        if (curPointIdx < followPoints.Count - 1)
        {
            curPointIdx++;
            MoveTo(followPoints[curPointIdx]);
        }
        else
        {           
            isFollowingPoints = false;
            Stop();
        }
    }

    float preSpeed = -1;
    public void Stop(bool completely = false)
    {
        // Only a positive speed is stored, so calling Stop twice keeps the original speed rather
        // than saving 0.
        if (agent.speed > 0)
        {
            preSpeed = agent.speed;
        }
        agent.speed = 0;
        if (completely)
        {
            agent.enabled = false;
        }
    }

    public void Resume()
    {
        agent.speed = preSpeed;
    }
}

/*
 * Flies each bat along the scene points tagged MarkPoint whose names contain the bat fly-point
 * marker, visited in name order, spiralling around the straight line between them. Each frame
 * CalculateStraightPosition advances a point along the current segment, and
 * CalculateSpriralPosition adds a rotating offset to it. After the last segment the bat fires
 * PlayerGetHit with its damage, zeroes its health, fires ZombieDie and destroys itself. A hit
 * pauses flight for half a second, and death by gun either ragdolls the body or pushes it with the
 * bullet force.
 */
using PassingData;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bat : BaseZombie
{
    /// <summary>
    /// Configured speeds that ContinuesFly restores after a hit pause.
    /// </summary>
    private float cfgFlySpeed = 2f;
    private float cfgRotationSpeed = 200f;
    private float cfgOffsetToCenter = 1f;

    private List<GameObject> listFlyPoints;
    private Transform navPoint1;
    private Transform navPoint2;
    /// <summary>
    /// Live values: StartToFly randomizes them, and a hit or death sets them to zero.
    /// </summary>
    private float flySpeed = 2f;
    private float rotationSpeed = 200f;
    private float offsetToCenter = 1f;
    /// <summary>
    /// A zero vector here, or -1 in currentSqrSegmentLen, means the value is recomputed on the next
    /// step.
    /// </summary>
    private Vector3 straightDir = Vector3.zero;
    private float currentSqrSegmentLen = -1f;
    /// <summary>
    /// Index in listFlyPoints of navPoint2, the end of the current segment.
    /// </summary>
    private int curNavPointIdx = 1;
    private Vector3 straightPos;
    private float currentRotation;

    public override Constants.ZCZombie GetZombieType()
    {
        return Constants.ZCZombie.Bat;
    }

    protected override void PerformDeadAnim(HitInfo hitInfo)
    {
        flySpeed = 0;
        rotationSpeed = 0f;
    }

	void Start ()
    {
        BaseStart();
        // Set after BaseStart, so any hit of 1 or more damage kills.
        this.initHP = this.hp = 1f;
        flySpeed = cfgFlySpeed; 
        rotationSpeed = cfgRotationSpeed;
        offsetToCenter = cfgOffsetToCenter;
        listFlyPoints = new List<GameObject>();
        var listAllMarkedPoints = new List<GameObject>(GameObject.FindGameObjectsWithTag(Constants.Tag_MarkPoint));
        foreach (var point in listAllMarkedPoints)
        {
            var name = point.name;
            if (name.Contains(Constants.Tag_MarkPoint_BatFlyPoint))
            {
                listFlyPoints.Add(point);
            }
        }
       
        // Sorting by name fixes the route order, so a point ending in 01 comes before one ending
        // in 02. At least two points are needed.
        listFlyPoints.Sort(new Comparison<GameObject>((GameObject go1, GameObject go2) => {
            return go1.name.CompareTo(go2.name);
        }));
        StartToFly(0.5f);
    }

    /// <summary>
    /// The nav points stay null until the delay ends, so Update does nothing before then. Speed,
    /// spin and radius are randomized for each bat.
    /// </summary>
    public void StartToFly(float delay)
    {
        Invoker.invoke(() =>
        {
            navPoint1 = listFlyPoints[0].transform;
            navPoint2 = listFlyPoints[1].transform;
            transform.LookAt(transform.position + (navPoint2.position - navPoint1.position));
            straightPos = navPoint1.transform.position;
            flySpeed = UnityEngine.Random.Range(1.8f, 2.2f);
            rotationSpeed = UnityEngine.Random.Range(150, 250f);
            offsetToCenter = UnityEngine.Random.Range(.5f, 1.5f);
        }, delay);
    }

    protected override void Update()
    {
        if (IsDead()) return;
        var endOfPath = false;
        var straightPos = CalculateStraightPosition(out endOfPath);
        if (endOfPath)
        {
            SubstractHP(hp);
            EventManager.fire(Constants.ZCEvent.ZombieDie.ToString());
            Destroy(gameObject);
        }
        // Skips the frame before flight starts and on the frame a segment changes, because
        // straightDir was just reset.
        if (straightPos == Vector3.zero || straightDir == Vector3.zero) return;

        transform.position = CalculateSpriralPosition(straightDir) + straightPos;
    }

    /// <summary>
    /// Adds degrees every frame; at 200 degrees per second, 0.5 s adds 100. The start point's up
    /// vector, scaled by the radius, is rotated about the flight direction.
    /// </summary>
    Vector3 CalculateSpriralPosition(Vector3 dir)
    {
        currentRotation += rotationSpeed * Time.deltaTime;
        var rotateAround = navPoint1.up;
        rotateAround *= offsetToCenter;
        rotateAround = Quaternion.AngleAxis(currentRotation, straightDir) * rotateAround;
        return rotateAround;
    }

    protected override void PlayDeadSound()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.BatDie.ToString());
    }

    /// <summary>
    /// Cancels any pending resume before scheduling a new one, so repeated hits extend the pause.
    /// Flight resumes at the configured speeds, not the randomized ones.
    /// </summary>
    public override void GetHit(Constants.HitLimp hitLimp)
    {
        Invoker.Remove(new Action<object>(ContinuesFly));
        Invoker.invoke(new Action<object>(ContinuesFly), .5f, new float[] { cfgFlySpeed, cfgRotationSpeed });
        flySpeed = 0f;
        rotationSpeed = 0f;
    }

    private void ContinuesFly(object data)
    {
        if (IsDead()) return;
        float[] speeds = (float[])data;
        flySpeed = speeds[0];
        rotationSpeed = speeds[1];
    }

    /// <summary>
    /// A segment ends when the squared distance from navPoint1 reaches the squared segment length;
    /// points 4 units apart give 16. On the last segment the player is hit and endOfPath is set.
    /// </summary>
    Vector3 CalculateStraightPosition(out bool endOfPath)
    {
        endOfPath = false;
        if (navPoint1 == null || navPoint2 == null) return Vector3.zero;

        if (straightDir == Vector3.zero)
        {
            straightDir = (navPoint2.position - navPoint1.position).normalized;
        }

        if (currentSqrSegmentLen == -1f)
        {
            currentSqrSegmentLen = (navPoint2.position - navPoint1.position).sqrMagnitude;
        }

        var pos = straightDir * flySpeed * Time.deltaTime;
        straightPos += pos;

        if ((straightPos - navPoint1.position).sqrMagnitude >= currentSqrSegmentLen)
        {           
            if (curNavPointIdx >= listFlyPoints.Count - 1)
            {
                var info = new PlayerGetHitInfo();
                info.zombie = GetZombieType();
                info.dmg = dmg;
                EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), info);
                endOfPath = true;
                return navPoint2.transform.position;
            }
            navPoint1 = navPoint2;
            navPoint2 = listFlyPoints[curNavPointIdx + 1].transform;
            curNavPointIdx++;
            straightDir = Vector3.zero;
            currentSqrSegmentLen = -1f;
            return navPoint1.transform.position;
        }
        return straightPos;
    }

    /// <summary>
    /// Unlike the base version, there is no head or Nemesis handling, and destruction plus
    /// ZombieDie always follow.
    /// </summary>
    protected override void DeadByGun(HitInfo hitInfo)
    {
        Controller.Ins.DrawZombieHitBlood(hitInfo.rayCastInfo.point);
        if (hitInfo.tagData.ContainsKey(HitInfo.bulletForce))
        {
            DeadByForce(hitInfo);
        }
        else
        {
            EnableRagDoll(rids, true);
        }

        PlayDeadSound();
        Invoker.invoke(() =>
        {
            if (this == null) return;
            Destroy(gameObject);
        }, Configurator.Ins.GetDestroyBodySec());

        EventManager.fire(Constants.ZCEvent.ZombieDie.ToString());
    }
}

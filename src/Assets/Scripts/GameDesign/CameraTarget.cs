/*
 * Marker the camera looks at; once StartToFollow is called, it eases toward its target each frame.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour
{
    public Transform currentTarget;
    public Transform initPosTrans;
    Vector3 initPos;

    bool startFollow;

    Vector3 vecZero = Vector3.zero;

    void Start()
    {
    }

    void Update()
    {
        if(!startFollow)
        {
            return;
        }

        if (currentTarget != null)
        {            
            transform.position = GetFollowPoint(currentTarget);        
        }        
    }

    Vector3 GetFollowPoint(Transform target)
    {
        Vector3 direction = target.position - transform.position;        
        // Moves a tenth of the remaining gap per frame, not per second: from 50 units away it
        // moves 5, then 4.5, approaching but never reaching the target.
        float distance = direction.magnitude * 0.1f;

        direction = direction.normalized;

        return transform.position + (direction * distance);
    }

    internal void StartToFollow(GameObject target)
    {
        currentTarget = target.transform;
        startFollow = true;
    }
}

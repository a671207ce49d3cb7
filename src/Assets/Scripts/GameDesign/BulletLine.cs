/*
 * Caches the LineRenderer attached to the same GameObject when it starts.
 */
using UnityEngine;

public class BulletLine : MonoBehaviour
{
    LineRenderer lineRenderer;    

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();        
    }

    void Update()
    {
       
    }    
}

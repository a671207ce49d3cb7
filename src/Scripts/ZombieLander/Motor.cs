/*
 * Base motor whose MoveTo does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class Motor : MonoBehaviour {
    
    public virtual void MoveTo(Vector3 pos)
    {

    }
}

/*
 * Lays out one world point per child of a group, fanned around this object. Each child's signed
 * angle from the group's forward becomes an angle around this object's forward. Its distance is
 * scaled so the farthest child lands speadAmount units away.
 */
using System.Collections.Generic;
using UnityEngine;

public class Coordinator : MonoBehaviour {
    public float speadAmount = 5;

    public List<Vector3> GetInterPoints(Transform group) {
        float maxSpread = GetMaxSpread(group);
        List<Vector3> result = new List<Vector3>();
        foreach (Transform p in group) {
            Vector3 groupP = p.position - group.position;
            Vector3 cross = Vector3.Cross(group.forward, groupP);
            float angle = Vector3.Angle(group.forward, groupP) * (cross.y > 0 ? 1 : -1);
            // Example: a child at half the max spread with speadAmount 5 lands 2.5 units from this
            // object.
            Vector3 dir = Quaternion.AngleAxis(angle, Vector3.up) *transform.forward*(maxSpread > 0 ? groupP.magnitude/maxSpread : 0)*speadAmount;
            Vector3 vt = dir + transform.position;
            result.Add(vt);
        }
        return result;
    }
    private float GetMaxSpread(Transform group) {
        float m = float.MinValue;
        foreach (Transform t in group) {
            float mag = (t.position - group.position).magnitude;
            if (mag > m) {
                m = mag;
            }
        }
        return m;
    }
}

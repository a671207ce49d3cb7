/*
 * Pairs a target's transform with its target id for a zombie attack.
 */
using UnityEngine;

namespace PassingData {
    public class ZombieAttackInfo {
        public Transform transform;
        public Constants.ZombieTargetID targetID;
    }
}

/*
 * Bundles data passed to and from a zombie: the target, attack outcome, hit effect and slash
 * direction go in, and a target and zombie come back through the out_ fields.
 */
using UnityEngine;
namespace PassingData {
    public class ZombieCommunicate {
        public Constants.ZombieTargetID in_objID;
        public Transform in_objTrans;
        public bool canAtkObj;
        public Constants.Reason failedreason;
        public Constants.AffectZombieType affectedType;
        public Constants.BulletType shotByBulletType;
        public ZombieProperties zombieProperties;
        public Rigidbody affectedRid;
        public Vector3 slashDir;

        //out
        public Constants.ZombieTargetID out_objID;
        public Transform out_objTrans;
        public Zombies out_zombie;
    }
}

/*
 * Explosive barrel that listens to both gun-hit events and explodes when a hit's raycast collider
 * is its own. The explosion spawns an effect, shakes the camera and calls ApplyExplosion on every
 * zombie within 5 units. The barrel is hidden at once and destroyed two seconds later.
 */
using UnityEngine;

public class FlameBarrel : MonoBehaviour {
    Collider barrelCollider;
    bool exploded;
    void Start() {
        barrelCollider = GetComponent<Collider>();
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunHit.ToString(), OnGunHit);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunHit2.ToString(), OnGunHit);
    }
    void OnDestroy() {
        EventManager.removeListener(Constants.ZCEvent.GunHit.ToString(), OnGunHit);
        EventManager.removeListener(Constants.ZCEvent.GunHit2.ToString(), OnGunHit);
    }
    void OnGunHit(object obj) {
        if (exploded) {
            return;
        }
        HitInfo hitInfo = obj as HitInfo;
        if (hitInfo == null) {
            return;
        }
        if (hitInfo.rayCastInfo.collider != null &&
            hitInfo.rayCastInfo.collider == barrelCollider) {
            GameObject exploFx = Instantiate(ResourceLoader.Ins.Load<Object>("Fx/FX_Explosion_gas", true)) as GameObject;
            exploFx.transform.position = transform.position;
            Camera.main.gameObject.GetComponent<CameraShake>().ShakeCamera(1.5f, 0.05f);
            BaseZombie[] zombies = GameObject.FindObjectsOfType<BaseZombie>();
            foreach (BaseZombie z in zombies) {
                // Comparing the squared distance with 25 avoids a square root and means a 5-unit
                // radius.
                if (Vector3.SqrMagnitude(z.transform.position - transform.position) <= 25) {
                    z.ApplyExplosion(transform.position, 25);
                }
            }
            // The flag blocks a second explosion from hits arriving during the two seconds before
            // the object is destroyed.
            exploded = true;
            SoundPlayer.Ins.playSound(Constants.ZCSound.GrenadeBoom.ToString());
            GetComponent<Renderer>().enabled = false;
            Invoker.invoke(() => {
                Destroy(exploFx);
                Destroy(gameObject);
            }, 2);
        }
    }
}

/*
 * Draws an aiming laser from this object, 5 units along the current unspread aim ray. While its
 * object is active, Update sends RequestGetAimRay every 0.05 seconds, and DrawAimRay draws each
 * ResponseGetAimRay from the same weapon. Start deactivates the object, so polling only runs after
 * TurnLaser(true).
 */
using UnityEngine;

public class LaserRay : MonoBehaviour
{
    private LineRenderer laser;
    private float aimElapse = 0;

    private void Start()
    {
        // The LineRenderer sits on this same object, so deactivating laser.gameObject also stops
        // this component's Update.
        laser = GetComponent<LineRenderer>();
        EventManager.registerIfNotRegister(Constants.ZCEvent.ResponseGetAimRay.ToString(), DrawAimRay);
        laser.gameObject.SetActive(false);
    }

	public void TurnLaser(bool on) {
		laser.gameObject.SetActive(on);
	}

    private void Update()
    {
        aimElapse += Time.deltaTime;
        // This gives about 20 aim requests per second.
        if (aimElapse >= 0.05f)
        {
            aimElapse = 0;
            EventManager.fire(Constants.ZCEvent.RequestGetAimRay.ToString(), EventMessage.Create(transform));
        }
    }

    private void DrawAimRay(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        Ray aimRay = (Ray)(obj as EventMessage).data;
        laser.SetPosition(0, transform.position);
        laser.SetPosition(1, aimRay.origin + aimRay.direction * 5);
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.ResponseGetAimRay.ToString(), DrawAimRay);
    }
}

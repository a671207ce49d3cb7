/*
 * Launches a timed grenade on demand, limited by its own cool-down. Init must be called with the
 * cool-down time before the first Update. Fire throws the grenade along the main camera's forward
 * direction, and two seconds later explodes it. The explosion spawns an effect, shakes the camera
 * and applies an explosion to each zombie within 5 units. The effect itself is removed two seconds
 * after that.
 */
using UnityEngine;

public class GrenadeLauncher : MonoBehaviour
{

	private CoolDown coolDownGrenadeLaunch;

	private void Start ()
	{

	}

    public void Init(float coolDownTime)
    {
        coolDownGrenadeLaunch = new CoolDown(coolDownTime);
    }
	
	private void Update ()
	{
		coolDownGrenadeLaunch.Cool(Time.deltaTime);
    }

    public bool Fire()
    {
        // Returns false while still cooling, and spawns nothing.
        if (!coolDownGrenadeLaunch.IsCool())
        {
            return false;
        }
        SoundPlayer.Ins.playSound(Constants.ZCSound.M4A1_GreLaunch.ToString());
        coolDownGrenadeLaunch.Heat(coolDownGrenadeLaunch.GetMaxValue());
        GameObject createdGrenade = Instantiate(
            ResourceLoader.Ins.Load<Object>("InGameWeapon/Grenade", true)) as GameObject;
        createdGrenade.transform.position = transform.position;
        // VelocityChange sets a speed of 10 units per second along the camera's forward,
        // regardless of the rigidbody's mass.
        createdGrenade.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * 10, ForceMode.VelocityChange);

        Invoker.invoke(() =>
        {
            SoundPlayer.Ins.playSound(Constants.ZCSound.GrenadeBoom.ToString());
            GameObject grenadeFx = Instantiate(ResourceLoader.Ins.Load<Object>("Fx/GrenadeExplo", true)) as GameObject;
            grenadeFx.transform.position = createdGrenade.transform.position;
            Camera.main.gameObject.GetComponent<CameraShake>().ShakeCamera(1.5f, 0.05f);
            BaseZombie[] zombies = FindObjectsOfType<BaseZombie>();
            foreach (BaseZombie zombie in zombies)
            {
                // A squared distance of 25 means a blast radius of 5 units.
                if (Vector3.SqrMagnitude(zombie.transform.position - createdGrenade.transform.position) <= 25)
                {
                    zombie.ApplyExplosion(createdGrenade.transform.position, 25);
                }
            }
            Destroy(createdGrenade);
            Invoker.invoke(() =>
            {
                Destroy(grenadeFx);
            }, 2f);
        }, 2f);
        return true;
    }

    internal float GetCoolDownTime()
    {
        // Reports the cool-down's current value, which is heated to the full time by each launch.
        return coolDownGrenadeLaunch.GetValue();
    }
}

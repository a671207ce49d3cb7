using System;
using UnityEngine;

public class GrenadeThrower : MonoBehaviour
{
	public Transform grenade;
	private GameObject createdGrenade;

	void Start ()
	{
	}

	public void Throw (Action onEnd)
	{
		SoundPlayer.Ins.playSound (Constants.ZCSound.FireInTheHole.ToString (), false, false);
		grenade.gameObject.SetActive (true);

		// Runs 2 s after the call, one second after the spawn below, so createdGrenade is set by
		// then. onEnd fires at the explosion, not at the throw.
		Invoker.invoke (() => {
			onEnd.Invoke ();
			SoundPlayer.Ins.playSound (Constants.ZCSound.GrenadeBoom.ToString (), false, false);
			GameObject grenadeFx = Instantiate (ResourceLoader.Ins.Load<UnityEngine.Object> (
				"Fx/GrenadeExplo")) as GameObject;
			grenadeFx.transform.position = createdGrenade.transform.position;
			Camera.main.gameObject.GetComponent<CameraShake>().ShakeCamera(1.5f, 0.05f);

			var zombies = FindObjectsOfType<BaseZombie>();
			foreach(BaseZombie z in zombies) {
				// Squared distance, so 25 means zombies within 5 units.
				if (Vector3.SqrMagnitude(z.transform.position - createdGrenade.transform.position) <= 25.0f) {
					z.ApplyExplosion(createdGrenade.transform.position, 25.0f);	// ~ 5.0f
				}
			}

			Destroy (createdGrenade);

			Invoker.invoke (() => {
				Destroy (grenadeFx);
			}, 2.0f);

		}, 2.0f);

		// After 1 s, a thrown copy takes the held grenade's pose and the held one is hidden.
		Invoker.invoke (() => {
			createdGrenade = Instantiate (ResourceLoader.Ins.Load<UnityEngine.Object> (
				"InGameWeapon/Grenade")) as GameObject;
			createdGrenade.transform.position = grenade.position;
			createdGrenade.transform.rotation = grenade.rotation;
			createdGrenade.transform.localScale = grenade.localScale;

			createdGrenade.GetComponent<Rigidbody> ().AddForce (Camera.main.transform.forward * 10, ForceMode.Impulse);

			grenade.gameObject.SetActive (false);
		}, 1.0f);
	}
}

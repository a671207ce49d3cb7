/*
 * Drives the katana as a weapon in the gun slot. Each trigger pull plays one of two alternating
 * slashes. It then uses Invoker to schedule re-arming, the hit check, an optional slow motion and
 * a return to idle, all timed from the slash length divided by the animation speed factor. The hit
 * check raycasts from the main camera and damages the zombie it reaches. A head hit sets a flag
 * that the later slow-motion step consumes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Katana : BaseGun{
	bool performSlowMo;
	BaseZombie zombieGetHit;
	static Action cachedCallback;

	bool canAtk = true;
	float modifiAnimSpeed = 0.35f;

	float ratioSlash1Impact = 0.54f;

	float ratioSlash2Impact = 0.54f;

	float ratioSlash1Slowmo = 0.62f;

   	float ratioSlash2Slowmo = 0.62f;

    float slash1Len = 0.458f;

   	float slash2Len = 0.5f;

   	float katanaReach = 4f;
   	float slowMoTime = 0.75f;

	protected enum MeeleeWeaponState{
		None,
		Atk,
		Atk2,
		Atk3,
		Idle,
		ShowDown,
		ShowUp
	}

	MeeleeWeaponState state = MeeleeWeaponState.Idle;

	void Awake(){
		BaseAwake ();
	}

	void Start(){
		animator = GetComponentInChildren<Animator> ();
		ChangeCameraFx ();
	}

	void ChangeCameraFx(){
		var fx = Controller.Ins.GetPlayer ().GetCameraFx ();
		if (fx != null) {
			fx.glowColorMultiplier = Color.white;
		}
	}

	public override bool PerformShowDown ()
	{
		// Putting the katana away is allowed only from Idle, so it returns false mid-slash or
		// mid-draw.
		bool canDown = state == MeeleeWeaponState.Idle;
		if (canDown) {
			animator.SetTrigger ("PutDown");
			state = MeeleeWeaponState.ShowDown;
		}
		return canDown;
	}

	public override void PerformShowUp ()
	{
		ChangeCameraFx ();
		animator.SetTrigger ("PutUp");
		state = MeeleeWeaponState.ShowUp;
		// Returns to Idle after a 1.0 delay from the start of the draw.
		Invoker.invoke (() => {
			state = MeeleeWeaponState.Idle;
            NotifyUpdateAmmo();
		}, 1.0f);
	}

	public override void PullTrigger ()
	{
		if (!canAtk)
			return;

		string triggerName = "Atk";

		var len = slash1Len;
		var ratioImpact = ratioSlash1Impact;
		var ratioSlomo = ratioSlash1Slowmo;
		// A pull while in Atk plays the second slash; from any other state the first one plays.
		// Pulls therefore alternate until TurnToIdleState resets the state.
		if (state == MeeleeWeaponState.Atk) {
			triggerName = "Atk2";
			len = slash2Len;
			state = MeeleeWeaponState.Atk2;
			ratioImpact = ratioSlash2Impact;
			ratioSlomo = ratioSlash2Slowmo;
		} else {
			state = MeeleeWeaponState.Atk;
		}
		animator.SetTrigger (triggerName);
		canAtk = false;
		// Pending callbacks are removed before rescheduling, so only the latest slash's timings
		// fire. For slash 1 the cycle is 0.458 / 0.35 ≈ 1.31: impact at about 0.71, slow motion at
		// about 0.81 and idle at about 2.31.
		Invoker.Remove (EnableAtk);
		Invoker.invoke (EnableAtk, len / modifiAnimSpeed);
		Invoker.Remove (OnSlashImpact);
		Invoker.Remove (OnSlowMotion);
		Invoker.invoke (OnSlashImpact, len / modifiAnimSpeed * ratioImpact);
		Invoker.invoke (OnSlowMotion, len / modifiAnimSpeed * ratioSlomo);
		Invoker.Remove (TurnToIdleState);
		Invoker.invoke (TurnToIdleState, len / modifiAnimSpeed + 1f);
	}

	void EnableAtk(object data){
		canAtk = true;
	}

	void TurnToIdleState(object obj){
		animator.SetTrigger ("Idle");
		state = MeeleeWeaponState.Idle;
	}



	void OnSlowMotion(object obj){
		if (!performSlowMo)
			return;
		
		performSlowMo = false;

		// Time scale drops to 0.1 with input disabled, and both are restored after slowMoTime
		// through Invoker.
		Time.timeScale = 0.1f;
		IngameHUD.Ins.EnableInput (false);
		Invoker.invoke (() => {
			IngameHUD.Ins.EnableInput (true);
			Time.timeScale = 1f;
		}, slowMoTime);
	}

	void OnSlashImpact(object data){
		RaycastHit hit = new RaycastHit ();
		Ray r = new Ray (Camera.main.transform.position, Camera.main.transform.forward);
		// Skips the player layer and reaches katanaReach units; on a miss hit.collider stays null.
		Physics.Raycast (r, out hit, katanaReach, ~LayerMask.GetMask("player"));
		if (hit.collider != null) {
			var zombieParent = Utils.FindSpecialParentTag (hit.collider.gameObject, Constants.Tag_Zombie);
			if (zombieParent != null) {
				zombieGetHit = zombieParent.GetComponent<BaseZombie> ();
				if (zombieGetHit.IsDead ()) {
					return;
				}
				HitInfo hitData = new HitInfo ();
				hitData.damage = 100f;
				hitData.rayCastInfo = hit;
				if(zombieGetHit.GetHitLimp(hitData.rayCastInfo.collider) == Constants.HitLimp.Head){
					performSlowMo = true;
				}

				var forceDir = Vector3.zero;
				var randomForce = UnityEngine.Random.Range (25f, 60f);
				// The state is read at impact time. The first slash cuts right to left and pushes
				// along -right; the second cuts the other way. The push force is random between 25
				// and 60.
				if (state == MeeleeWeaponState.Atk) {
					hitData.slashType = HitInfo.MeleeSlashType.RightToLeft;
					forceDir = -transform.right;
				} else {
					hitData.slashType = HitInfo.MeleeSlashType.LeftToRight;
					forceDir = transform.right;
				}
				hitData.AddTagData (HitInfo.bulletForce, forceDir * randomForce);
				zombieGetHit.GetHitBySlash (hitData);
			}
		}
	}

    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.Katana;
    }
}

/*
 * Runs the main base during a defense level. At Start it finds each upgrade slot in the scene,
 * instantiates the player's active upgrade there, collects the spawn groups, starts a spawn
 * timeline and reads the wall's HP from config. Each spawned zombie walks from its spawn point to
 * a point mapped around the group's coordinator, then to the nearest wall point. Hits on the main
 * gate drain wall HP; at zero the wall sinks and a WallCollapsed event carries yard points onward.
 * The slot list and wall transform are static, so they are shared by every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainBaseHandler : MonoBehaviour
{
	public Transform map;
	public BaseZombie testWalker;
	SpawnTimeLineReader spawnReader;
    List<SpawnGroup> listSpawnGroupOnTheMap = new List<SpawnGroup>();

	public Transform wallPositions;
	public Transform failedPoint;

	/// <summary>
	/// Registered in Awake so the responses exist before other objects' Start runs; OnDestroy
	/// removes exactly these four.
	/// </summary>
	void Awake(){
		EventManager.RegisterResponse (Constants.ZCEvent.Request_GetAllZombieInMap.ToString (), GetAllZombieInMap);
		EventManager.RegisterResponse (Constants.ZCEvent.Request_IsWallCollapsed.ToString (), ResponseIsWallCollapsed);
		EventManager.registerIfNotRegister (Constants.ZCEvent.PlayerGetHit.ToString (), OnZombieHit);
		EventManager.registerIfNotRegister (Constants.ZCEvent.ZombieReachedDestination.ToString (), OnZombieReachedDestination);

	}

	void OnDestroy(){
		EventManager.RemoveResponse (Constants.ZCEvent.Request_GetAllZombieInMap.ToString ());
		EventManager.RemoveResponse (Constants.ZCEvent.Request_IsWallCollapsed.ToString ());
		EventManager.removeListener (Constants.ZCEvent.PlayerGetHit.ToString (), OnZombieHit);
		EventManager.removeListener (Constants.ZCEvent.ZombieReachedDestination.ToString (), OnZombieReachedDestination);
	}

	/// <summary>
	/// Reports the collapsed flag and, once the wall has collapsed, the yard points and failure
	/// point. Yard points are computed from yardCoord on first need and then cached. CollapsedWall
	/// calls this with null to build its event payload.
	/// </summary>
	object ResponseIsWallCollapsed(object data){
		var res = new PassingData.Res_IsWallCollapsed ();
		res.collapsed = isWallFalled;
		if (isWallFalled) {
			if(yardPosition == null) yardPosition = yardCoord.GetInterPoints (wallPositions);
			res.nextPositions = yardPosition;
			res.failedPoint = failedPoint.position;
		}
		return res;
	}

	void OnZombieReachedDestination(object obj){
		var targetName = (string)obj;
		if (targetName == Constants.ZombieTargetName_MainOutPost) {
			Debug.Log ("Game Over");
		}
	}

	void Start ()
	{
        // The local position is read before reparenting and written back afterward, so the slot
        // info keeps its offset, now relative to map itself.
        var prefab = Utils.FindDeepChild(map, "MainBaseSlotInfo");
        var position = prefab.transform.localPosition;
        prefab.transform.SetParent(map);
        prefab.transform.localPosition = position;
        // Must run before the loop below, because GetSlotInfoFrom called without a list reads this
        // static field.
        listSlotsInfo = GetMainBaseSlotInfo(prefab);

        foreach (var slot in Configurator.Ins.GetPlayerMainOutPost().GetListSlots())
        {
            var upgrade = GetActivePlayerOutPostUpgradeFrom(slot);
            if (upgrade != null)
            {
                RenderUpgradeAtSlotAndDestroyOldOne(upgrade, GetSlotInfoFrom(slot));
            }
        }

		var listSpawnGroup = GameObject.FindGameObjectsWithTag (Constants.Tag_MarkPoint);
		foreach(var singleGroup in listSpawnGroup)
		{
			if (singleGroup.name.Contains (Constants.Tag_MarkPoint_SpawnGroup)) {
				listSpawnGroupOnTheMap.Add (singleGroup.GetComponent<SpawnGroup> ());
			}
		}

        //Load spawn config
        spawnReader = GetComponentInChildren<SpawnTimeLineReader>();
		// Init hands OnSpawnZombie to the reader as its spawn callback; Play is queued through
		// Invoker rather than called here.
		var timeline = ModelSpawnTimeline.CreateSample ();
		spawnReader.Init (timeline, OnSpawnZombie);
	    Invoker.invokeLaterFrame(() =>
	    {
	        spawnReader.Play();
	    });

		// Requires an activated upgrade on the slot named Wall. Its HP comes from the first config
		// entry for that upgrade ID, at the upgrade's startIdx.
		var upgradeCurr = GetActivePlayerOutPostUpgradeFrom (Configurator.Ins.GetPlayerMainOutPost().GetSlot ("Wall"));
		var wallCfg = Configurator.Ins.GetListOutPostUpgradeCfgFromSlot (Constants.M_SlotUpgradeType.Wall, upgradeCurr.upgradeID) [0];
		var infoWall = wallCfg.GetInfo(upgradeCurr.startIdx);
		wallHP = ACValue.Create (infoWall.hp);
	}

	/// <summary>
	/// For each entry, finds its group and spawns count zombies, picking spawn points with
	/// Utils.GetWrapIndex on the loop index. Each zombie's route is its coordinator-mapped point,
	/// then the closest wall point, which also becomes its target under the main gate name. A
	/// single waypoint buffer is cleared for each zombie.
	/// </summary>
	void OnSpawnZombie(List<ModelSpawnTimeline.SpawnInfo> listSpawnInfo){
		UnityEngine.Object walkerObj = ResourceLoader.Ins.Load<UnityEngine.Object> ("Characters/Walker");
		UnityEngine.Object skinnerObj = ResourceLoader.Ins.Load<UnityEngine.Object> ("Characters/Skinner");
		var list = new List<Vector3> ();
		foreach (var singleInfo in listSpawnInfo) {
			// Find suitable point
			var spawnGroup = FindSpawnGroup (singleInfo.spawnGroupID, listSpawnGroupOnTheMap);
			var spawnPoints = spawnGroup.GetSpawnPoints ();
			for (int i = 0; i < singleInfo.count; i ++) {
				list.Clear ();
				var singleZSpawned = (GameObject.Instantiate (skinnerObj) as GameObject).GetComponent<BaseZombie>();
				var spawnPoint = spawnPoints [Utils.GetWrapIndex (i, spawnPoints.Count)];
				var coordPoint = GetCoordPoint (spawnPoint, spawnGroup);
				singleZSpawned.transform.position = spawnPoint;
				list.Add (coordPoint);
				Debug.DrawLine (spawnPoint, coordPoint, Color.red, 1000f);
				var wallPosition = FindClosetWallPosition (coordPoint, wallPositions);
				list.Add (wallPosition);
				singleZSpawned.SetMoveInstruction (list, wallPosition, Constants.ZombieTargetName_MainGate);

				listZOnScene.Add (singleZSpawned);
			}
		}
	}

	/// <summary>
	/// Compares squared distances to avoid square roots. There must be at least one child, and on a
	/// tie the earlier child is kept.
	/// </summary>
	Vector3 FindClosetWallPosition(Vector3 interPoint, Transform wallPositions){
		var smallestDist = float.MaxValue;
		var smallestPoint = wallPositions.GetChild (0).position;
		foreach (Transform point in wallPositions) {
			var dist = (point.position - interPoint).sqrMagnitude;
			if (dist < smallestDist) {
				smallestDist = dist;
				smallestPoint = point.position;
			}
		}
		return smallestPoint;
	}

	/// <summary>
	/// Returns the first group, in list order, whose name contains the ID's decimal text, or null
	/// if none does.
	/// </summary>
	SpawnGroup FindSpawnGroup(int spawnGroupID, List<SpawnGroup> listOfSpawnGroups){
		foreach (var group in listOfSpawnGroups) {
			if(group.name.Contains(spawnGroupID + string.Empty)){
				return group;
			}
		}
		return null;
	}

	/// <summary>
	/// Mirrors the spawn point around the coordinator. The angle between the group's forward and
	/// the offset is signed by which side of the coordinator's forward the offset lies on, and it
	/// rotates the coordinator's forward, scaled by the offset length. For example, a point 3 units
	/// straight ahead of the group maps to 3 units along the coordinator's forward. Without a
	/// coordinator the result is Vector3.zero.
	/// </summary>
	Vector3 GetCoordPoint(Vector3 spawnPoint, SpawnGroup spawnGroup){
		var center = spawnGroup.coordinator;
		var dir = spawnPoint - spawnGroup.transform.position;
		var res = Vector3.zero;
		if (center != null) {
			var cross = Vector3.Cross (center.forward, dir);
			var angel = Vector3.Angle (spawnGroup.transform.forward, dir) * (cross.y >0f?1:-1);
			res = Quaternion.AngleAxis (angel, Vector3.up) * center.forward * dir.magnitude + center.position;
		}

		return res;
	}


	bool isWallFalled;
	ACValue wallHP;
	List<Vector3> yardPosition;
	public Coordinator yardCoord;
	/// <summary>
	/// Only hits on the main gate target count, and none after the collapse. Damage is truncated to
	/// int, so HP 50 hit for 12.7 drops to 38. Reaching zero or below clamps HP to 0 and collapses
	/// the wall once.
	/// </summary>
	void OnZombieHit(object obj){
		var info = obj as PlayerGetHitInfo;
		if (info.targetName != string.Empty && info.targetName == Constants.ZombieTargetName_MainGate) {
			if (!isWallFalled) {
				var hp = wallHP.GetSecureValue<int> ();
				hp -= (int)info.dmg;
				if (hp <= 0) {
					hp = 0;
					CollapsedWall ();
				}
				wallHP.SetValue (hp);
			}
		}
	}

	static Transform theWall;

	/// <summary>
	/// Uses the static theWall set when the Wall upgrade was rendered, so that must happen first;
	/// the wall then tweens down to local Y -5 over 1.
	/// </summary>
	void CollapsedWall(){
		isWallFalled = true;
		LeanTween.moveLocalY (theWall.gameObject, -5f, 1f);
		var wallCollapsed = ResponseIsWallCollapsed(null) as PassingData.Res_IsWallCollapsed;
		EventManager.fire (Constants.ZCEvent.WallCollapsed.ToString (), wallCollapsed);
	}

    static List<SlotLocationInfo> listSlotsInfo = null;
	public static List<SlotLocationInfo> GetMainBaseSlotInfo(Transform models){
		var res = new List<SlotLocationInfo> ();

        var mainOutPost = Configurator.Ins.GetPlayerMainOutPost();
		foreach (var slot in mainOutPost.GetListSlots()) {
			var slotLocation = Utils.FindDeepChild (models, slot.slotName);
			var camPos = Utils.FindDeepChild (slotLocation, "CamPos");
			var camLook = Utils.FindDeepChild (slotLocation, "CamLook");
			var info = new SlotLocationInfo (slot, camPos, camLook, slotLocation);
			res.Add (info);
		}
		return res;
	}

	/// <summary>
	/// The instance's world position and lossy scale, read before parenting, are reapplied as local
	/// values under the slot, so the prefab's own placement becomes its offset in the slot;
	/// rotation is reset. Any object already in the slot is destroyed, which keeps one per slot.
	/// </summary>
	public static void RenderUpgradeAtSlotAndDestroyOldOne(PlayerOutPostUpgrade playerUpgr, SlotLocationInfo slotInfo){

        var prefab = ResourceLoader.Ins.Load<UnityEngine.Object>("BaseDefense/" + playerUpgr.upgradeID.ToString());
		var obj = GameObject.Instantiate(prefab) as GameObject;
		var position = obj.transform.position;
		var scale = obj.transform.lossyScale;
		obj.transform.SetParent (slotInfo.spawnLocation);
		obj.transform.localPosition = position;
		obj.transform.localScale = scale;
		obj.transform.localRotation = Quaternion.Euler (Vector3.zero);

		if (slotInfo.attacheGO != null) {
			GameObject.Destroy (slotInfo.attacheGO);
		}
		slotInfo.attacheGO = obj;

		if (slotInfo.slot.upgradeType == Constants.M_SlotUpgradeType.Wall) {
			theWall = obj.transform;
		}
	}

	/// <summary>
	/// Returns the first activated upgrade whose slotID matches the slot's uniqueID, or null; the
	/// method below returns every match whatever its activation.
	/// </summary>
	public static PlayerOutPostUpgrade GetActivePlayerOutPostUpgradeFrom(M_Slot slot){
		foreach (var upgrade in PlayerSave.Ins.ListPlayerOutPostUpgrade) {
			if (upgrade.slotID == slot.uniqueID && upgrade.activated) {
				return upgrade;
			}
		}
		return null;
	}

	public static List<PlayerOutPostUpgrade> GetPlayerOutPostUpgradeFrom(M_Slot slot){
		var res = new List<PlayerOutPostUpgrade> ();
		foreach (var upgrade in PlayerSave.Ins.ListPlayerOutPostUpgrade) {
			if (upgrade.slotID == slot.uniqueID) {
				res.Add(upgrade);
			}
		}
		return res;
	}

	/// <summary>
	/// With no list given, searches the static list built in Start, and returns null if no entry's
	/// slot equals the given one.
	/// </summary>
	public static SlotLocationInfo GetSlotInfoFrom(M_Slot slot, List<SlotLocationInfo> listSlotsInfo = null){
		if (listSlotsInfo == null)
			listSlotsInfo = MainBaseHandler.listSlotsInfo;
		
		foreach (var info in listSlotsInfo) {
			if (info.slot == slot) {
				return info;
			}
		}
		return null;
	}

	public class SlotLocationInfo{
		public M_Slot slot;
		public Transform camPosition; 
		public Transform camLookPosition; 
		public Transform spawnLocation; 
		public GameObject attacheGO;
		public Constants.OutPostUpgradeID containUpgradeID;

		public SlotLocationInfo (M_Slot slot, Transform camPos, Transform camLook, Transform spawnLocation)
		{
			this.slot = slot;
			this.camPosition = camPos;
			camLookPosition = camLook;
			this.spawnLocation = spawnLocation;
		}
	}

	/// <summary>
	/// Returns the live list itself, so callers also see zombies spawned later.
	/// </summary>
	object GetAllZombieInMap(object paramData){
		return listZOnScene;
	}

	List<BaseZombie> listZOnScene = new List<BaseZombie>();
}

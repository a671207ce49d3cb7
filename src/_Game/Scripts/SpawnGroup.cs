/*
 * Records the world positions of its direct children once in Start and returns that same list as
 * spawn points.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnGroup : MonoBehaviour {
	public Transform coordinator;
	List<Vector3> spawnPoints = new List<Vector3>();

	void Start() {
		foreach(Transform t in this.transform){
			spawnPoints.Add(t.position);
		}
	}

	public List<Vector3> GetSpawnPoints() {
		return spawnPoints;
	}
}

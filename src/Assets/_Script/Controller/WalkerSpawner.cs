/*
 * Runs the zombie waves of a mission from the chosen map's spawn data. Start loads the data,
 * prepares the first wave and subscribes to events, and Begin starts a SpawnWalker loop. Each
 * SpawnWalker call picks a random zombie type that still has count left, spawns it and schedules
 * the next call, until the wave's pool is empty. zombieAliveInWave is increased when a wave is
 * prepared and decreased on each ZombieDie event. When it reaches zero, the spawner either drops a
 * Nemesis (if balance info asked for one) or moves to the next wave. After the last wave it fires
 * mission success.
 */
using UnityEngine;
using System.Collections.Generic;
using static Constants;
using static MapDataParser;
using System;

public class WalkerSpawner : MonoBehaviour
{
    private GameObject walkerDestination;
    private GameObject targetPlayer;
    private List<GameObject> listSpawnPoints;
    /// <summary>
    /// Filled in Start from every object tagged "creeperPaths".
    /// </summary>
    private List<LinePath> creeperPaths = new List<LinePath>();
    private SpawnData currentSpawnData;
    private Wave currentWave;
    private List<SpawnElement> listSpawnElement;
    private int currentWaveIdx = 0;
    /// <summary>
    /// Added to in initWave, not reset. It counts down through OnZombieDie, and a wave ends when it
    /// reaches exactly zero.
    /// </summary>
    private int zombieAliveInWave = 0;
    /// <summary>
    /// Set once the final wave's last zombie has been taken from the pool. It turns the next wave
    /// transition into mission success.
    /// </summary>
    private bool outOfZombieToSpawn = false;
    /// <summary>
    /// Starts true, so no Nemesis appears unless OnBalanceInfo clears it.
    /// </summary>
    private bool spawnedNemesis = true;
    private bool spawnedWitcher = true;
    private static WalkerSpawner ins;
	private GameObject lastSpawnPoint = null;

    private BalanceFactor.BalanceInfo balanceInfo;

	public static WalkerSpawner Ins
	{
		get{
			return ins;
		}
	}

	void Awake()
	{
		ins = GetComponent<WalkerSpawner> ();
	}

    void Start()
    {
        walkerDestination = GameObject.Find("walkerDestination");
        targetPlayer = GameObject.Find("PlayerContainer");
        listSpawnPoints = new List<GameObject>(GameObject.FindGameObjectsWithTag("spawnPoint"));
        GameObject[] tmp = GameObject.FindGameObjectsWithTag("creeperPaths");
        foreach (var t in tmp)
        {
            creeperPaths.Add(t.GetComponent<LinePath>());
        }

        // initWave runs here because Begin and SpawnWalker read currentWave and listSpawnElement.
        currentSpawnData = Configurator.Ins.GetMapData(Controller.Ins.GetChooseMapLevel()).spawnData;
        initWave(currentWaveIdx);

        EventManager.registerIfNotRegister(ZCEvent.ZombieDie.ToString(), OnZombieDie);
        EventManager.registerIfNotRegister(ZCEvent.OnBalanceInfo.ToString(), OnBalanceInfo);
        EventManager.registerIfNotRegister(ZCEvent.NemesisReachedFleePoint.ToString(), OnNemesisReachedEndPoint);
    }

    private void OnNemesisReachedEndPoint(object obj)
    {
        GoToNextWaveOrEndMission();
    }

    private void OnBalanceInfo(object obj)
    {
        // Stores the balance info for OnZombieDie and IsSpawnedNemesis, and arms the one-time
        // Nemesis spawn when it is requested.
        balanceInfo = obj as BalanceFactor.BalanceInfo;

        if (balanceInfo.spawnNemesis)
        {
            spawnedNemesis = false;
        }

        if (balanceInfo.spawnWitcher)
        {
            spawnedWitcher = false;
        }
    }

	public void Begin()
	{
        // The first spawn waits a random delay taken from the current wave's spawnTime range.
        Invoker.invoke(() =>
        {
            SpawnWalker();
        }, GetRandomSpawnTime(currentWave));
	}

    private void OnZombieDie(object data)
    {
        zombieAliveInWave--;
        // Nothing happens until the wave's last live zombie dies.
        if (zombieAliveInWave != 0)
        {
            return;
        }

        // This branch spawns the Nemesis but does not advance the wave. From here the next wave
        // comes only through the else branch or through OnNemesisReachedEndPoint.
        if (balanceInfo != null && balanceInfo.spawnNemesis && !spawnedNemesis)
        {
            if (balanceInfo.spawnNemesis)
            {
                var nemesisGO = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("Characters/Nemesis", false)) as GameObject;
                var nemesis = nemesisGO.GetComponent<Nemesis>();
                nemesis.Init(balanceInfo.nemesisHPTakenRequire, balanceInfo.numOfGrenadeToKillNemesis, balanceInfo.teslaShotRequireToKillNemesis);
                // The Nemesis starts with colliders off and begins its drop after a 1 s delay.
                nemesis.EnableAllCollider(false);

                var dropPoint = FindNemesisDropPoint();                            
                nemesis.transform.position = dropPoint;
                nemesis.transform.rotation = Quaternion.Euler(0, 0f, 0f);

                // Marked at once, before the delayed drop, so no later zero-count event can spawn
                // a second one.
                spawnedNemesis = true;

                Invoker.invoke(() =>
                {
                    nemesis.StartToDrop();
                    EventManager.fire(ZCEvent.NemesisSpawned.ToString(), nemesisGO, false);
                }, 1f);
            }
        }
        else
        {
            GoToNextWaveOrEndMission();
        }
    }
    
    private void GoToNextWaveOrEndMission()
    {
        // While waves remain: fire EndWave, prepare the next wave, then restart the spawn loop
        // after the configured wave delay.
        if (!outOfZombieToSpawn)
        {
            EventManager.fire(ZCEvent.EndWave.ToString());
            currentWaveIdx++;
            initWave(currentWaveIdx);

            Invoker.invoke(() => 
            {
                SpawnWalker();
            }, Configurator.Ins.GetWaveDelay());
        }
        else
        {
            EventManager.fire(ZCEvent.OnMissionSuccess.ToString());
        }
    }

    void OnDestroy()
    {
        EventManager.removeListener(ZCEvent.ZombieDie.ToString(), OnZombieDie);
        EventManager.removeListener(ZCEvent.OnBalanceInfo.ToString(), OnBalanceInfo);
        EventManager.removeListener(ZCEvent.NemesisReachedFleePoint.ToString(), OnNemesisReachedEndPoint);
    }

    private float GetRandomSpawnTime(Wave wave)
    {
        // spawnTime has the form "min,max" and is parsed with the invariant culture, so '.' is
        // always the decimal mark. For example, "1.5,3" gives a delay between 1.5 and 3 s.
        string[] arr = wave.spawnTime.Split(',');
        float minSec = float.Parse(arr[0], System.Globalization.CultureInfo.InvariantCulture);
        float maxSec = float.Parse(arr[1], System.Globalization.CultureInfo.InvariantCulture);

        return UnityEngine.Random.Range(minSec, maxSec);
    }

    /// <summary>
    /// Returns a random type that still has count left and decrements its count. Each available
    /// type has the same chance, whatever its count. endWave is true when this call takes the
    /// wave's very last zombie. For example, with only Walker = 1 left, it returns Walker and sets
    /// endWave. It returns None once the pool is empty.
    /// </summary>
    private ZCZombie GetSpawnZombie(List<SpawnElement> listSpawnElement, out bool endWave)
    {
        List<SpawnElement> tmp = new List<SpawnElement>();
        foreach (var ele in listSpawnElement)
        {
            if (ele.count > 0)
            {
                tmp.Add(ele);
            }
        }

        if (tmp.Count == 1 && tmp[0].count == 1)
        {
            endWave = true;
        }
        else
        {
            endWave = false;
        }
        if (tmp.Count > 0)
        {
            int idx = UnityEngine.Random.Range(0, tmp.Count);
            var spawnElement = tmp[idx];
            spawnElement.count--;

            return spawnElement.zombie;
        }

        return ZCZombie.None;
    }

    private void SpawnWalker()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null. This
        // stops delayed callbacks that fire after the spawner is gone.
        if(this == null)
        {
            return;
        }

        bool endWave = false;
        var zAboutToSpawn = GetSpawnZombie(listSpawnElement, out endWave);
        // When the pool is empty no new call is scheduled, so the loop stops until
        // GoToNextWaveOrEndMission restarts it.
        if (zAboutToSpawn != ZCZombie.None)
        {
            var resName = Prop.Ins.GetResourceName(zAboutToSpawn);            
         
            if (zAboutToSpawn == ZCZombie.Bat)
            {
                var prefab = ResourceLoader.Ins.GetMiscResource(resName.ToString());
                // One Bat entry spawns a whole swarm, and initWave counts every bat in it. Each
                // bat starts flying after its own delay of 0.8–1.2 s.
                var numOfBatInSwarm = Configurator.Ins.GetNumOfSpawnBat();
                for (int i = 0; i < numOfBatInSwarm; i++)
                {
                    var flyDelay = UnityEngine.Random.Range(0.8f, 1.2f);
                    var bat = (Instantiate(prefab) as GameObject).GetComponent<Bat>();
                    Controller.Ins.SetZombieInfo(bat, zAboutToSpawn);
                    bat.StartToFly(flyDelay);
                }
            }
            else
            {
                // Takes the previous point out of the list for the draw, then puts it back. When
                // there is more than one point, two spawns in a row never use the same point.
                if (lastSpawnPoint != null && listSpawnPoints.Count > 1)
                {
                    listSpawnPoints.Remove(lastSpawnPoint);
                }
                GameObject spawnPoint = listSpawnPoints[UnityEngine.Random.Range(0, listSpawnPoints.Count)];
                if (lastSpawnPoint != null && !listSpawnPoints.Contains(lastSpawnPoint))
                {
                    listSpawnPoints.Add(lastSpawnPoint);
                }
                lastSpawnPoint = spawnPoint;
                var zombie = (Instantiate(ResourceLoader.Ins.GetMiscResource(resName.ToString())) as GameObject).GetComponent<BaseZombie>();
                Controller.Ins.SetZombieInfo(zombie, zAboutToSpawn);
                zombie.transform.position = spawnPoint.transform.position;
               
                 if (zAboutToSpawn == ZCZombie.Creeper)
                {
                    // Creepers keep the spawn point's x and z but appear 5 units above it.
                    var pos = new Vector3(spawnPoint.transform.position.x, 0, spawnPoint.transform.position.z);
                    pos.y = spawnPoint.transform.position.y + 5f;
                    zombie.transform.position = pos;
                } 
                var nav = zombie.GetComponent<UnityEngine.AI.NavMeshAgent>();
                // The NavMeshAgent is enabled and movement starts on a later frame, after the
                // position above has been set.
                Invoker.invokeLaterFrame(() =>
                {
                    nav.enabled = true;
                    zombie.SetTargetAndMove(walkerDestination.transform, targetPlayer.transform);

                    //only zombie's voice here
                    if (zAboutToSpawn == ZCZombie.Boomer)
                    {
                        SoundPlayer.Ins.playSound(ZCSound.ZombieSpawnBoomer.ToString());                        
                    }
                    else
                    {
                        // The integer Range excludes the upper bound, so this picks one of
                        // ZombieSpawn1 to ZombieSpawn4.
                        var randIdx = UnityEngine.Random.Range(1, 5);
                        var snd = "ZombieSpawn" + randIdx;
                        SoundPlayer.Ins.playSound(snd, false, false);
                    }
                });

            }

            Invoker.invoke(() =>
            {
                SpawnWalker();
            }, GetRandomSpawnTime(currentWave));
        }

        if (endWave)
        {
            // Only the final wave marks the mission as out of zombies. For example, with 3 waves
            // this happens when currentWaveIdx is 2.
            if (currentWaveIdx >= currentSpawnData.waves.Count - 1)
            {
                outOfZombieToSpawn = true;
            }
        }
    }

    internal bool IsLastZombieOnMission()
    {
        // True when exactly one zombie is left alive and the final wave is running.
        return zombieAliveInWave == 1 && currentWaveIdx >= currentSpawnData.waves.Count - 1;
    }

    private void initWave(int curWaveIdx)
    {
        // Reads the field currentWaveIdx rather than the parameter; every caller passes that same
        // field.
        currentWave = currentSpawnData.waves[currentWaveIdx];

        TesterComp.Ins.TestZombie(currentWave);
        listSpawnElement = createSpawnEle(currentWave);
        foreach (var ele in listSpawnElement)
        {
            //update spawn number for spawn bat swarm
            if (ele.zombie != ZCZombie.Bat)
            {
                zombieAliveInWave += ele.count;
            }
            else
            {
                // A Bat entry counts as a full swarm. For example, 2 bats with 5 per swarm add 10.
                zombieAliveInWave += ele.count * Configurator.Ins.GetNumOfSpawnBat();
            }
        }
    }

    private void OnEndMission()
    {
        EventManager.fire(ZCEvent.OnMissionSuccess.ToString());
        Debug.Log("End mission");
    }

    /// <summary>
    /// Builds one entry per zombie type in a fixed order. Zero counts are included, and
    /// GetSpawnZombie skips them.
    /// </summary>
    private List<SpawnElement> createSpawnEle(Wave wave)
    {
        //create spawn request list
        SpawnElement e1 = new SpawnElement();
        e1.zombie = ZCZombie.Walker;
        e1.count = wave.walker;

        SpawnElement e2 = new SpawnElement();
        e2.zombie = ZCZombie.Skinner;
        e2.count = wave.skinner;

        SpawnElement e3 = new SpawnElement();
        e3.zombie = ZCZombie.Swat;
        e3.count = wave.swat;

        SpawnElement e4 = new SpawnElement();
        e4.zombie = ZCZombie.Creeper;
        e4.count = wave.creeper;

        SpawnElement e5 = new SpawnElement();
        e5.zombie = ZCZombie.Boomer;
        e5.count = wave.boomer;

        SpawnElement e6 = new SpawnElement();
        e6.zombie = ZCZombie.Witcher;
        e6.count = wave.witcher;

        SpawnElement e7 = new SpawnElement();
        e7.zombie = ZCZombie.Nemesis;
        e7.count = wave.nemesis;

        SpawnElement e8 = new SpawnElement();
        e8.zombie = ZCZombie.Bat;
        e8.count = wave.bat;

        List<SpawnElement> tmp = new List<SpawnElement>();
        tmp.Add(e1);
        tmp.Add(e2);
        tmp.Add(e3);
        tmp.Add(e4);
        tmp.Add(e5);
        tmp.Add(e6);
        tmp.Add(e7);
        tmp.Add(e8);

        return tmp;
    }

    /// <summary>
    /// A mutable spawn request. GetSpawnZombie lowers count in place as zombies are taken.
    /// </summary>
    private class SpawnElement
    {
        public ZCZombie zombie;
        public int count;
    }

    /// <summary>
    /// Uses the first marked point whose name contains the Nemesis-drop text, or Vector3.zero if
    /// there is none.
    /// </summary>
    private Vector3 FindNemesisDropPoint()
    {
        var markers = GameObject.FindGameObjectsWithTag(Constants.Tag_MarkPoint);
        foreach (var marker in markers)
        {
            if (marker.name.Contains(Constants.Tag_MarkPoint_NemesisDrop))
            {
                return marker.transform.position;
            }
        }
        return Vector3.zero;
    }

    internal bool IsSpawnedNemesis()
    {
        // With no balance info received, it reports the Nemesis as spawned.
        if (balanceInfo == null)
        {
            return true;
        }
        else
        {
            return spawnedNemesis;
        }
    }
}

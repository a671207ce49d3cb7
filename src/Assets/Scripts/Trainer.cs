/*
 * Runs the shoot-the-dummy training mode. Targets spawn at random free spawn points on a timer
 * that speeds up as the session goes on, and events from each target decide score, lives and
 * failure. Hitting a civilian ends the mission at once, hitting any other target adds to
 * dummyShoted, and a non-civilian that hides unhit costs one of three lives. A spawn point leaves
 * listNubs while its target is up and returns one second after the target hides. MissionFailed
 * pays dollars based on dummyShoted and returns to the Menu scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Trainer : MonoBehaviour
{
    public Transform spawnPoints;
    List<Transform> listNubs = new List<Transform>();
    int dummyShoted;
    float elapsedTime;
    /// <summary>
    /// Reaching zero after three missed targets fails the mission.
    /// </summary>
    int remainTraingLife = 3;
    /// <summary>
    /// Spawn delay in seconds, indexed by elapsed seconds divided by 10 and capped at the last
    /// entry; e.g. 35 s gives index 3 and a 3 s delay, and from 80 s on the delay stays at 0.8 s.
    /// </summary>
    List<float> spawnSpeeds = new List<float> {
        5f,
        4f,
        3.5f,
        3f,
        2.7f,
        2.5f,
        2.2f,
        1,
        .8f
    };

    /// <summary>
    /// Set once the mission has failed; it stops further spawning and keeps MissionFailed from
    /// running twice.
    /// </summary>
    bool stopSpawn;
    System.Action<object> onBiaGetHit, onBiaShowedDown;

    // Use this for initialization
    void Start()
    {
        SoundPlayer.Ins.TransitionToMusic(Constants.ZCSound.MainTheme2.ToString(), 2);
        // Training gives the player infinite bullets and no reloads.
        Boosts.Ins.isInfinitedBullet = true;
        Boosts.Ins.isNoReload = true;

        foreach (Transform nub in spawnPoints)
        {
            listNubs.Add(nub);
        }

        Invoke("Spawn", 1);

        // Handlers are kept in fields so that OnDestroy can remove the same delegates.
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBiaGetHit.ToString(), onBiaGetHit = (object _bia) =>
        {
            Bia bia = _bia as Bia;
            // The stopSpawn check lets only the first civilian hit fail the mission; later
            // civilian hits do nothing.
            if (bia.IsCivilian() && !stopSpawn)
            {
                stopSpawn = true;
                MissionFailed("Do not shoot cillivian !!!");
                SoundPlayer.Ins.playSound(Constants.ZCSound.FemaleCilivianGetHit.ToString());
            }
            else
            {
                dummyShoted++;
            }
        }
        );

        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBiaShowedDown.ToString(), onBiaShowedDown = (object _bia) =>
        {
            Bia bia = _bia as Bia;

            // Only unhit real targets cost a life; civilians may hide freely.
            if (!bia.IsHitted() && !bia.IsCivilian())
            {
                remainTraingLife--;
                IngameHUD.Ins.OnPlayerGetHit();
                IngameHUD.Ins.SetTrainingLife(remainTraingLife);

                if (remainTraingLife == 0 && !stopSpawn)
                {
                    stopSpawn = true;
                    MissionFailed();
                }
            }

            // The spawn point becomes free one second after the target is destroyed, so a new
            // target does not appear there instantly.
            var nub = bia.GetNub();

            Invoker.invoke(() =>
            {
                listNubs.Add(nub);
            }, 1);
            Destroy(bia.gameObject);
        }
        );

    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.OnBiaGetHit.ToString(), onBiaGetHit);
        EventManager.removeListener(Constants.ZCEvent.OnBiaShowedDown.ToString(), onBiaShowedDown);
    }

    private void MissionFailed(string addText = "")
    {
        IngameHUD.Ins.ShowMissionFailed(addText);
        // The result is recorded, paid and saved three seconds after the failure message, then the
        // menu loads.
        Invoker.invoke(() =>
        {
            MissionResultData.Ins.missionType = Constants.MissionType.ShootDummy;
            MissionResultData.Ins.dummyShoted = dummyShoted;
            PlayerSave.Ins.AddDollar(Configurator.Ins.GetRewardDollarForShotDummy(dummyShoted));
            PlayerSave.Ins.Save();
            SceneManager.LoadScene("Menu");
        }, 3);
    }

    void Spawn()
    {

        if (stopSpawn)
        {
            return;
        }

        // With every spawn point busy, tries again after the current delay instead of stopping.
        if (listNubs.Count == 0)
        {
            Invoke("Spawn", spawnSpeeds[Mathf.Min((int)(elapsedTime / 10), spawnSpeeds.Count - 1)]);
            return;
        }

        // Integer Random.Range excludes the upper bound, so biaNo is 1 to 4, and prefab bia2 is
        // the civilian.
        int biaNo = UnityEngine.Random.Range(1, 5);
        int nubIndex = Random.Range(0, listNubs.Count);

        var bia = (Instantiate(ResourceLoader.Ins.Load<Object>("Bia/bia" + biaNo, true)) as GameObject).
            GetComponent<Bia>();

        var nub = listNubs[nubIndex];

        bool isCivi = false;
        if (biaNo == 2)
        {
            isCivi = true;
        }

        bia.SetParentNub(nub);

        bia.transform.position = new Vector3(nub.position.x, -6.64f, nub.position.z);

        float timeToShow = UnityEngine.Random.Range(3f,5);

        bia.SetShow(1, timeToShow, isCivi);

        // The point is removed until its target hides, so two targets never share it.
        listNubs.Remove(nub);

        float randTime = UnityEngine.Random.Range(-0.1f, 0.1f);

        int spawnIndex = (int)(elapsedTime / 10);

        spawnIndex = Mathf.Min(spawnIndex, spawnSpeeds.Count - 1);

        // The delay is jittered by up to ±10%, e.g. a base of 3 s yields 2.7 to 3.3 s.
        Invoke("Spawn", spawnSpeeds[spawnIndex] + spawnSpeeds[spawnIndex] * randTime);

        // Civilians appear without a zombie spawn sound; other targets play one of ZombieSpawn1 to
        // ZombieSpawn4.
        if (isCivi)
        {
            return;
        }

        int spawnSoundNo = UnityEngine.Random.Range(1, 5);

        string zoSpawnStr = "ZombieSpawn" + spawnSoundNo;

        SoundPlayer.Ins.playSound(zoSpawnStr);
    }

    // Update is called once per frame
    void Update()
    {

        // Feeds the spawn-speed index used in Spawn.
        elapsedTime += Time.deltaTime;
    }
}

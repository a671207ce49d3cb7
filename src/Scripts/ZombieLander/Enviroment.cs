/*
 * Scene service that zombies query and report to. It classifies touched objects by name, decides
 * whether they may be attacked, supplies waypoints, keeps per-zombie stats, and destroys the wall
 * or dead zombies. Zombies reach it through Ins, which Awake sets. They read the player transform
 * that Start looks up by tag. Update also drives test hits from the F and S keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enviroment : MonoBehaviour {

    #region Singleton
    static Enviroment ins;
    public static Enviroment Ins
    {
        get
        {
            return ins;
        }
    }	
	
	void Awake()
    {
        // Ins stays null until this Awake has run.
        ins = GetComponent<Enviroment>();
    }
	
    #endregion

    public Transform playerTrans;
    public Transform wall;
    public Transform interPoints;

    void Start()
    {
        playerTrans = GameObject.FindGameObjectWithTag(Constants.Tag_Player).transform;
    }

    public Transform GetMainTargetTransform()
    {
        return playerTrans;
    }

    /// <summary>
    /// Classifies by substring of the object's name, checking "Wall" before "Player"; any other
    /// object keeps in_objID's default value. The returned object is never null.
    /// </summary>
    internal PassingData.ZombieCommunicate GetInterfereInfo(GameObject gameObject)
    {
        PassingData.ZombieCommunicate pass = new PassingData.ZombieCommunicate();
        if (gameObject.name.Contains("Wall"))
        {
            pass.in_objID = Constants.ZombieTargetID.Wall;
        }
        else if (gameObject.name.Contains("Player"))
        {
            pass.in_objID = Constants.ZombieTargetID.Player;
        }
        pass.in_objTrans = gameObject.transform;
        return pass;
    }

    /// <summary>
    /// Returns 3.5 for every zombie type; ZombieLander uses it as the delay between repeated
    /// attacks.
    /// </summary>
    internal float GetAtkSpeed(Constants.ZCZombie zCZombie)
    {
        return 3.5f;
    }

    internal PassingData.ZombieCommunicate CanZombieAtkInterfereObject(PassingData.ZombieCommunicate asking)
    {
        PassingData.ZombieCommunicate pass = new PassingData.ZombieCommunicate();
        // Preset so that every refusal carries ObjectOutOfHP, the reason ZombieLander.RepeatAtk
        // waits for before calling its done callback. A destroyed wall compares equal to null in
        // Unity, so after ZombieAffectObject destroys it, the next check refuses.
        pass.failedreason = Constants.Reason.ObjectOutOfHP;

        if (asking.out_objTrans == null)
        {
            pass.canAtkObj = false;
            return pass;
        }

        if (asking.out_objID == Constants.ZombieTargetID.Wall)
        {
            pass.canAtkObj = true;
        }
        else if (asking.out_objID == Constants.ZombieTargetID.Player)
        {
            pass.canAtkObj = true;
        }
        else
        {
            pass.canAtkObj = false;
        }
        return pass;
    }

    /// <summary>
    /// Collects the world positions of interPoints' children in hierarchy order. With no children
    /// it returns null, and ZombieLander then walks straight to the target.
    /// </summary>
    internal List<Vector3> AskForInterPoints(Transform target, Vector3 fromPos)
    {
        List<Vector3> points = null;
        foreach(Transform point in interPoints)
        {
            if (points == null)
            {
                points = new List<Vector3>();
            }
            points.Add(point.position);
        }
        return points;
    }

    public void ZombieAffectObject(PassingData.ZombieCommunicate outData)
    {
        if (outData.out_objID == Constants.ZombieTargetID.AOE && outData.out_zombie.GetZombieID() == Constants.ZCZombie.Boomer)
        {

        }

        if (outData.out_objID == Constants.ZombieTargetID.Wall)
        {
            Destroy(wall.gameObject);
        }
    }

	// test
    void Update()
    {
        // F removes 35 HP and sends a heavy-bullet shot; S removes 100 HP and sends a slash. HP is
        // lowered before AffectedBy so that ProcessAffectedBy sees the new value. A fresh zombie
        // dies on the third F (100, 65, 30, -5) or on the first S.
        if (Input.GetKeyDown(KeyCode.F))
        {
            Zombies zb = GameObject.Find("ZombieLander").GetComponent<Zombies>();
            ZombieProperties zp = GetZombieProp(zb);
            zp.hp -= 35;

            // bullet
            PassingData.ZombieCommunicate affectData = new PassingData.ZombieCommunicate();
            affectData.affectedType = Constants.AffectZombieType.GetShot;
            affectData.in_objTrans = zb.transform;
            affectData.shotByBulletType = Constants.BulletType.Heavy;
            zb.AffectedBy(affectData);
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            Zombies zb = GameObject.Find("ZombieLander").GetComponent<Zombies>();
            ZombieProperties zp = GetZombieProp(zb);
            zp.hp -= 100;

            PassingData.ZombieCommunicate affectData = new PassingData.ZombieCommunicate();
            affectData.affectedType = Constants.AffectZombieType.GetSlash;
            affectData.slashDir = Vector3.right;
            affectData.in_objTrans = zb.transform;
            zb.AffectedBy(affectData);
        }
    }

    Dictionary<Zombies, ZombieProperties> dicZombieProps = new Dictionary<Zombies, ZombieProperties>();
    public PassingData.ZombieCommunicate GetZombieStatus(Zombies zombie)
    {
        PassingData.ZombieCommunicate pass = new PassingData.ZombieCommunicate();
        pass.zombieProperties = GetZombieProp(zombie);
        return pass;
    }

    internal void OnZombieFinishedDead(Zombies zombie)
    {
        Destroy(zombie.gameObject);
    }

    /// <summary>
    /// Stats are created lazily per zombie instance with 100 HP and 1 damage. The same object is
    /// returned on later calls, so HP changes made through it persist.
    /// </summary>
    private ZombieProperties GetZombieProp(Zombies zombie)
    {
        if (!dicZombieProps.ContainsKey(zombie))
        {
            ZombieProperties zp = new ZombieProperties();
            zp.dmg = 1;
            zp.hp = 100;
            zp.maxHP = 100;
            zp.stoppingDst = 1;
            dicZombieProps.Add(zombie, zp);
        }
        return dicZombieProps[zombie];
    }
}

/*
 * Describes one hit for event listeners: damage, raycast result, ray, source weapon, slash
 * direction, and an optional tag dictionary keyed by strings such as bulletForce and hitZombie.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitInfo
{
    public static string bulletForce = "bulletForce";
    public static string hitZombie = "hitZombie";
    public enum MeleeSlashType { None, RightToLeft, LeftToRight }
    public float damage = 0;
    public RaycastHit rayCastInfo;
    public Dictionary<string, object> tagData;
    public Ray ray;
    public Constants.ZCWeapon hitGun;
    public MeleeSlashType slashType = MeleeSlashType.None;

    public void AddTagData(string key, object data)
    {
        if(tagData == null)
        {
            tagData = new Dictionary<string, object>();
        }
        // The first value stored for a key wins, and later adds with the same key are ignored.
        if(!tagData.ContainsKey(key))
        {
            tagData.Add(key, data);
        }
    }
}

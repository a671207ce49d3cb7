/*
 * Carries one hit on the player: zombie kind, damage, target name and optional keyed tags.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerGetHitInfo {
    public Constants.ZCZombie zombie;
    public float dmg;
    private Dictionary<string, object> tagData;

    public string targetName = string.Empty;
    /// <summary>
    /// Creates the map on first use; Add throws on a repeated key.
    /// </summary>
    public void PutTag(string key, object data) {
        if (tagData == null) {
            tagData = new Dictionary<string, object>();
        }

        tagData.Add(key, data);
    }

    public bool HaveTagData() {
        return (tagData != null);
    }
}

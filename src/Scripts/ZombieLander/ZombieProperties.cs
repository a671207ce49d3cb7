/*
 * Per-zombie stats that Enviroment creates lazily and returns by reference.
 */
using UnityEngine;

public class ZombieProperties {
    public float dmg;
    public int hp;
    public int maxHP;
    public float stoppingDst;
    
}

/// <summary>
/// Holds one armor level's HP, upgrade gold and repair dollars. The constructor takes repairDollar
/// before upgradeGold.
/// </summary>
public class ArmorConfig
{
    public int level;
    public int hp;
    public int upgradeGold;
    public int repairDollar;

    public ArmorConfig(int level, int hp, int repairDollar, int upgradeGold)
    {
        this.level = level;
        this.hp = hp;
        this.upgradeGold = upgradeGold;
        this.repairDollar = repairDollar;
    }
}

// A walker of its own kind: Controller.SetZombieInfo gives each kind its HP and damage.
public class Witcher : Walker
{
    public override Constants.ZCZombie GetZombieType()
    {
        return Constants.ZCZombie.Witcher;
    }
}

/// <summary>
/// Every frame with no deactivators, points its PathFindAbility at the player.
/// </summary>
public class AgressiveAbility : PassiveAbility
{
    public override void Act()
    {
        base.Act();
        GetAbility<PathFindAbility>().target = Player.Instance.transform;
    }
}

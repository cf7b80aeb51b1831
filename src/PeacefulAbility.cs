/// <summary>
/// Every frame with no deactivators, clears the PathFindAbility target only when it is the player.
/// </summary>
public class PeacefulAbility : PassiveAbility
{
    public override void Act()
    {
        base.Act();
        PathFindAbility pathFindAbility = GetAbility<PathFindAbility>();
        if (pathFindAbility.target == Player.Instance.transform)
        {
            pathFindAbility.target = null;
        }
    }
}

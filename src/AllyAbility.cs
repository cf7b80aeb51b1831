/// <summary>
/// SetAlly sets PathFindAbility to follow that animal, and it needs Start or ForceStart to have
/// cached that ability first.
/// </summary>
public class AllyAbility : Ability
{
    private PathFindAbility pathFindAbility;

    protected override void Start()
    {
        base.Start();
        pathFindAbility = GetAbility<PathFindAbility>();
    }

    public void ForceStart()
    {
        Start();
    }

    public void SetAlly(Animal ally)
    {
        pathFindAbility.target = ally.transform;
    }
}

/// <summary>
/// Calls Act every frame while it has no deactivators.
/// </summary>
public class PassiveAbility : Ability
{
    protected override void Update()
    {
        base.Update();
        if (deactivators.Count == 0)
        {
            Act();
        }
    }
}

/// <summary>
/// Marks a boss; Food.Check makes its food special.
/// </summary>
public class BossAbility : Ability
{
}

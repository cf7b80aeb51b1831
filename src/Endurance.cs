/// <summary>
/// A Stat with no members of its own, only the clamped Value.
/// </summary>
public class Endurance : Stat
{
}

/// <summary>
/// A Stat with nothing added: just Value, clamped to 0..maxValue.
/// </summary>
public class PoisonStat : Stat
{
}

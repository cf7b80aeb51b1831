/// <summary>
/// A Stat whose only behaviour is Stat's clamped Value.
/// </summary>
public class Satiety : Stat
{
}

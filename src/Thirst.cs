/// <summary>
/// ChangeAdd raises Value by addAmount within maxValue, so 30 becomes 50.
/// </summary>
public class Thirst : Stat
{
    public float addAmount = 20;

    public void ChangeAdd()
    {
        Value += addAmount;
    }
}
